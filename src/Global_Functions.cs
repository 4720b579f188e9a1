/*
 * Static helpers that time code with one shared Stopwatch and wipe all PlayerPrefs.
 * EndExecutionTime needs an earlier StartExecutionTime call, and 2500 ms prints as 2.5 s.
 */
using System.Diagnostics;
using UnityEngine;

public class Global_Functions : MonoBehaviour
{
    static Stopwatch watch;

    public static void ClearLog()
    {
    }

    public static void StartExecutionTime()
    {
        watch = Stopwatch.StartNew();
    }

    public static void EndExecutionTime()
    {
        watch.Stop();

        double delta = watch.ElapsedMilliseconds;

        print("Execution Time " + (delta / 1000.0) + " s");
    }

    public static void DeletePlayerPrefs()
    {
        Global_Functions.ClearLog();
        PlayerPrefs.DeleteAll();
        print("Playerprefs Deleted");
    }
}
