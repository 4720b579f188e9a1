/*
 * Every frame turns this object toward the MainCamera-tagged object, with world down as the up
 * hint.
 */
using UnityEngine;

public class LookCamera : MonoBehaviour
{
    Transform thisTransform;
    Transform target;

    void Awake()
    {
        thisTransform = transform;

        target = GameObject.FindWithTag("MainCamera").transform;
    }

    void Update()
    {
        thisTransform.LookAt(target, -Vector3.up);
    }
}
