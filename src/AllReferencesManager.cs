/*
 * Gathers the shared references for one snake and builds its body. Awake finds the scene managers
 * by tag, then clones a pool of body parts from a template child and fills the BodyParts, particle
 * and renderer arrays from that pool. These steps must run in this order, because each reads what
 * the one before it created. A coroutine then refreshes canPlay every 0.2 seconds from whether the
 * head or sampled body parts are visible, and AIMovement reads that flag to choose between moving
 * and AutoFarm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AllReferencesManager : MonoBehaviour {

    public bool isPlayer { get; set; }

    public bool isAI { get; set; }

    public bool isOnlinePlayer { get; set; }

    /// <summary>
    /// Static, so every instance shares it; each Awake sets it from whether the active scene is
    /// named "MultiplayerScene".
    /// </summary>
    public static bool isMulti = false;

    #region VARIABLES

    #region MOVEMENT REFERENCES

    [Header("PLAYER REFERENCES")]
    public PlayerMovement playerMovement;
    public BodyPartsMovement bodyPartsMovement;

    [Header("AI REFERENCES")]
    public AIMovement aiMovement;
    #endregion

    #region BODY PARTS

    private GameObject bodyPart;
    private GameObject BodyPartsParent;

    #endregion

    #region MANAGERS

    public Ui_Manager ui_Manager { get; set; }

    //Only used in single player
    public AIEnemies_Manager aiEnemies_Manager { get; set; }

    public GameValues_Manager gameValues_Manager { get; set; }

    public GameUi_Manager gameUi_Manager { get; set; }

    public GameController gameController { get; set; }

    public Shapes_Manager shapes_Manager { get; set; }

    public Diamonds_Manager diamonds_Manager { get; set; }

    public Particles_Manager particles_Manager { get; set; }

    public Audio_Manager audio_Manager { get; set; }

    public SmoothCameraFollow smoothCameraFollow { get; set; }

    public PlayerPrefs_Players players_Manager { get; set; }
    #endregion

    [HideInInspector]
    public Transform snakeParent;
    [HideInInspector]
    public Transform snakeHead;
    [HideInInspector]
    public ParticleSystem snakeHeadParticle;

    //Check if visible
    [HideInInspector]
    public MeshRenderer snakeHeadRenderer;

    [HideInInspector]
    public Transform[] BodyParts;
    [HideInInspector]
    public ParticleSystem[] BodyPartsParticles;
    [HideInInspector]
    public MeshRenderer[] BodyPartsRenderer;

    [HideInInspector]
    public string displayName;

    [HideInInspector]
    public bool canPlay;

    private WaitForSeconds checkTime = new WaitForSeconds(.2f);

    #endregion
    #region Unity CallBacks

    private void Awake()
    {
        isMulti = SceneManager.GetActiveScene().name.Equals("MultiplayerScene");

        // The role comes from which movement component is assigned in the inspector.
        isPlayer = playerMovement != null;
        isAI = aiMovement != null;

        // The UI and AI enemy managers are looked up only outside the multiplayer scene, so they
        // stay null there.
        if (!isMulti)
        {
            ui_Manager = GameObject.FindWithTag("Ui_Manager").GetComponent<Ui_Manager>();
            aiEnemies_Manager = GameObject.FindWithTag("AIEnemies_Manager").GetComponent<AIEnemies_Manager>();
        }

        gameValues_Manager = GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();

        gameUi_Manager = GameObject.FindWithTag("GameUi_Manager").GetComponent<GameUi_Manager>();

        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();

        shapes_Manager = GameObject.FindWithTag("Shapes_Manager").GetComponent<Shapes_Manager>();

        diamonds_Manager = GameObject.FindWithTag("Diamonds_Manager").GetComponent<Diamonds_Manager>();

        particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();

        audio_Manager = GameObject.FindWithTag("Audio_Manager").GetComponent<Audio_Manager>();

        smoothCameraFollow = GameObject.FindWithTag("MainCamera").GetComponent<SmoothCameraFollow>();

        players_Manager = GameObject.FindWithTag("Players_Manager").GetComponent<PlayerPrefs_Players>();

        GetReferences();

        CreateBodyParts();

        InitValues();

        InitBodyParts();

        StartCoroutine("CheckCanPlay_CR");
    }

    #endregion

    private void GetReferences()
    {
        snakeParent = transform;

        // The hierarchy must hold a "PartSample" template and have the head as child 0; the new
        // "BodyParts" container is appended after them, so the head index is unchanged.
        bodyPart = snakeParent.Find("PartSample").gameObject;
        BodyPartsParent = new GameObject("BodyParts");
        BodyPartsParent.transform.SetParent(snakeParent);
        snakeHead = snakeParent.GetChild(0);
        snakeHeadParticle = snakeParent.GetChild(0).GetComponent<ParticleSystem>();

        snakeHeadRenderer = snakeParent.GetChild(0).GetComponent<MeshRenderer>();
    }

    private void CreateBodyParts()
    {
        // The head and the template get the same mesh from players_Manager before cloning, so
        // every clone carries it.
        snakeHead.GetComponent<MeshFilter>().mesh = players_Manager.ReturnMesh();
        bodyPart.GetComponent<MeshFilter>().mesh = players_Manager.ReturnMesh();

        int maxParts = gameValues_Manager.ReturnMaxParts();

        for (int i = 0; i < maxParts; i++)
        {
            // ReturnMaxParts clones are made here, each inactive and placed at the head position.
            GameObject obj = Instantiate(bodyPart);
            obj.name = "BodyPart " + i;
            obj.transform.SetParent(BodyPartsParent.transform);
            obj.transform.position = snakeHead.position;
            obj.SetActive(false);

        }

        // The head and the template are hidden as well.
        snakeHead.gameObject.SetActive(false);
        bodyPart.gameObject.SetActive(false);
    }

    private void InitValues()
    {
        int maxParts = gameValues_Manager.ReturnMaxParts();

        BodyParts = new Transform[maxParts];
        BodyPartsParticles = new ParticleSystem[maxParts];
        BodyPartsRenderer = new MeshRenderer[maxParts];

    }

    private void InitBodyParts()
    {
        // The true argument includes the inactive clones, and the first entry is the container
        // itself. That is why the loop starts at 1 and stores each entry at i - 1.
        Transform[] children = BodyPartsParent.GetComponentsInChildren<Transform>(true);

        int childCount = children.Length;
        for(int i = 1; i < childCount; i++)
        {
            BodyParts[i - 1] = children[i];
            BodyPartsParticles[i - 1] = children[i].GetComponent<ParticleSystem>();
            BodyPartsRenderer[i - 1] = children[i].GetComponent<MeshRenderer>();
        }
    }

    public float ReturnSpeed()
    {
        // Any snake without a PlayerMovement is treated as AI.
        if (isPlayer)
        {
            return playerMovement.ReturnFinalSpeed();
        }
        else
        {
            return aiMovement.ReturnFinalSpeed();
        }
    }

    private void CheckCanPlay()
    {
        bool visible = snakeHeadRenderer.isVisible;

        int activeParts = bodyPartsMovement.ReturnActiveParts();

        //Used to steep
        int steep = 3;

        // When the head is off-screen, every third active part is checked; with 10 active parts,
        // for example, indices 0, 3, 6 and 9 are tested.
        if (!visible)
        {
            for (int i = 0; i < activeParts; i += steep)
            {
                if (BodyPartsRenderer[i].isVisible)
                {
                    visible = true;
                    break;
                }
            }
        }

        canPlay = visible;
    }

    private IEnumerator CheckCanPlay_CR()
    {
        // Runs for the object's lifetime, reusing the one cached 0.2-second WaitForSeconds.
        while (true)
        {
            CheckCanPlay();

            yield return checkTime;
        }
    }
}
