/*
 * Steers the player head each frame from the joystick or the touch panel, chosen by useJoystick.
 * Drag input turns the head at speedRotate, and the head always moves forward at speed. boostSpeed
 * is added while boost is held and CanBoost is true, and during a boost length is changed through
 * SetLength and the body glows. A coroutine refreshes the length text every 0.4 seconds while the
 * component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    AllReferencesManager allReferencesManager;
    GameUi_Manager gameUi_Manager;

    Transform thisTransform;

    float speed;
    float boostSpeed;
    float boostLoseLength;
    float speedRotate;

    float extraSpeed;

    /// <summary>
    /// Turn input from GetHorizontalInput, set to 0 when not dragging; it scales the yaw applied
    /// each frame.
    /// </summary>
    float h;

    bool moving;
    bool isBoosting;

    Vector3 joystickDir = Vector3.zero;
    Vector3 moveDir = Vector3.zero;

    /// <summary>
    /// Built once so the score loop reuses the same wait object.
    /// </summary>
    readonly WaitForSeconds timeWait = new WaitForSeconds(0.4f);

    void Awake()
    {
        allReferencesManager = transform.parent.GetComponent<AllReferencesManager>();
        gameUi_Manager = GameObject.FindWithTag("GameUi_Manager").GetComponent<GameUi_Manager>();

        InitValues();
    }

    void OnEnable()
    {
        // Started by name so that stopping it by name in OnDisable matches.
        StartCoroutine("SetUiScore_CR");
    }

    void OnDisable()
    {
        StopCoroutine("SetUiScore_CR");
    }

    // Update is called once a frame
    void Update()
    {
        float dt = Time.deltaTime;

        if (gameUi_Manager.useJoystick)
        {
            moving = allReferencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.isDraging;
        }
        else
        {
            moving = allReferencesManager.gameUi_Manager.game_Gui.touchPanel.isDraging;
        }


        if (moving)
        {
            if (gameUi_Manager.useJoystick)
            {
                joystickDir = allReferencesManager.gameUi_Manager.game_Gui.joystick.joystickMovement.GetInputDirection().normalized;
            }
            else
            {
                joystickDir = allReferencesManager.gameUi_Manager.game_Gui.touchPanel.GetInputDirection().normalized;
            }

            // The 2D input's x and y are mapped onto the ground plane as x and z.
            moveDir.Set(joystickDir.x, 0, joystickDir.y);

            h = UsefullFunctions.GetHorizontalInput(thisTransform.forward, moveDir);
        }
        else
        {
            h = 0;
        }

        if (gameUi_Manager.useJoystick)
        {
            isBoosting = allReferencesManager.gameUi_Manager.game_Gui.boost.isHeldDown && allReferencesManager.bodyPartsMovement.CanBoost();
        }
        else
        {
            isBoosting = allReferencesManager.gameUi_Manager.game_Gui.touchPanel.GetIsBoosting() && allReferencesManager.bodyPartsMovement.CanBoost();
        }

        // ===================================== BOOST =====================================

        if (isBoosting)
        {
            extraSpeed = boostSpeed;
        }
        else
        {
            extraSpeed = 0;
        }

        // ===================================== MOVEMENT =====================================

        thisTransform.Rotate(new Vector3(0, speedRotate * h * dt, 0)); // ROTATION
        // The head moves forward every frame, even with no input.
        thisTransform.position += thisTransform.forward * (speed + extraSpeed) * dt; // FORWARD

        // ===================================== BOOST STATS =====================================

        if (isBoosting)
        {
            // Runs after the move. SetLength clamps length at 0, and once length is 0 CanBoost
            // ends the boost.
            allReferencesManager.bodyPartsMovement.SetLength(boostLoseLength * dt);

            allReferencesManager.bodyPartsMovement.Glow(true);
        }
        else
        {
            allReferencesManager.bodyPartsMovement.Glow(false);
        }
    }

    // ================================================== METHODS ==================================================

    void InitValues()
    {
        // References
        thisTransform = GetComponent<Transform>();

        // Gameplay
        speed = allReferencesManager.gameValues_Manager.speed;
        boostSpeed = allReferencesManager.gameValues_Manager.boostSpeed;
        boostLoseLength = allReferencesManager.gameValues_Manager.boostLoseLength;
        speedRotate = allReferencesManager.gameValues_Manager.speedRotate;
    }

    public float ReturnFinalSpeed()
    {
        return speed + extraSpeed;
    }

    public void SetUiScore(float length)
    {
        // Shows length plus 10, so a snake with length 0 shows 10.
        float score = 10 + length;

        allReferencesManager.gameUi_Manager.game_Gui.lengthText.text = "Length (" + PrettyScore.BeautifyScore(score) + ")";
    }

    IEnumerator SetUiScore_CR()
    {
        while (true)
        {
            SetUiScore(allReferencesManager.bodyPartsMovement.ReturnLength());

            yield return timeWait;
        }
    }
}
