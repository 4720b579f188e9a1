/*
 * Logs when this object's renderer becomes visible or invisible to any camera.
 */
using UnityEngine;

public class VisibilityManager : MonoBehaviour
{
    private void OnBecameVisible()
    {
        print("I AM VISIBLE! ");
    }

    private void OnBecameInvisible()
    {
        print("I AM INVISIBLE! ");
    }
}
