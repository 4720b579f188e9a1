/*
 * Turns a UI element about Z each time it is enabled, using the target's angle plus 90 degrees,
 * and resets its rotation on disable. Example: a target straight to the right gives 90 degrees.
 */
using UnityEngine;

public class LookAtTargetUi : MonoBehaviour
{
    RectTransform thisRect;

    [Header("Values")]
    public RectTransform target;

    void Awake()
    {
        thisRect = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        LookAtTarget();
    }

    void OnDisable()
    {
        thisRect.rotation = Quaternion.identity;
    }

    public void LookAtTarget()
    {
        Vector3 targetVector = target.position - thisRect.position;

        float angle = Mathf.Atan2(targetVector.y, targetVector.x);

        thisRect.rotation = Quaternion.Euler(0f, 0f, angle * Mathf.Rad2Deg) * Quaternion.Euler(0f, 0f, 90f);
    }
}
