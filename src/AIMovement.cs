/*
 * Steers one computer-controlled snake each frame. Update either runs AutoFarm while the owner's
 * canPlay flag is false, or calls Move. Move picks a NORMAL, FARM or HUNT stage from the targets
 * that CheckForTarget found, and that stage sets the steering value h and isBoostHeld; Update then
 * turns and advances the transform from those two fields. Each stage first lets Avoid override h
 * with a hard turn away from a body part or a level wall. Several TimeHandler timers pace
 * re-decisions and target scans, and the ForceNormalMove timer makes the snake wander after it has
 * kept one target too long.
 */
using UnityEngine;
using DG.Tweening;

public class AIMovement : MonoBehaviour {

    /// <summary>
    /// Static counter shared by every instance; Awake pre-increments it, so the first snake gets
    /// mID 1.
    /// </summary>
    public static int ID = 0;

    #region ENUM

    /// <summary>
    /// Move picks the stage every frame; OnDrawGizmos colours its debug line by it.
    /// </summary>
    enum MovementStages
    {
        NORMAL,
        HUNT,
        FARM
    }

    #endregion

    #region VARIABLES

    [HideInInspector]
    public int mID;

    private MovementStages currentStage = MovementStages.NORMAL;

    private AllReferencesManager allReferencesManager;

    private Transform thisTransform;

    #region VALUES

    private float speed;
    private float boostSpeed;
    private float boostLoseLength;
    private float speedRotate;
    private float extraSpeed;

    /// <summary>
    /// World-space margin: AvoidWall reacts once the snake is within 10 units of a level bound.
    /// </summary>
    private float distFromWall = 10f;
    /// <summary>
    /// Steering input written by the stage and avoid methods. Update multiplies it by speedRotate
    /// to get the turn rate, so normal wandering uses -0.5..0.5 and avoidance turns use -1 or 1.
    /// </summary>
    private float h;

    private bool isBoostHeld;
    private bool isBoosting;

    /// <summary>
    /// CheckForTarget sets this to true only for a "ShapeReUse" target, which raises FarmMove's
    /// boost chance from 10% to 75%.
    /// </summary>
    private bool shapeIsImportant;

    /// <summary>
    /// Counters for HuntMove's close-range boost pattern, reloaded from the difficulty settings
    /// when both run out.
    /// </summary>
    private int boostTimesLeft;
    private int dontBoostTimesLeft;

    #endregion
    #region TARGETS

    private Transform targetShape;
    private Transform targetEnemy;

    #endregion

    #region TIME HANDLERS

    /// <summary>
    /// While this timer has not exceeded, Move forces NORMAL; CheckForTarget restarts it when a
    /// target has been kept too long.
    /// </summary>
    private TimeHandler timeHandler_ForceNormalMove;

    private TimeHandler timeHandler_TargetShapeChanged;
    private TimeHandler timeHandler_TargetEnemyChanged;

    private TimeHandler timeHandler_NormalMove;
    private TimeHandler timeHandler_FarmMove;
    private TimeHandler timeHandler_HuntMove;

    private TimeHandler timeHandler_AutoFarm;

    #endregion

    #region COLLIDERS

    /// <summary>
    /// Reused buffer for OverlapBoxNonAlloc; colliders beyond the 50th in one scan are not seen.
    /// </summary>
    private Collider[] hitColliders = new Collider[50];

    #endregion

    #endregion

    #region Unity CallBacks

    private void Awake()
    {
        mID = ++ID;

        // The manager must sit on the parent object; every shared reference and setting below is
        // read through it.
        allReferencesManager = transform.parent.GetComponent<AllReferencesManager>();

        InitValues();
    }

    private void Update()
    {
        // The manager's visibility check refreshes canPlay. While it is false the snake does not
        // move and only AutoFarm runs.
        if (!allReferencesManager.canPlay)
        {
            AutoFarm();
            return;
        }
        Move();

        float deltaTime = Time.deltaTime;

        // A held boost only applies while bodyPartsMovement allows it, so extraSpeed drops to zero
        // as soon as CanBoost is false.
        isBoosting = isBoostHeld && allReferencesManager.bodyPartsMovement.CanBoost();

        if (isBoosting)
        {
            extraSpeed = boostSpeed;
        }
        else
        {
            extraSpeed = 0;
        }

        // Turn rate in degrees per second around the local Y axis; for example, speedRotate 200
        // with h 0.5 turns 100 degrees per second.
        thisTransform.Rotate(new Vector3(0, speedRotate * h * deltaTime, 0));
        thisTransform.position += thisTransform.forward * (speed + extraSpeed) * deltaTime;

        if (isBoosting)
        {
            // Each boosting frame passes boostLoseLength scaled by frame time to SetLength and
            // turns the glow on.
            allReferencesManager.bodyPartsMovement.SetLength(boostLoseLength * deltaTime);
            allReferencesManager.bodyPartsMovement.Glow(true);
        }
        else
        {
            allReferencesManager.bodyPartsMovement.Glow(false);
        }
    }

    private void OnDrawGizmos()
    {
        // The editor can draw gizmos before Awake has run, so both references are checked first.
        if(allReferencesManager == null)
        {
            return;
        }

        if(thisTransform == null)
        {
            return;
        }

        if(currentStage == MovementStages.NORMAL)
        {
            Gizmos.color = Color.white;
        }
        else if( currentStage == MovementStages.HUNT)
        {
            Gizmos.color = Color.red;
        }
        else if(currentStage == MovementStages.FARM)
        {
            Gizmos.color = Color.green;
        }

        // The line is 20 units long and runs along the transform's up axis.
        Gizmos.DrawLine(thisTransform.position, thisTransform.position + thisTransform.up * 20);
    }

    #endregion

    private void InitValues()
    {
        timeHandler_ForceNormalMove = new TimeHandler(4, 6);

        timeHandler_TargetShapeChanged = new TimeHandler(4, 8);
        timeHandler_TargetEnemyChanged = new TimeHandler(8, 10);

        timeHandler_AutoFarm = new TimeHandler(.5f, 2);

        // The hunt re-decision interval comes from the difficulty settings, unlike the fixed
        // ranges of the other timers.
        timeHandler_HuntMove = allReferencesManager.gameController.GetDifficulty_TimeHandlerHuntMove();
        timeHandler_FarmMove = new TimeHandler(.1f, .4f);
        timeHandler_NormalMove = new TimeHandler(1, 3);

        timeHandler_ForceNormalMove.SetTimeBetween();
        timeHandler_ForceNormalMove.lastTime = -100; 

        timeHandler_TargetShapeChanged.SetTimeBetween();
        timeHandler_TargetEnemyChanged.SetTimeBetween();

        timeHandler_AutoFarm.SetUpTimes();

        timeHandler_HuntMove.SetUpTimes();
        timeHandler_FarmMove.SetUpTimes();
        timeHandler_NormalMove.SetUpTimes();

        thisTransform = GetComponent<Transform>();

        speed = allReferencesManager.gameValues_Manager.speed;
        boostSpeed = allReferencesManager.gameValues_Manager.boostSpeed;
        boostLoseLength = allReferencesManager.gameValues_Manager.boostLoseLength;
        speedRotate = allReferencesManager.gameValues_Manager.speedRotate;

        boostTimesLeft = allReferencesManager.gameController.GetDifficulty_BoostTimesLeft();
        dontBoostTimesLeft = allReferencesManager.gameController.GetDifficulty_DontBoostTimesLeft();
    }

    /// <summary>
    /// Speed applied in the last Update, boost bonus included; AllReferencesManager.ReturnSpeed
    /// returns it for AI snakes.
    /// </summary>
    public float ReturnFinalSpeed()
    {
        return speed + extraSpeed;
    }

    #region MOVE

    /// <summary>
    /// Targets are rescanned only when the farm or hunt timer has exceeded, so the last targets are
    /// kept between scans. An enemy always wins over a shape, and with neither the stage falls back
    /// to NORMAL.
    /// </summary>
    private void Move()
    {
        if (!timeHandler_ForceNormalMove.TimeExceeds())
        {
            currentStage = MovementStages.NORMAL;
        }
        else
        {
            if (timeHandler_FarmMove.TimeExceeds() || timeHandler_HuntMove.TimeExceeds())
            {
                CheckForTarget();
            }

            if (targetEnemy != null)
            {
                currentStage = MovementStages.HUNT;
            }
            else if (targetShape != null)
            {
                currentStage = MovementStages.FARM;
            }
            else
            {
                currentStage = MovementStages.NORMAL;
            }
        }

        if (currentStage == MovementStages.NORMAL)
        {
            NormalMove();
        }
        else if (currentStage == MovementStages.FARM)
        {
            FarmMove();
        }
        else if (currentStage == MovementStages.HUNT)
        {
            HuntMove();
        }
    }

    /// <summary>
    /// Each time the normal timer exceeds, the snake releases boost and rolls a gentle random turn
    /// in -0.5..0.5; between those times h keeps its last value.
    /// </summary>
    private void NormalMove()
    {
        if (!Avoid())
        {
            if (timeHandler_NormalMove.TimeExceeds())
            {
                isBoostHeld = false;

                timeHandler_NormalMove.SetUpTimes();

                h = Random.Range(-.5f, .5f);
            }
        }
        else
        {
            // Avoidance turns are taken without boost, in this and the other two stages.
            isBoostHeld = false;

            //Ensure that after it stops avoiding the enemy/object it will change the movement
            timeHandler_NormalMove.SetUpTimes();
            timeHandler_FarmMove.SetUpTimes();
            timeHandler_HuntMove.SetUpTimes();
        }
    }

    /// <summary>
    /// Each farm re-decision rolls the boost and re-aims h at the target shape's current position
    /// through GetHorizontalInput.
    /// </summary>
    private void FarmMove()
    {
        if (!Avoid())
        {
            if (timeHandler_FarmMove.TimeExceeds())
            {
                if (!shapeIsImportant)
                {
                    isBoostHeld = Random.Range(0f, 1f) < .1f ? true : false;
                }
                else
                {
                    isBoostHeld = Random.Range(0f, 1f) < .75f ? true : false;
                }

                timeHandler_FarmMove.SetUpTimes();

                h = UsefullFunctions.GetHorizontalInput(thisTransform.forward, (targetShape.position - thisTransform.position));
            }
        }
        else
        {
            isBoostHeld = false;

            //Ensure that after it stops avoiding the enemy/object it will change the movement
            timeHandler_NormalMove.SetUpTimes();
            timeHandler_FarmMove.SetUpTimes();
            timeHandler_HuntMove.SetUpTimes();
        }
    }

    /// <summary>
    /// Re-decisions happen only when the hunt timer exceeds. Beyond 10 units the snake boosts 20%
    /// of the time and steers at the enemy's position. Within 10 units it follows the boost pattern
    /// and either cuts sharply toward the enemy's side or lines up with the enemy's heading.
    /// </summary>
    private void HuntMove()
    {
        if (!Avoid())
        {
            if (timeHandler_HuntMove.TimeExceeds())
            {
                timeHandler_HuntMove.SetUpTimes();

                float targetDist = Vector3.Distance(targetEnemy.position, thisTransform.position);

                    if (targetDist > 10)
                    {
                        isBoostHeld = Random.Range(0f, 1f) < .2f ? true : false;

                        h = UsefullFunctions.GetHorizontalInput(thisTransform.forward, (targetEnemy.transform.position - thisTransform.position));
                    }
                    else
                    {
                        // Pattern trace: with counts 2 and 1, decisions run boost, boost, no
                        // boost, then boost while reloading both counts, and the cycle repeats
                        // from the reloaded values.
                        if (boostTimesLeft > 0)
                        {
                            isBoostHeld = true;
                            boostTimesLeft--;
                        }
                        else if (dontBoostTimesLeft > 0)
                        {
                            isBoostHeld = false;
                            dontBoostTimesLeft--;
                        }
                        else
                        {
                            isBoostHeld = true;
                            boostTimesLeft = allReferencesManager.gameController.GetDifficulty_BoostTimesLeft();
                            dontBoostTimesLeft = allReferencesManager.gameController.GetDifficulty_DontBoostTimesLeft();
                        }

                        Vector3 targetDirLocal = thisTransform.InverseTransformPoint(targetEnemy.position);
                        // When the enemy is ahead closer than the attack distance, or behind
                        // (negative local z), h snaps to a full turn toward the enemy's side;
                        // otherwise the snake copies the enemy's heading.
                        if (targetDirLocal.z < allReferencesManager.gameController.GetDifficulty_AttackDistance())
                        {
                            if (targetDirLocal.x < 0)
                            {
                                h = -1;
                            }
                            else
                            {
                                h = 1;
                            }
                        }
                        else
                        {
                            Vector3 targetDir = targetEnemy.transform.forward;

                            h = UsefullFunctions.GetHorizontalInput(thisTransform.forward, targetDir);

                            // The difficulty adds its drifting steering error to h.
                            h = allReferencesManager.gameController.GetDifficulty_RandomizeH(h);
                        }
                }
            }
        }
        else
        {
            isBoostHeld = false;

            //Ensure that after it stops avoiding the enemy/object it will change the movement
            timeHandler_NormalMove.SetUpTimes();
            timeHandler_FarmMove.SetUpTimes();
            timeHandler_HuntMove.SetUpTimes();
        }
    }

    #endregion

    #region AVOID FUNCTIONS

    /// <summary>
    /// Enemy parts are checked before walls, so a body part ahead decides h even near a wall.
    /// </summary>
    private bool Avoid()
    {
        if (AvoidEnemy())
        {
            return true;
        }

        if(AvoidWall())
        {
            return true;
        }

        return false;
    }

    private bool AvoidWall()
    {
        bool xpos = false;
        bool xneg = false;
        bool zpos = false;
        bool zneg = false;

        // Each axis flags at most one side; with a bound x of 100, for example, the x checks fire
        // at x <= -90 or x >= 90.
        if (thisTransform.position.x <= -allReferencesManager.gameValues_Manager.ReturnLevelBounds().x + distFromWall)
        {
            xpos = true;
        }
        else if (thisTransform.position.x >= allReferencesManager.gameValues_Manager.ReturnLevelBounds().x - distFromWall)
        {
            xneg = true;
        }

        if (thisTransform.position.z <= -allReferencesManager.gameValues_Manager.ReturnLevelBounds().z + distFromWall)
        {
            zpos = true;
        }
        else if (thisTransform.position.z >= allReferencesManager.gameValues_Manager.ReturnLevelBounds().z - distFromWall)
        {
            zneg = true;
        }

        if (!xpos && !xneg && !zpos && !zneg)
        {
            return false;
        }

        // targetDir points back into the level and is diagonal in a corner: near the -x and +z
        // walls it becomes right plus back.
        Vector3 targetDir = Vector3.zero;

        if (xpos)
        {
            targetDir = Vector3.right;
        }
        else if (xneg)
        {
            targetDir = Vector3.left;
        }

        if (zpos)
        {
            targetDir += Vector3.forward;
        }
        else if (zneg)
        {
            targetDir += Vector3.back;
        }

        // The wall only counts as a threat when the heading points away from the inward direction;
        // a snake already facing inward returns false and keeps its stage steering.
        if (Vector3.Dot(targetDir.normalized, thisTransform.forward) < 0)
        {
            Vector3 targetDirLocal = thisTransform.InverseTransformPoint(targetDir.normalized);
            if (targetDirLocal.x < 0)
            {
                h = -1;
            }
            else
            {
                h = 1;
            }

            return true;
        }

        return false;
    }

    private bool AvoidEnemy()
    {
        // A difficulty value of -1 turns enemy avoidance off.
        float raycastDistance = allReferencesManager.gameController.GetDifficulty_AvoidEnemyRaycastDistance();

        if(raycastDistance == -1)
        {
            return false;
        }

        RaycastHit hit;

        // The sphere has a radius of three quarters of the head's x scale and is swept forward
        // against partLayer, triggers included. Hits whose grandparent is this snake's own parent
        // are ignored, so the snake does not dodge its own body.
        if (Physics.SphereCast(thisTransform.position, thisTransform.localScale.x * .75f, thisTransform.forward, out hit, raycastDistance, allReferencesManager.gameController.partLayer, QueryTriggerInteraction.Collide) && hit.transform.parent.parent != thisTransform.parent)
        {
            Vector3 targetDirLocal = thisTransform.InverseTransformPoint(hit.transform.position);

            // The snake turns away from the hit part: a part on the left (negative local x) gives
            // h = 1.
            if (targetDirLocal.x < 0)
            {
                h = 1;
            }
            else
            {
                h = -1;
            }

            return true;
        }

        return false;
    }

    #endregion

    #region FIND TARGET

    /// <summary>
    /// Rebuilds both targets from scratch within huntDistance. A "ShapeReUse" collider locks the
    /// choice through checkTransform and clears any enemy; after that, only closer ShapeReUse
    /// colliders replace it. Before such a lock, a Player or Enemy replaces an ordinary shape, and
    /// ordinary shapes are only taken while no enemy is held. Equal distances go to the later
    /// collider.
    /// </summary>
    private void CheckForTarget()
    {
        Transform lastTargetShape = targetShape;
        Transform lastTargetEnemy = targetEnemy;

        Transform checkTransform = null;

        //Set targets to null
        targetShape = null;
        targetEnemy = null;

        float minDistShape = allReferencesManager.gameController.huntDistance;
        float minDistEnemy = allReferencesManager.gameController.huntDistance;
        float targetDist;

        // The box reaches huntDistance along each axis, so its corners lie farther away; the
        // distance checks below drop those hits.
        int hitCount = Physics.OverlapBoxNonAlloc(thisTransform.position, new Vector3(1, 1, 1) * minDistEnemy, hitColliders, Quaternion.identity, allReferencesManager.gameController.shapesLayer, QueryTriggerInteraction.Collide);

        if (hitColliders == null || hitColliders.Length == 0)
        {
            return;
        }

        for (int i = 0; i < hitCount; i++)
        {
            if (i >= hitColliders.Length || hitColliders[i] == null)
            {
                continue;
            }

            if (checkTransform == null && targetEnemy == null)
            {
                if (hitColliders[i].CompareTag("Shape") || hitColliders[i].CompareTag("ShapeReUseTale"))
                {
                    targetDist = Vector3.Distance(thisTransform.position, hitColliders[i].transform.position);

                    if (targetDist <= minDistShape)
                    {
                        minDistShape = targetDist;
                        targetShape = hitColliders[i].transform;
                        shapeIsImportant = false;
                    }

                    continue;
                }
            }

            if (checkTransform == null)
            {
                if (hitColliders[i].CompareTag("Player") || hitColliders[i].CompareTag("Enemy"))
                {
                    Transform temp = hitColliders[i].transform;

                    // The snake's own collider is skipped.
                    if (temp.gameObject != gameObject)
                    {
                        targetDist = Vector3.Distance(thisTransform.position, temp.position);

                        if (targetDist <= minDistEnemy)
                        {
                            minDistEnemy = targetDist;
                            targetShape = null;
                            targetEnemy = temp;
                        }
                    }

                    continue;
                }
            }

            if (hitColliders[i].CompareTag("ShapeReUse"))
            {
                targetDist = Vector3.Distance(thisTransform.position, hitColliders[i].transform.position);

                if (targetDist <= minDistShape)
                {
                    targetEnemy = null;
                    minDistShape = targetDist;
                    targetShape = hitColliders[i].transform;
                    checkTransform = targetShape;
                    shapeIsImportant = true;
                }
            }
        }


        //Check if the target didnt changed
        if(targetShape != null)
        {
            // If the same shape is still chosen when its timer exceeds, the force-normal timer
            // restarts and Move drops into NORMAL wandering; a new shape only restarts the shape
            // timer.
            if(lastTargetShape == targetShape)
            {
                if(timeHandler_TargetShapeChanged.TimeExceeds())
                {
                    timeHandler_TargetShapeChanged.SetUpTimes();
                    timeHandler_ForceNormalMove.SetUpTimes();
                }
            }
            else
            {
                timeHandler_TargetShapeChanged.SetUpTimes();
            }
        }

        // Targets tagged Player are exempt, so an AI that locks onto the player is never forced
        // off it by this check.
        if(targetEnemy != null && !targetEnemy.CompareTag("Player"))
        {
            if(lastTargetEnemy == targetEnemy)
            {
                if(timeHandler_TargetEnemyChanged.TimeExceeds())
                {
                    timeHandler_TargetEnemyChanged.SetUpTimes();
                    timeHandler_ForceNormalMove.SetUpTimes();
                }
            }
            else
            {
                timeHandler_TargetEnemyChanged.SetUpTimes();
            }
        }
    }

    #endregion

    #region AUTO FARM WHILE MENU

    /// <summary>
    /// Simulates play for a snake that canPlay marks as not visible, without moving it.
    /// </summary>
    private void AutoFarm()
    {
        if (timeHandler_AutoFarm.TimeExceeds())
        {
            timeHandler_AutoFarm.SetUpTimes();

            float amount = 0;

            // The roll maps to outcomes: at or below 0.003 it calls Die(false) and then passes 0,
            // up to 0.5 passes 8, up to 0.75 passes 12, up to 0.9 passes 18, up to 0.98 passes 30,
            // otherwise 250.
            float rand = Random.value;

            if (rand <= 0.003f)
            {
                allReferencesManager.bodyPartsMovement.Die(false);
            }
            else if(rand <= 0.5f)
            {
                amount = 8f;
            }
            else if (rand <= 0.75f)
            {
                amount = 12f;
            }
            else if(rand <= 0.9f)
            {
                amount = 18f;
            }
            else if(rand <= 0.98f)
            {
                amount = 30f;
            }
            else
            {
                amount = 250f;
            }

            allReferencesManager.bodyPartsMovement.SetLength(amount);
        }
    }

    #endregion
}
