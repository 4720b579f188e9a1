/*
 * Tracks the target's x and z after each frame's movement while keeping its own starting height.
 * breakParent detaches it first so a parent's motion cannot add to it.
 */
using UnityEngine;

public class TargetFollow : MonoBehaviour {

	Transform thisTransform;
	Vector3 StartPosition;

	public Transform target;
	public bool breakParent;

	void Awake()
	{
		if (breakParent) {
			transform.SetParent (null);
		}

		thisTransform = transform;
		StartPosition = thisTransform.position;
	}

	void LateUpdate()
	{
		thisTransform.position = new Vector3 (target.position.x, StartPosition.y, target.position.z);
	}
}
