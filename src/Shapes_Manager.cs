/*
 * Builds two shape pools when the active scene is not MultiplayerScene. Static shapes come from
 * the Shapes prefabs and are each given values and a random position once. Reusable shapes come
 * from the ShapesReUse prefabs and start inactive. Callers ask FirstAvailableShapeReUse for a
 * reusable shape at a position; it takes the first inactive instance and starts its values and
 * timed shrink. Both pools are also kept in dictionaries keyed by the generated object name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Shapes_Manager : MonoBehaviour
{
    /// <summary>
    /// Holds the reusable instances, filled in Awake outside multiplayer; ShapesReUse below holds
    /// the prefabs they are copied from.
    /// </summary>
    public GameObject[] ShapesReuse;
    //privates
    private bool isMulti;
    GameValues_Manager gameValues_Manager;
    [Header("Values")]
    public GameObject[] Shapes;
    public GameObject[] ShapesReUse;
    public int startShapes;
    public int startShapesReUse;
    //spawning shapes
    public Dictionary<string, ShapeLogic> ShapesLogic = new Dictionary<string, ShapeLogic>();
    //re-use
    public Dictionary<string, ShapeLogicReUse> ShapesReuseValues = new Dictionary<string, ShapeLogicReUse>();

    private void Awake()
    {
        isMulti = SceneManager.GetActiveScene().name.Equals("MultiplayerScene");
        //references
        gameValues_Manager=GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();
        //spawn
        if(!isMulti){
            InitSpawnShapes();
            InitSpawnShapesReUse();
        }
    }

    #region general

    private void InitSpawnShapes()
    {
        GameObject _parent = new GameObject("Shapes Parent");
        for (int i = 0; i < startShapes; i++)
        {
            // The integer Random.Range excludes Shapes.Length, so every prefab index can be
            // picked.
            GameObject _shape = Instantiate(Shapes[Random.Range(0, Shapes.Length)]);
            _shape.name="Shape_"+i;
            _shape.transform.SetParent(_parent.transform);
            _shape.SetActive(true);
            //add
            ShapesLogic.Add(_shape.name, _shape.GetComponent<ShapeLogic>());
            ShapesLogic[_shape.name].SetValues();
            //spawn
            SetShape(_shape);
        }
    }

    /// <summary>
    /// Unlike enemy placement, no overlap or distance check is made here.
    /// </summary>
    public void SetShape(GameObject shape)
    {
        //bounds
        float _offset=gameValues_Manager.wallsOffset;
        float bX=gameValues_Manager.ReturnLevelBounds().x+_offset;
        float bZ=gameValues_Manager.ReturnLevelBounds().z+_offset;
        //position
        float randomX=Random.Range(-bX, bX);
        float randomZ=Random.Range(-bZ, bZ);
        //position
        shape.transform.position=new Vector3(randomX, gameValues_Manager.heightSpawn, randomZ);
    }

    private void InitSpawnShapesReUse()
    {
        // Replaces whatever array the inspector assigned with one sized startShapesReUse.
        ShapesReuse=new GameObject[startShapesReUse];
        GameObject _parent = new GameObject("ShapesReUse Parent");
        for (int i = 0; i < startShapesReUse; i++)
        {
            GameObject _reUse = Instantiate(ShapesReUse[Random.Range(0, ShapesReUse.Length)]);
            _reUse.name="ShapeReUse_"+i;
            _reUse.transform.SetParent(_parent.transform);
            // Instances start inactive, which is how FirstAvailableShapeReUse recognizes them as
            // free.
            _reUse.SetActive(false);
            ShapesReuse[i]=_reUse;
            //add
            ShapesReuseValues.Add(_reUse.name, _reUse.GetComponent<ShapeLogicReUse>());
        }
    }

    public void FirstAvailableShapeReUse(Vector3 position, bool changeTag)
    {
        for (int i = 0, _length = ShapesReuse.Length; i < _length; i++)
        {
            // If every instance is active, the loop ends without placing anything.
            if(!ShapesReuse[i].activeSelf){
                ShapesReuse[i].transform.position=position;
                ShapesReuse[i].SetActive(true);
                // The tag holds only for this use, because ShapeLogicReUse.OnDisable sets it back.
                if(changeTag){
                    ShapesReuse[i].tag="ShapeReUseTale"; //original tag plus Tale
                }
                //values
                ShapesReuseValues[ShapesReuse[i].name].SetValues();
                // Size is rolled before the shrink is scheduled, so the shrink starts from the new
                // scale.
                ShapesReuseValues[ShapesReuse[i].name].InvokeAnimation();
                break;
            }
        }
    }
    #endregion
}
