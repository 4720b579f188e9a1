/*
 * Grows, shrinks, moves and kills a snake body built from pooled part transforms that the parent
 * AllReferencesManager holds. Trigger contacts pass collected shape points to SetLength. SetLength
 * picks a stage, and the stage sets a target part count and scale, so parts are switched on or off
 * at the end of the active run to match. Each LateUpdate pulls every active part toward the one
 * ahead of it, with the head leading. Die hides the body and can drop reusable shapes, and Reset,
 * ResetAI, Revive and ExpandAI rebuild the chain for a new life.
 */
using UnityEngine;

public class BodyPartsMovement : MonoBehaviour
{
    AllReferencesManager allReferencesManager;

    /// <summary>
    /// Total collected length. SetLength keeps it at or above 0, and it drives the stage, part
    /// count, scale and the boost check.
    /// </summary>
    float length;
    /// <summary>
    /// -1 means no factor has been drawn yet. The first AI call to SetLength replaces it with a
    /// random value in [1, 5], which then stays for the component's lifetime.
    /// </summary>
    float lengthCapFactor = -1;
    /// <summary>
    /// Half of the head's x scale, refreshed by SetScaleBodyParts. Neighbouring parts aim to be 2 *
    /// radius apart.
    /// </summary>
    float radius;
    int stageIndex;
    /// <summary>
    /// Number of leading BodyParts entries that are active. AddPart and RemovePart keep the active
    /// parts as a prefix of the array.
    /// </summary>
    int activeBodyParts;
    bool isGlow;

    // Use this for initialization
    void Awake()
    {
        // Every other method reads through allReferencesManager, so this has to run before any
        // trigger or LateUpdate call.
        GetReferences();
    }

    void OnTriggerEnter(Collider other)
    {

        // FOR SHAPES
        if (other.CompareTag("Shape"))
        {
            // Shapes are looked up by GameObject name. The points are read before SetValues and
            // SetShape are called on this shape.
            float lengthShape = allReferencesManager.shapes_Manager.ShapesLogic[other.name].ReturnLengthPoints();

            allReferencesManager.shapes_Manager.ShapesLogic[other.name].SetValues();
            allReferencesManager.shapes_Manager.SetShape(other.gameObject);
            SetLength(lengthShape);

            // Sound plays for the player and for an AI that can play, but only the player's length
            // text is refreshed.
            if (allReferencesManager.isPlayer)
            {
                allReferencesManager.audio_Manager.Shape();

                allReferencesManager.playerMovement.SetUiScore(length);
            }
            else if (allReferencesManager.isAI && allReferencesManager.canPlay)
            {
                allReferencesManager.audio_Manager.Shape();
            }
        }
        // FOR SHAPES RE USE
        else if (other.CompareTag("ShapeReUse") || other.CompareTag("ShapeReUseTale"))
        {
            // Reuse shapes come from ShapesReuseValues and are switched off with SetState(false)
            // after their points are read.
            float lengthShape = allReferencesManager.shapes_Manager.ShapesReuseValues[other.name].ReturnLengthPoints();

            allReferencesManager.shapes_Manager.ShapesReuseValues[other.name].SetState(false);
            SetLength(lengthShape);

            if (allReferencesManager.isPlayer)
            {
                allReferencesManager.audio_Manager.Shape();

                allReferencesManager.playerMovement.SetUiScore(length);
            }
            else if (allReferencesManager.isAI && allReferencesManager.canPlay)
            {
                allReferencesManager.audio_Manager.Shape();
            }
        }
        // FOR WALL
        else if (other.CompareTag("Wall"))
        {
            Die(true);
        }
        // FOR BODY
        else if (other.CompareTag("Part"))
        {
            // A part whose grandparent is this snake's own snakeParent belongs to this body, so
            // touching it is ignored.
            if (other.transform.parent.parent == allReferencesManager.snakeParent) { return; }

            Die(true);
        }
        // FOR ENEMY
        else if (other.CompareTag("Enemy"))
        {
            // solo revisa si son player y esta en ai
            if (allReferencesManager.isAI)
            {
                // When two AIs touch, the one with the lower mID returns here, so only the
                // higher-mID side runs the head-on test below.
                if (allReferencesManager.aiMovement.mID < allReferencesManager.aiEnemies_Manager.EnemiesAllReferences[other.transform.parent.name].aiMovement.mID)
                {
                    return;
                }
            }

            // dot measures how far this head lies ahead of the other along the other's forward
            // direction, and dot2 measures how directly this head faces the other. Example: this
            // head points straight at an enemy that faces away, so dot2 = 1 and dot = -1, and this
            // snake dies.
            float dot = Vector3.Dot((allReferencesManager.snakeHead.position - other.transform.position).normalized, other.transform.forward);
            float dot2 = Vector3.Dot((other.transform.position - allReferencesManager.snakeHead.position).normalized, allReferencesManager.snakeHead.forward);

            if (dot2 > dot)
            {
                Die(true);
            }
        }
    }
    void LateUpdate()
    {
        // An AI that cannot play keeps its body frozen, while the player's body always follows.
        if (allReferencesManager.isAI && !allReferencesManager.canPlay) { return; }

        // This runs in LateUpdate so the head has already moved in Update this frame.
        MoveBodyParts();
    }

    // ================================================== METHODS ==================================================

    void GetReferences()
    {
        // The component must be a direct child of the object that holds AllReferencesManager.
        allReferencesManager = transform.parent.GetComponent<AllReferencesManager>();
    }

    /// <summary>
    /// Sets the count to the stage-0 minimum and activates that many parts, one per outer pass.
    /// Each new part is placed on the head or on its predecessor, so new parts start stacked and
    /// spread out as MoveBodyParts runs.
    /// </summary>
    void SetMinimumParts()
    {
        int miniNumberParts = allReferencesManager.gameValues_Manager.Stages[0].miniBodyParts;
        activeBodyParts = miniNumberParts;

        for (int i = 0; i < miniNumberParts; i++)
        {
            for (int j = 0, bodyLenght = allReferencesManager.BodyParts.Length; j < bodyLenght; j++)
            {
                if (allReferencesManager.BodyParts[j].gameObject.activeSelf == false)
                {
                    allReferencesManager.BodyParts[j].gameObject.SetActive(true);

                    if (j == 0)
                    {
                        allReferencesManager.BodyParts[j].position = allReferencesManager.snakeHead.position;
                    }
                    else
                    {
                        allReferencesManager.BodyParts[j].position = allReferencesManager.BodyParts[j - 1].position;
                    }

                    break; //to inactive other gameobject
                }
            }
        }
    }

    /// <summary>
    /// Switches to the first stage in order whose AcceptsLength holds, skipping the stage already
    /// held. If no stage matches, stageIndex is left unchanged.
    /// </summary>
    void SetStageIndex()
    {
        for (int i = 0, stagesLenght = allReferencesManager.gameValues_Manager.Stages.Length; i < stagesLenght; i++)
        {
            bool inStage = allReferencesManager.gameValues_Manager.Stages[i].AcceptsLength(length);

            if (inStage && i != stageIndex)
            {
                stageIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Adds value (a negative value shrinks the body) and clamps the result at 0. For an AI it then
    /// applies a growth cap, and if the cap is not hit it updates the stage and the part count.
    /// </summary>
    public void SetLength(float value)
    {
        float lastLength = length;

        length += value;

        // si es menos a 0, se le pone 0
        if (length < 0)
        {
            length = 0;
        }

        // to prevent ai to grow exponentially
        if (allReferencesManager.isAI)
        {
            if (lengthCapFactor == -1)
            {
                lengthCapFactor = UnityEngine.Random.Range(1f, 5f);
            }

            float opponentLength = allReferencesManager.gameController.playerAllReferences.bodyPartsMovement.ReturnLength();
            // The cap follows the player's current length. Example: player at 2000 with factor 2
            // gives ((2000 * 1.5) + 1000) * 2 = 8000.
            float lengthCap = ((opponentLength * 1.5f) + 1000f) * lengthCapFactor;

            if (length > lengthCap)
            {
                // Going over the cap undoes the whole change and skips the stage and part update.
                length = lastLength;
                return;
            }
        }

        SetStageIndex();
        SetNumberBodyParts();
    }

    public float ReturnLength()
    {
        return length;
    }

    public bool CanBoost()
    {
        bool value = false;

        if (length > 0)
        {
            value = true;
        }

        return value;
    }

    /// <summary>
    /// Starts or stops the particles on the head and on the active parts. Parts activated later get
    /// their state from CheckGlow.
    /// </summary>
    public void Glow(bool state)
    {
        if (isGlow == state) { return; }

        if (state)
        {
            allReferencesManager.snakeHeadParticle.Play();
        }
        else
        {
            allReferencesManager.snakeHeadParticle.Stop();
        }

        for (int i = 0; i < activeBodyParts; i++)
        {
            if (state)
            {
                allReferencesManager.BodyPartsParticles[i].Play();
            }
            else
            {
                allReferencesManager.BodyPartsParticles[i].Stop();
            }
        }

        isGlow = state;
    }

    public int ReturnActiveParts()
    {
        return activeBodyParts;
    }

    // ================================================== MOVEMENT ==================================================

    void MoveBodyParts()
    {
        // Part 0 chases the head and each other part chases the part before it. Walking in index
        // order means every predecessor has already moved this frame.
        float dt = Time.deltaTime;

        float speed = allReferencesManager.ReturnSpeed() * dt;

        float smoothSpeed = 4;

        for (int i = 0; i < activeBodyParts; i++)
        {
            Vector3 tempNext;

            Vector3 tempActual = allReferencesManager.BodyParts[i].position;

            if (i == 0)
            {
                tempNext = allReferencesManager.snakeHead.position;
            }
            else
            {
                tempNext = allReferencesManager.BodyParts[i - 1].position;
            }

            /* ----------------------------------------------------------------

            if length is: 4, neighbors distance must be 8
            so to we multiply by 2 the radius

            ---------------------------------------------------------------- */

            Vector3 temp = tempNext - tempActual;

            float distBetweenSqr = temp.sqrMagnitude; // smaller magnitude; sqrMagnitude less calculations

            float distCalculated = 2 * radius;

            float distCalculatedSqr = distCalculated * distCalculated;

            // The ratio of the squared gap to the squared target spacing, clamped to [0.35, 2].
            // Example: radius 0.5 gives spacing 1; a gap of 0.5 gives 0.25, which is raised to
            // 0.35, and a gap of 1.2 gives 1.44, so stretched links catch up faster.
            float radioMultiplier = distBetweenSqr / distCalculatedSqr;

            if (radioMultiplier < 0.35f)
            {
                radioMultiplier = 0.35f;
            }
            if (radioMultiplier > 2)
            {
                radioMultiplier = 2;
            }

            // This holds when 2 * radius is at least 1. In that case the part steps along the gap
            // at the scaled speed; otherwise it lerps a fraction smoothSpeed * dt of the way,
            // about 0.064 at 60 fps.
            if (distCalculatedSqr >= distCalculated)
            {
                allReferencesManager.BodyParts[i].position += temp.normalized * speed * radioMultiplier;
            }
            else
            {
                allReferencesManager.BodyParts[i].position = Vector3.Lerp(tempActual, tempNext, smoothSpeed * dt);
            }
        }
    }

    /// <summary>
    /// Does nothing once the count reaches ReturnMaxParts. Otherwise it activates the first
    /// inactive part on its predecessor and rescales the body.
    /// </summary>
    void AddPart()
    {
        if (activeBodyParts == allReferencesManager.gameValues_Manager.ReturnMaxParts())
        {
            return;
        }

        activeBodyParts++;

        for (int i = 0, bodyLenght = allReferencesManager.BodyParts.Length; i < bodyLenght; i++)
        {
            if (allReferencesManager.BodyParts[i].gameObject.activeSelf == false)
            {
                allReferencesManager.BodyParts[i].gameObject.SetActive(true);

                if (i == 0)
                {
                    allReferencesManager.BodyParts[i].position = allReferencesManager.snakeHead.position;
                }
                else
                {
                    allReferencesManager.BodyParts[i].position = allReferencesManager.BodyParts[i - 1].position;
                }

                break; //to inactive other gameobject
            }
        }

        SetScaleBodyParts();
    }

    /// <summary>
    /// Does nothing once the count reaches ReturnMinParts. Otherwise it hides the last active part
    /// and drops one reusable shape there with changeTag set to true.
    /// </summary>
    void RemovePart()
    {
        if (activeBodyParts == allReferencesManager.gameValues_Manager.ReturnMinParts())
        {
            return;
        }

        activeBodyParts--;

        int bodyLenght = allReferencesManager.BodyParts.Length;

        for (int i = bodyLenght - 1; i >= 0; i--)
        {
            if (allReferencesManager.BodyParts[i].gameObject.activeSelf)
            {
                allReferencesManager.BodyParts[i].gameObject.SetActive(false);

                SpawnShapesBodyParts(allReferencesManager.BodyParts[i].position, 1, 0, true);

                break; //to inactive other gameobject
            }
        }

        SetScaleBodyParts();
    }

    /// <summary>
    /// The target count is lerped between the stage's minimum and maximum parts, and only whole
    /// steps are taken. Example: min 5, max 15 and percent 0.5 give 10, so with 7 active three
    /// parts are added; a target of 9.6 adds two, and a difference of -2.4 removes two.
    /// </summary>
    void SetNumberBodyParts()
    {
        float miniNumberParts = allReferencesManager.gameValues_Manager.Stages[stageIndex].miniBodyParts;
        float maxNumberParts = allReferencesManager.gameValues_Manager.Stages[stageIndex].maxBodyParts;

        float clampNumberParts = Mathf.Lerp(miniNumberParts, maxNumberParts, allReferencesManager.gameValues_Manager.Stages[stageIndex].PercentLerp(length));

        float difference = clampNumberParts - activeBodyParts;

        if (difference > 0)
        {
            for (; difference >= 1; difference--)
            {
                AddPart();

                // Re-applies the glow state so each newly active part matches the rest.
                CheckGlow();
            }
        }
        else
        {
            for (; difference <= -1; difference++)
            {
                RemovePart();

                CheckGlow();
            }
        }

    }

    /// <summary>
    /// Uses the same PercentLerp as the part count to lerp the scale, applies it to the head and
    /// every active part, and then takes radius from the head so spacing follows size.
    /// </summary>
    void SetScaleBodyParts()
    {
        Vector3 minScale = allReferencesManager.gameValues_Manager.Stages[stageIndex].minScale;
        Vector3 maxScale = allReferencesManager.gameValues_Manager.Stages[stageIndex].maxScale;

        Vector3 clampScale = Vector3.Lerp(minScale, maxScale, allReferencesManager.gameValues_Manager.Stages[stageIndex].PercentLerp(length));

        allReferencesManager.snakeHead.localScale = clampScale;

        for (int i = 0; i < activeBodyParts; i++)
        {
            allReferencesManager.BodyParts[i].localScale = clampScale;
        }

        radius = allReferencesManager.snakeHead.localScale.x / 2;
    }

    /// <summary>
    /// tempPosition is not reset between iterations, so random offsets of up to spread build on
    /// each other. With spread 0 every shape lands on the given point.
    /// </summary>
    void SpawnShapesBodyParts(Vector3 tempPosition, int number, float spread, bool changeTag)
    {
        for (int i = 0; i < number; i++)
        {
            tempPosition += new Vector3(Random.Range(-spread, spread), 0, Random.Range(-spread, spread));

            allReferencesManager.shapes_Manager.FirstAvailableShapeReUse(tempPosition, changeTag);
        }
    }

    /// <summary>
    /// Applies isGlow to every active part's particle on each call, with no early return.
    /// </summary>
    void CheckGlow()
    {
        for (int i = 0; i < activeBodyParts; i++)
        {
            if (isGlow)
            {
                allReferencesManager.BodyPartsParticles[i].Play();
            }
            else
            {
                allReferencesManager.BodyPartsParticles[i].Stop();
            }
        }
    }

    /// <summary>
    /// Hides the head and the active parts and, if spawnShapes is true, drops shapes at each of
    /// them. The player's run ends with the truncated length as the score, and an AI is handed to
    /// SetEnemy. activeBodyParts keeps its value, so Revive or Reset must rebuild it.
    /// </summary>
    public void Die(bool spawnShapes)
    {
        // for shapes
        float spread = Random.Range(0f, 1.5f);
        int min = 1; int max = 3; // from 1 to 2
        int shapesPerPart = Random.Range(min, max);
        shapesPerPart = 1;

        // && binds tighter than ||, so effects play for the player or for an AI that can play.
        if (allReferencesManager.isAI && allReferencesManager.canPlay || allReferencesManager.isPlayer)
        {
            allReferencesManager.particles_Manager.PlayLoseParticle(allReferencesManager.snakeHead.position);
            allReferencesManager.audio_Manager.Lose();
        }

        allReferencesManager.snakeHead.gameObject.SetActive(false);

        if (spawnShapes) { SpawnShapesBodyParts(allReferencesManager.snakeHead.position, shapesPerPart, spread, false); }

        for (int i = 0; i < activeBodyParts; i++)
        {
            allReferencesManager.BodyParts[i].gameObject.SetActive(false);

            // for shapes
            if (spawnShapes) { SpawnShapesBodyParts(allReferencesManager.BodyParts[i].position, shapesPerPart, spread, false); }
        }

        if (allReferencesManager.isPlayer)
        {
            allReferencesManager.ui_Manager.GameOverBegin();

            allReferencesManager.gameUi_Manager.Score = (int)length;
            allReferencesManager.gameUi_Manager.OpenRatePopUp((int)length);
        }
        else if (allReferencesManager.isAI)
        {
            allReferencesManager.aiEnemies_Manager.SetEnemy(allReferencesManager);
        }
    }

    // ================================================== RESET ==================================================

    public void Reset()
    {
        // Zeroes length and stage, then shows the stage-0 minimum of parts scaled for stage 0.
        length = 0;

        activeBodyParts = 0;

        stageIndex = 0;

        SetMinimumParts();

        SetScaleBodyParts();
    }

    public void ResetAI()
    {
        float playerLength = allReferencesManager.gameController.playerAllReferences.bodyPartsMovement.ReturnLength();
        float lengthSpread = 1000f;

        // Draws a start length within 1000 of the player's length and clamps it to [0, player +
        // 1000]. Example: a player at 300 gives a draw from -700 to 1300, and any negative draw
        // becomes 0.
        float randomLength = playerLength + Random.Range(-lengthSpread, lengthSpread);

        randomLength = Mathf.Clamp(randomLength, 0, playerLength + lengthSpread);

        length = 0;

        activeBodyParts = 0;

        stageIndex = 0;
        
        // Going through SetLength sets the stage and part count and still applies the AI cap.
        SetLength(randomLength);
    }

    /// <summary>
    /// Lines the active parts up from the AI head, pointing directly away from the player's head
    /// and spaced 2 * radius apart. A part whose predecessor lies outside the boundaries is placed
    /// on that predecessor.
    /// </summary>
    public void ExpandAI()
    {
        Vector3 direction = (allReferencesManager.snakeHead.position - allReferencesManager.gameController.playerHead.position);

        float dist = 2 * radius;

        for (int i = 0; i < activeBodyParts; i++)
        {
            if (i == 0)
            {
                allReferencesManager.BodyParts[i].position = allReferencesManager.snakeHead.position + direction.normalized * dist;
            }
            else
            {
                Vector3 nextPosition = allReferencesManager.BodyParts[i - 1].position;

                if (allReferencesManager.gameValues_Manager.IsInsideBoundaries(nextPosition))
                {
                    allReferencesManager.BodyParts[i].position = nextPosition + direction.normalized * dist;
                }
                else
                {
                    allReferencesManager.BodyParts[i].position = nextPosition;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the part count from zero for the current length and stage, then rescales.
    /// </summary>
    public void Revive()
    {
        activeBodyParts = 0;

        SetNumberBodyParts();

        SetScaleBodyParts();
    }
}
