/*
 * Scatters diamonds over the arena at scene start, except in the scene named MultiplayerScene. All
 * copies of the Diamond prefab are first created inactive under one parent. Then each copy gets a
 * random spot inside the spawn area and is switched on. SetDiamond is public, so the same
 * placement can be run again for a diamond later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Diamonds_Manager : MonoBehaviour {

	bool isMulti;

	GameValues_Manager gameValues_Manager;

	[Header("Values")]
	public GameObject Diamond;
	public int startDiamond;

	void Awake()
	{
		isMulti = SceneManager.GetActiveScene ().name.Equals ("MultiplayerScene");
		gameValues_Manager = GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager> ();

		if (!isMulti) {
			InitDiamonds ();
		}
	}

	void InitDiamonds()
	{
		GameObject parent = new GameObject ("Diamonds Parent");
		// The copies stay inactive until placed, so a copy that has not been placed yet cannot be
		// hit by the overlap test in SetDiamond.
		GameObject[] diamonds = new GameObject[startDiamond];

		for (int i = 0; i < startDiamond; i++) {
			GameObject newDiamond = Instantiate (Diamond);
			newDiamond.name = "Diamond_" + i;
			newDiamond.transform.SetParent (parent.transform);
			newDiamond.SetActive (false);
			diamonds [i] = newDiamond;
		}

		for (int i = 0; i < startDiamond; i++) {
			SetDiamond (diamonds [i]);
		}
	}

	public void SetDiamond(GameObject diamond, int tries = 0)
	{
		float wallsOffset = gameValues_Manager.wallsOffset;

		// x
		float x = gameValues_Manager.ReturnLevelBounds ().x + wallsOffset;
		// z
		float z = gameValues_Manager.ReturnLevelBounds ().z + wallsOffset;

		// The range spans SpawnBounds plus wallsOffset on each side of the origin. The diamond
		// keeps its current height.
		float randomX = Random.Range (-x, x);
		float height = diamond.transform.position.y;

		float randomZ = Random.Range (-z, z);
		diamond.transform.position = new Vector3 (randomX, height, randomZ);

		// If a 6x6x6 box overlaps anything on spawnMask, triggers included, the spot is rerolled,
		// up to 100 times; then the last spot is kept.
		if (Physics.CheckBox (diamond.transform.position, Vector3.one * 3, Quaternion.identity, gameValues_Manager.spawnMask, QueryTriggerInteraction.Collide) && tries < GameValues_Manager.spawnTries) {
			SetDiamond (diamond, tries + 1);
		} else {
			diamond.SetActive (true);
		}
	}
}
