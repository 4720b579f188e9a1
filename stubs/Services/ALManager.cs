// Stand-in for the leaderboard and sign-in service manager: one RANKED board that keeps the best score submitted.
using System;
using UnityEngine;

public class ALManager : MonoBehaviour
{
    int boardBest;

    public void ShowLeaderboards()
    {
        Console.Out.WriteLine("Leaderboard: RANKED best " + boardBest);
    }

    /// <summary>Submits the saved best RANKED score; the board keeps the highest it was given.</summary>
    public void Synchronize()
    {
        int best = PlayerPrefs_Saves.LoadBestScoreRANKED();
        boardBest = Math.Max(boardBest, best);
        Console.Out.WriteLine("Leaderboard: submitted " + best);
    }
}
