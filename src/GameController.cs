/*
 * Holds the current difficulty, turns it into AI tuning values, and keeps a ten-row leaderboard of
 * the player and AI snakes up to date. Awake loads the saved difficulty into both the gameplay and
 * UI strings, and each setter afterwards changes only its own string. Start finds the AI manager
 * by tag and starts a coroutine that ranks every enemy by length once a second and slots the
 * player in. SetPlayerValues has to run before that first refresh, because the leaderboard reads
 * the player's references.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using UnityEngine.Advertisements;
using UnityEngine.Events;

/// <summary>
/// These are string keys compared by value in GameController. A string matching none of them takes
/// the final else branch in every getter except GetDifficulty_RandomizeH.
/// </summary>
public static class Difficutly
{
    public static string BEGINNER = "BEGINNER";
    public static string INTERMEDIATE = "INTERMEDIATE";
    public static string RANKED = "RANKED";
}

public class GameController : MonoBehaviour
{
    private AIEnemies_Manager aiEnemies_Manager;
    public AllReferencesManager playerAllReferences { get; set; }
    public Transform playerHead { get; set; }


    private string currentDifficulty;

    private string currentDifficultyUI;

    [Header("UI")]
    public TextMeshProUGUI[] playersTexts;

    [Header("VALUES")]
    public float huntDistance;
    public LayerMask shapesLayer;
    public LayerMask partLayer;

    void Awake()
    {
        currentDifficulty = PlayerPrefs_Saves.LoadDifficulty();
        currentDifficultyUI = currentDifficulty;
    }

    void Start()
    {
        aiEnemies_Manager = GameObject.FindGameObjectWithTag("AIEnemies_Manager").GetComponent<AIEnemies_Manager>();

        StartCoroutine("RefreshScores_AI");
    }

    public void SetPlayerValues(Transform tempPlayer)
    {
        playerAllReferences = tempPlayer.GetComponent<AllReferencesManager>();
        // The head is taken to be the first child, so the player object needs at least one child.
        playerHead = tempPlayer.GetChild(0);
    }

    public void SetDifficulty(string difficulty)
    {
        currentDifficulty = difficulty;
    }


    #region Difficulty Functions

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so BEGINNER yields 2 or 3 and the other
    /// difficulties yield 10 to 19.
    /// </summary>
    public int GetDifficulty_BoostTimesLeft()
    {
        if (currentDifficulty == Difficutly.BEGINNER)
            return UnityEngine.Random.Range(2, 4);
        else if (currentDifficulty == Difficutly.INTERMEDIATE)
            return UnityEngine.Random.Range(10, 20);
        else
            return UnityEngine.Random.Range(10, 20);
    }


    public int GetDifficulty_DontBoostTimesLeft()
    {
        if (currentDifficulty == Difficutly.BEGINNER)
            return UnityEngine.Random.Range(10, 21);
        else if (currentDifficulty == Difficutly.INTERMEDIATE)
            return UnityEngine.Random.Range(2, 5);
        else
            return UnityEngine.Random.Range(1, 3);
    }

    public float GetDifficulty_AttackDistance()
    {
        if (currentDifficulty == Difficutly.BEGINNER)
            return -10f;
        else if (currentDifficulty == Difficutly.INTERMEDIATE)
            return -4f;
        else
            return -2f;
    }

    /// <summary>
    /// Each call returns a fresh TimeHandler, so callers never share a timer. Its interval is only
    /// drawn when the caller runs SetUpTimes or SetTimeBetween.
    /// </summary>
    public TimeHandler GetDifficulty_TimeHandlerHuntMove()
    {
        if (currentDifficulty == Difficutly.BEGINNER)
            return new TimeHandler(0.4f, 0.8f);
        else if (currentDifficulty == Difficutly.INTERMEDIATE)
            return new TimeHandler(0.1f, 0.5f);
        else
            return new TimeHandler(0.1f, 0.3f);
    }


    /// <summary>
    /// These error bounds and the drift state are shared by every call on this controller. The
    /// bounds start at the INTERMEDIATE values and keep whatever was last set when the difficulty
    /// matches neither branch below.
    /// </summary>
    float minErrorSpeed = -1f;
    float maxErrorSpeed = 1f;

    float minErrorValue = -0.75f;
    float maxErrorValue = 0.75f;
    float errorSpeed = -100f;
    float lastError;
    /// <summary>
    /// Adds a wandering error to h and clamps the sum to [-1, 1], while RANKED gets h back
    /// unchanged. errorSpeed starts at -100, which means unset. Once the error passes a bound, a
    /// speed pointing back inside is drawn. Example for INTERMEDIATE: lastError 0.8 exceeds 0.75,
    /// so the speed is drawn from [-1, 0], and with h = 0.5 the sum is about 1.3, clamped to 1.
    /// </summary>
    public float GetDifficulty_RandomizeH(float h)
    {
        if (currentDifficulty == Difficutly.RANKED)
            return h;

        if (currentDifficulty == Difficutly.BEGINNER)
        {
            minErrorSpeed = -2f;
            maxErrorSpeed = 2f;

            minErrorValue = -2f;
            maxErrorValue = 2f;
        }
        else if (currentDifficulty == Difficutly.INTERMEDIATE)
        {
            minErrorSpeed = -1f;
            maxErrorSpeed = 1f;

            minErrorValue = -0.75f;
            maxErrorValue = 0.75f;
        }

        if (errorSpeed == -100f)
        {
            errorSpeed = UnityEngine.Random.Range(minErrorSpeed, maxErrorSpeed);
        }

        if (lastError > maxErrorValue)
        {
            errorSpeed = UnityEngine.Random.Range(minErrorSpeed, 0f);
        }
        else if (lastError < minErrorValue)
        {
            errorSpeed = UnityEngine.Random.Range(0f, maxErrorSpeed);
        }

        lastError += errorSpeed * Time.deltaTime;

        float errorValue = h + lastError;
        if (errorValue < -1f)
            errorValue = -1f;
        if (errorValue > 1f)
            errorValue = 1f;

        return errorValue;
    }


    /// <summary>
    /// BEGINNER returns -1 about one time in ten, when Range(0, 10) hits 0, and otherwise returns a
    /// short distance in [0.5, 2].
    /// </summary>
    public float GetDifficulty_AvoidEnemyRaycastDistance()
    {
        if (currentDifficulty == Difficutly.BEGINNER)
        {
            if (UnityEngine.Random.Range(0, 10) == 0)
                return -1f;
            else
                return UnityEngine.Random.Range(.5f, 2f);
        }

        else if (currentDifficulty == Difficutly.INTERMEDIATE)
            return 15f;
        else
            return 25f;
    }


    #endregion
    #region Other Functions
    public string ReturnDifficulty()
    {
        return currentDifficulty;
    }

    public string ReturnDifficultyUI()
    {
        return currentDifficultyUI;
    }

    public void SetDifficultyUI(string difficultyUI)
    {
        currentDifficultyUI = difficultyUI;
    }
    #endregion


    float minDistance = 30f;
    float maxDistance = 50f;
    int maxAI = 5;
    int minAI;


    /// <summary>
    /// One WaitForSeconds instance is reused by every wait instead of making a new one each loop.
    /// </summary>
    WaitForSeconds wait_1 = new WaitForSeconds(1f);
    IEnumerator RefreshAI()
    {
        yield return wait_1;
    }




    IEnumerator RefreshScores_AI()
    {
        while (true)
        {
            yield return wait_1;

            var items = aiEnemies_Manager.EnemiesAllReferences.Values.OrderByDescending(enemy => enemy.bodyPartsMovement.ReturnLength());
            float playerScore = playerAllReferences.bodyPartsMovement.ReturnLength();

            int i = 0;
            bool playerdAdded = false;
            foreach (AllReferencesManager entry in items)
            {

                // The player takes the first slot where their length is at least the enemy's, so
                // on a tie the player is listed above. Example: enemies of 500 and 300 with the
                // player at 400 give the rows 500, player 400, 300.
                if (playerScore >= entry.bodyPartsMovement.ReturnLength() && !playerdAdded)
                {
                    playerdAdded = true;
                    playersTexts[i].text = playerAllReferences.displayName + " [" + PrettyScore.BeautifyScore(playerScore) + "]";
                    i++;
                    // At most ten rows are written, so playersTexts needs at least ten entries.
                    if (i >= 10)
                        break;
                }

                playersTexts[i].text = entry.displayName + " [" + PrettyScore.BeautifyScore(entry.bodyPartsMovement.ReturnLength()) + "]";
                i++;
                if (i >= 10)
                    break;
            }
            //If he is the last player
            if (!playerdAdded && i < 10)
            {
                playersTexts[i].text = playerAllReferences.displayName + " [" + PrettyScore.BeautifyScore(playerScore) + "]";
                i++;
            }

            //Delete texts with no player
            for (int j = i; j < 10; j++)
            {
                playersTexts[j].text = string.Empty;
            }
        }
    }
}
