/*
 * Builds the arena and holds shared game tuning. Awake scales the floor and derives the spawn area
 * from the floor's rendered extents. It then places four walls around the floor and chains the
 * Stages so each one starts where the previous one ends. Other code then asks it for random spawn
 * spots, boundary checks, body-part limits and bot names drawn from a shared pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameValues_Manager : MonoBehaviour {

	/// <summary>
	/// The pool is static, so every instance and every scene load draws from and returns to the
	/// same list. A name handed out by GetName stays out of the pool until it is given back.
	/// </summary>
	public static List<string> Names = new List<string> (new string[] {"Johny Hou","Fonat","Hi","Come And Get Me", "Ha Ha Ha","Jeny 2000","Power Gun","Soldier Pro",
		"Pro Guns","Andy","Tony Ty","NoN33d","Diamond Power","How Oh","Boom Boom","Ja Ja Ja", "Hello!!!","What",
		"Lucky Boy","Bolt","Counter","Apiko","Herta","Lambodi","MbaM","Ch1cken","Smart","Sm4arto","You Lose I Win","Booom",
		"James","Hooba","PRO","Team = Spin","Dark Power","asd","Dafuq","GOD","team bro","lalalal","Little Bee","Tank","qwesdfui",
		"no ks!","trump","obama","putin","USA","Jack","Luci","Go Go","Montana2000","Bemba","Liong5k","Jou","Jo Jo",
		"Mouaaa","123456","Fish","Blue","chios","go or dont go","Boom Boom","I am super","Bat","Greek Power",
		"Snow","Black","Sun","Solar Sytem ","2017","Loading","Fast Guns","IP","Geni 1986","Java","home alone",
		"Gr8","Sniperrrr","Super girl","Im the top","Dark power","Extreme","Biker","gamer","newbie",
		"dont kill me please","overloard!!","YOLO","zero time","plzzzzz","BRAZIL","br","afk","dont know",
		"slither FTW","snake","boas","worm!","esssahassssa","poison","D4NG3R","No 1","biggest","top"});

	[Header("Values")]
	public Transform floor;
	public GameObject wall;
	public float floorSize;
	public float wallsOffset;

	// For the spawn of Players
	public float heightSpawn;
	public LayerMask spawnMask;
	// Spawn spots are rerolled at most this many times; then the last spot is kept.
	public const int spawnTries = 100;

	#region PlayerStuff

	[Header("Players Values")]
	[Header("Values")]
	public float speed;
	public float boostSpeed;
	public float boostLoseLength;
	public float speedRotate;

	#endregion

	#region StagesStuff

	[Header("Stages Values")]
	public Stage[] Stages;

	#endregion

	#region PrivateValues

	Vector3 Bounds; // this has all the four boundaries
	Vector3 SpawnBounds; // this has spawn boundaries for the players
	Vector3 LevelSize;

	/// <summary>
	/// Margin between the floor edge and the spawn area on x and z.
	/// </summary>
	float offset = 1;

	#endregion

	void Awake()
	{
		SetLevelBounds ();
		SetUpStages ();
	}

	public bool SetPlayer(GameObject player)
	{
		bool spawned = false;

		// Picks a spot within SpawnBounds plus wallsOffset and moves the player there even when
		// the spot is rejected. The result is true only if no spawnMask collider, triggers
		// included, touches the 30-unit cube around that spot.
		float x = ReturnLevelBounds ().x + wallsOffset;
		float z = ReturnLevelBounds ().z + wallsOffset;

		float randomX = Random.Range (-x, x);
		float randomZ = Random.Range (-z, z);

		player.transform.position = new Vector3 (randomX, heightSpawn, randomZ);
		if (Physics.CheckBox (player.transform.position, Vector3.one * 15, Quaternion.identity, spawnMask, QueryTriggerInteraction.Collide)) {
			spawned = false;
		} else {
			spawned = true;
		}

		return spawned;
	}

	public Vector3 ReturnLevelBounds()
	{
		return SpawnBounds;
	}

	public bool IsInsideBoundaries(Vector3 position)
	{
		bool IsInside = true;

		float _x = position.x;
		float _z = position.z;

		// The edges are exclusive: a point exactly on ±(SpawnBounds + wallsOffset) counts as
		// outside. Only x and z are tested.
		if (_x >= SpawnBounds.x + wallsOffset ||
			_x <= -(SpawnBounds.x + wallsOffset) ||
			_z >= SpawnBounds.z + wallsOffset ||
			_z <= -(SpawnBounds.z + wallsOffset)) {
			IsInside = false;
		}

		return IsInside;
	}

	void SetLevelBounds()
	{
		float sideWallsExtraLength = 4f;
		float height = 5f;

		floor.localScale = new Vector3 (floorSize, floorSize, 1);
		Bounds = floor.GetComponent<MeshRenderer> ().bounds.extents;

		// SpawnBounds keeps Bounds.y and shrinks x and z by offset, so extents (50, y, 50) give
		// (49, y, 49).
		SpawnBounds = Bounds - new Vector3(offset, 0f, offset);

		LevelSize = new Vector3 (floorSize, 0, floorSize);

		// Left Wall
		GameObject leftWall = Instantiate (wall);
		leftWall.name = "Left Wall";
		leftWall.transform.SetParent (floor.transform.parent);
		// Side walls are sideWallsExtraLength (4) longer than the floor so their ends cover the 2-unit-thick top
		// and bottom walls. With floorSize 100 they reach z ±52.
		leftWall.transform.localScale = new Vector3 (2, height, LevelSize.z + sideWallsExtraLength);
		// Each wall is 2 thick and centred one unit past the edge, so its inner face lies on the
		// floor edge. For example, Bounds.x 50 puts the left wall at x -51, spanning -52 to -50.
		leftWall.transform.position = new Vector3 (-Bounds.x - leftWall.transform.localScale.x/2, 0, 0);
		leftWall.transform.FindChild ("Quad_Left").gameObject.SetActive (true);

		// Right Wall
		GameObject rightWall = Instantiate (wall);
		rightWall.name = "Right Wall";
		rightWall.transform.SetParent (floor.transform.parent);
		rightWall.transform.localScale = new Vector3 (2, height, LevelSize.z + sideWallsExtraLength);
		rightWall.transform.position = new Vector3 (Bounds.x + rightWall.transform.localScale.x/2, 0, 0);
		rightWall.transform.FindChild ("Quad_Right").gameObject.SetActive (true);

		// Top Wall
		GameObject topWall = Instantiate (wall);
		topWall.name = "Top Wall";
		topWall.transform.SetParent (floor.transform.parent);
		topWall.transform.localScale = new Vector3 (LevelSize.x, height, 2);
		topWall.transform.position = new Vector3 (0, 0, Bounds.z + topWall.transform.localScale.z/2);
		topWall.transform.FindChild ("Quad_Top").gameObject.SetActive (true);

		// Bottom Wall
		GameObject bottomWall = Instantiate (wall);
		bottomWall.name = "Bottom Wall";
		bottomWall.transform.SetParent (floor.transform.parent);
		bottomWall.transform.localScale = new Vector3 (LevelSize.x, height, 2);
		bottomWall.transform.position = new Vector3 (0, 0, -Bounds.z - bottomWall.transform.localScale.z/2);
		bottomWall.transform.FindChild ("Quad_Bottom").gameObject.SetActive (true);
	}

	void SetUpStages()
	{
		// Do the first
		Stages[0].miniBodyParts = 5;
		Stages[0].minScale = new Vector3(2,2,2);
		Stages[0].minLength = 0;

		int length = Stages.Length;
		for (int i = 1; i < length; i++) {
			// Each stage's minimum copies the previous stage's maximum, so the ranges touch
			// without gaps. With stage 0 at max length 10, stage 1 starts at 10. Since
			// AcceptsLength includes the min and excludes the max, length 10 belongs to stage 1
			// only. Stages must hold at least one entry.
			Stages [i].minLength = Stages [i - 1].maxLength;
			Stages [i].miniBodyParts = Stages [i - 1].maxBodyParts;
			Stages [i].minScale = Stages [i - 1].maxScale;
		}
	}

	public int ReturnMinParts()
	{
		// Always 5 after Awake, as set in SetUpStages.
		return Stages [0].miniBodyParts;
	}

	public int ReturnMaxParts()
	{
		return Stages [Stages.Length - 1].maxBodyParts;
	}

	public string GetName(string previousName)
	{
		// A previous name goes back into the pool first, so it can be drawn again at once. Remove
		// drops only the first match, so a name listed twice, such as "Boom Boom", can be handed
		// out twice. The pool must hold at least one name when drawing.
		if (previousName != null) {
			Names.Add (previousName);
		}

		string name = Names[UnityEngine.Random.Range (0, Names.Count)];
		Names.Remove (name);

		return name;
	}
}
