/*
 * A random-interval timer: SetUpTimes starts it and draws an interval in [min, max], and
 * TimeExceeds reports when that much time has passed.
 */
using DG.Tweening;
using UnityEngine;

public class TimeHandler {
    float minTimeBetween;
    /// <summary>
    /// float.MaxValue keeps TimeExceeds false until SetLastTime runs.
    /// </summary>
    public float lastTime = float.MaxValue;
    float timeBetween = 1f;
    float maxTimeBetween = 1f;

    public TimeHandler(float minTimeBetween, float maxTimeBetween)
    {
        this.minTimeBetween = minTimeBetween;
        this.maxTimeBetween = maxTimeBetween;
        lastTime = float.MaxValue;
    }


    public void SetUpTimes()
    {
        SetLastTime();
        SetTimeBetween();
    }

    public void SetLastTime()
    {
        lastTime = Time.time;
    }

    public void SetTimeBetween()
    {
        timeBetween = Random.Range(minTimeBetween, maxTimeBetween);
    }

    public bool TimeExceeds()
    {
        return Time.time - lastTime >= timeBetween;
    }
}
