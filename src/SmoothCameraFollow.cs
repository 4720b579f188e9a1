/*
 * Once SetPlayer is called, keeps the camera at its own height and 20 units behind the player on
 * z, easing toward that spot each LateUpdate.
 */
using UnityEngine;

public class SmoothCameraFollow : MonoBehaviour {

	Transform playerTr;
	Transform thisTransform;
	Vector3 StartDistance;
	Vector3 StartPos;

	[Header("Values")]
	public float offset;
	public float smoothLerp;

	void Awake()
	{
		thisTransform = GetComponent<Transform> ();
		StartPos = thisTransform.position;

		ResetPosition ();
	}

	void LateUpdate()
	{
		if (playerTr == null) return;

		Vector3 newPos = playerTr.position + StartDistance;

		float distance = Vector3.Distance (newPos, thisTransform.position);
		// Within offset of the target spot the camera holds still, giving a dead zone. Beyond it,
		// the camera closes a smoothLerp * deltaTime share of the gap each frame.
		if (distance > offset) {
			thisTransform.position = Vector3.Lerp (thisTransform.position, newPos, smoothLerp * Time.deltaTime);
		}
	}

	public void SetPlayer(Transform player)
	{
		playerTr = player;
		StartDistance = new Vector3 (playerTr.position.x, thisTransform.position.y, playerTr.position.z - 20f) - playerTr.position;
	}

	void ResetPosition()
	{
		thisTransform.position = StartPos;
	}
}
