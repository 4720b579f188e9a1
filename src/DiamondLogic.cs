/*
 * Moves a diamond across the XZ plane inside the level bounds while spinning it about world Y, and
 * re-rolls its direction on a timer or whenever it is clamped at an edge. Movement is written to
 * the transform each frame; the Rigidbody is made kinematic and only serves the trigger checks.
 * Touching another diamond turns it away. Touching the player counts a consumable, shows a
 * particle, hands the object to Diamonds_Manager.SetDiamond and plays a sound. Touching an enemy
 * does the same without the count or the sound.
 */
using UnityEngine;

public class DiamondLogic : MonoBehaviour
{
    private GameValues_Manager gameValues_Manager;
    private GameUi_Manager gameUi_Manager;
    private Diamonds_Manager diamonds_Manager;
    private Particles_Manager particles_Manager;
    private Audio_Manager audio_Manager;
    private GameObject thisGO;
    private Transform thisTransform;
    private Rigidbody thisRB;
    //values
    private float speed = 1.0f;
    private Vector3 moveDirection;
    private float minForce = 1.0f;
    private float maxForce = 2.0f;
    private float rotationSpeed;
    private float rotationDirection = 1.0f;
    private float rotationMinSpeed = 40.0f;
    private float rotationMaxSpeed = 80.0f;
    //deltatimer to value
    private float timeCounter;
    private float timeChange;
    #region  main

    private void Awake()
    {
        //references
        gameValues_Manager=GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();
        gameUi_Manager=GameObject.FindWithTag("GameUi_Manager").GetComponent<GameUi_Manager>();
        diamonds_Manager=GameObject.FindGameObjectWithTag("Diamonds_Manager").GetComponent<Diamonds_Manager>();
        particles_Manager=GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();
        audio_Manager=GameObject.FindWithTag("Audio_Manager").GetComponent<Audio_Manager>();
        thisGO=gameObject;
        thisTransform=transform;
        thisRB=GetComponent<Rigidbody>();
        thisRB.isKinematic=true;
    }

    private void OnEnable()
    {
        // Runs on every enable, so a reused diamond gets a fresh spin, direction and timer.
        SetRotation();
        RandomDirection();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Diamond"))
        {
            float _force = UnityEngine.Random.Range(minForce, maxForce);
            // Only the direction of this vector survives, since MoveAwayFromShape normalizes it
            // and applies its own force between 1 and 2.
            Vector3 _direction = (thisTransform.position - other.transform.position).normalized * _force;
            _direction.y=0;
            //determinate the direction
            MoveAwayFromShape(_direction);
        } else if (other.CompareTag("Player"))
        {
            gameUi_Manager.Consumables++;
            //order of the next steps
            particles_Manager.PlayDiamondParticle(thisTransform.position);
            diamonds_Manager.SetDiamond(thisGO);
            audio_Manager.Consumable();
        } else if(other.CompareTag("Enemy")){
            particles_Manager.PlayDiamondParticle(thisTransform.position);
            diamonds_Manager.SetDiamond(thisGO);
        }
    }

    private void Update()
    {
        // diamond movement
        Vector3 _move = moveDirection * Time.deltaTime * speed;
        // moveDirection is not normalized, so speed varies: (1, 0, 1) moves about 1.41 units per
        // second, while (0.1, 0, 0) moves only 0.1.
        Vector3 _newPosition = thisTransform.position + _move;

        //boundaries
        bool _positionHasBeenAdjustBoundaries = false;
        // Check if the shape has reached the X boundary
        if (_newPosition.x >= gameValues_Manager.ReturnLevelBounds().x)
        {
            _newPosition.x = gameValues_Manager.ReturnLevelBounds().x;
            _positionHasBeenAdjustBoundaries = true;
        }
        if (_newPosition.x <= -gameValues_Manager.ReturnLevelBounds().x)
        {
            _newPosition.x = -gameValues_Manager.ReturnLevelBounds().x;
            _positionHasBeenAdjustBoundaries = true;
        }
        // Check if the shape has reached the Z boundary
        if (_newPosition.z >= gameValues_Manager.ReturnLevelBounds().z)
        {
            _newPosition.z = gameValues_Manager.ReturnLevelBounds().z;
            _positionHasBeenAdjustBoundaries = true;
        }
        if (_newPosition.z <= -gameValues_Manager.ReturnLevelBounds().z)
        {
            _newPosition.z = -gameValues_Manager.ReturnLevelBounds().z;
            _positionHasBeenAdjustBoundaries = true;
        }

        //adjust direction when boundaries and reset timer
        if(_positionHasBeenAdjustBoundaries){
            // The new direction is random and may point outward again; the next frame then clamps
            // and re-rolls once more.
            RandomDirection();
        }
        
        //diamond movement
        thisTransform.position=_newPosition;
        //diamond rotation
        thisTransform.Rotate(new Vector3(0.0f, rotationSpeed*rotationDirection, 0.0f)*Time.deltaTime, Space.World);

        //deltatimer to change direction
        timeCounter+=Time.deltaTime;
        // MoveAwayFromShape does not reset this timer, so a push lasts until the next timed or
        // edge re-roll.
        if (timeCounter > timeChange)
        {
            RandomDirection();
        }
    }
    #endregion

    #region  direction
    private void SetRotation()
    {
        rotationSpeed = Random.Range(rotationMinSpeed, rotationMaxSpeed);
        if(Random.value < 0.5f){
            // Flips the sign kept from the last enable, so each enable has an even chance of
            // either spin direction.
            rotationDirection*=-1;
        }
    }

    private void RandomDirection()
    {
        //deltatimer to value
        timeCounter=0.0f;
        // The integer overload of Random.Range excludes its upper bound, so the next change comes
        // after 10 to 59 whole seconds.
        timeChange=Random.Range(10, 60);
        //direction
        moveDirection = new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
    }

    public void MoveAwayFromShape(Vector3 direction)
    {
        float _force = Random.Range(minForce, maxForce);
        moveDirection = direction.normalized * _force;
    }
    #endregion
}
