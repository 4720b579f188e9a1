using System;
using UnityEngine;

/// <summary>
/// Each stage covers lengths in [minLength, maxLength), so a length equal to maxLength belongs to
/// the next stage. PercentLerp gives 0 at minLength and 1 at maxLength and is not clamped. For
/// example, min 10, max 25 and length 16 give 0.4.
/// </summary>
[Serializable]
public class Stage {

	// The MIN length the player should have, in order to be in this stage
	[HideInInspector]
	public float minLength;
	// The MAX length the player should have, in order to be in this stage
	public float maxLength;

	// The MIN bodyParts the player should have, in order to be in this stage
	[HideInInspector]
	public int miniBodyParts;
	// The MAX bodyParts the player should have, in order to be in this stage
	public int maxBodyParts;

	// The MIN scale the player should have, in order to be in this stage
	[HideInInspector]
	public Vector3 minScale;
	// The MAX scale the player should have, in order to be in this stage
	public Vector3 maxScale;

	// This is in percentage to the MAX
	public float PercentLerp(float length)
	{
		// To Lerp between min and max
		return (length - minLength) / (maxLength - minLength);
	}

	// If length is between the specific stage, then this player can do the magic
	public bool AcceptsLength(float length)
	{
		// If the length is between to stages, so he can go for the magic he wants
		bool CanBeHere = false;

		// If the min length is smaller or equal to the player length
		// AND
		// If max length is bigger than player length
		if(length >= minLength && length < maxLength)
		{
			// Great
			CanBeHere = true;
		}

		// Return the result
		return CanBeHere;
	}
}
