/*
 * Each frame moves this object around target's position about the world Y axis, at speed degrees
 * per second.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    Transform thisTransform;

    [Header("Values")]
    public Transform target;
    public float speed;

    void Awake()
    {
        thisTransform = transform;
    }

    void Update()
    {
        thisTransform.RotateAround(target.position, Vector3.up, speed * Time.deltaTime);
    }
}
