/*
 * Creates enemyNumber enemy copies in Awake and places them in Start, so the dictionary is filled
 * before any placement runs. Each enemy is keyed by its generated name and gets a display name
 * from gameValues_Manager. To place an enemy, the code rolls a random point inside the level
 * bounds widened by wallsOffset. It calls itself again while that point is crowded or too close to
 * the player, up to GameValues_Manager.spawnTries retries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIEnemies_Manager : MonoBehaviour
{
    [Header("References")]
    public GameValues_Manager gameValues_Manager;
    public GameController gameController;
    public PlayerPrefs_Players playerPrefs_Players;
    [Header("Enemies")]
    public int enemyNumber;
    [Header("Values")]
    public float minSpawnEnemyDistance;
    //spawn x enemies
    public Dictionary<string, AllReferencesManager> EnemiesAllReferences = new Dictionary<string, AllReferencesManager>();

    private void Awake()
    {
        InstantiateEnemies();
    }

    private void Start()
    {
        SpawnEnemies();
    }

    private void InstantiateEnemies()
    {
        GameObject _parent = new GameObject("Enemies Parent");
        AllReferencesManager _temporaryAllReferencesManager = null;
        // With enemyNumber at zero or below the loop never runs, and Start then has nothing to
        // place.
        for (int i = 0; i < enemyNumber; i++)
        {
             // SPAWN ENEMY
            GameObject _enemyTemporary = Instantiate(playerPrefs_Players.ReturnEnemy());
            // Names carry the loop index, so the Add below never meets a duplicate key within one
            // run.
            _enemyTemporary.name="Enemy_"+i;
            _enemyTemporary.transform.SetParent(_parent.transform);
            _enemyTemporary.SetActive(true);
            _temporaryAllReferencesManager = _enemyTemporary.GetComponent<AllReferencesManager>();
            //saving it in our list seceration
            EnemiesAllReferences.Add(_enemyTemporary.name, _temporaryAllReferencesManager);
            _temporaryAllReferencesManager.displayName = gameValues_Manager.GetName(null);
        }
    }

    private void SpawnEnemies()
    {
        foreach (var enemy in EnemiesAllReferences.Values)
        {
            SetEnemy(enemy);
        }
    }

    /// <summary>
    /// Retries with a new random point until it is at least minSpawnEnemyDistance from the player
    /// and a 20x20x20 box around it hits nothing in spawnMask. After 100 tries the last point is kept.
    /// </summary>
    public void SetEnemy(AllReferencesManager enemyAllReferences, int tries = 0)
    {
        //bounds
        float _offset = gameValues_Manager.wallsOffset;
        // Worked example: a bounds x of 50 and a wallsOffset of -5 give bX 45, so x is drawn from
        // -45 to 45.
        float bX = gameValues_Manager.ReturnLevelBounds().x+_offset;
        float bZ = gameValues_Manager.ReturnLevelBounds().z+_offset;
        //position
        float _randomX = Random.Range(-bX, bX);
        float _randomZ = Random.Range(-bZ, bZ);
        //position
        enemyAllReferences.snakeHead.position = new Vector3(_randomX, gameValues_Manager.heightSpawn, _randomZ);

        //distance player
        float _distance = Mathf.Abs(Vector3.Distance(enemyAllReferences.snakeHead.position, gameController.playerAllReferences.snakeHead.position));

        //no shapes overlap
        if((Physics.CheckBox(enemyAllReferences.snakeHead.position, Vector3.one*10.0f, Quaternion.identity, gameValues_Manager.spawnMask, QueryTriggerInteraction.Collide) || _distance < minSpawnEnemyDistance) && tries < GameValues_Manager.spawnTries){
            // Each retry is a nested call. Once tries equals spawnTries the condition fails
            // whatever the overlap, so the deepest call activates the enemy at its last point.
            // Only that call runs the else branch.
            SetEnemy(enemyAllReferences, tries + 1);
        } else {
            enemyAllReferences.snakeHead.gameObject.SetActive(true);
            enemyAllReferences.bodyPartsMovement.ResetAI();
            enemyAllReferences.bodyPartsMovement.ExpandAI();
        }
    }

}
