/*
 * Sways a row of parts side to side in a cosine wave for shop display. It restarts their particle
 * systems each time the object is enabled, so every Part needs a ParticleSystem.
 */
using UnityEngine;

public class ShopMovement : MonoBehaviour {

	[Header("Values")]
	public Transform[] Parts;
	[Range(0,5)]
	public float step; // RANGE from 0 to 5
	public bool stable;
	ParticleSystem[] Particles;

	bool isGlow = true;

	void Awake()
	{
		InitParticles();

		if (!stable)
			step = 4;
	}

	void OnEnable()
	{
		CheckParticles();
	}

	void Update()
	{
		Movement();
	}

	void InitParticles()
	{
		Particles = new ParticleSystem [Parts.Length];

		for (int j = Parts.Length, i = 0; i < j; i++)
		{
			Particles [i] = Parts [i].GetComponent<ParticleSystem> ();
		}
	}

	void CheckParticles()
	{
		if (!isGlow) return;

		for (int j = Particles.Length, i = 0; i < j; i++)
		{
			Particles [i].Play ();
		}
	}

	void Movement()
	{
		float amplitude = 1;
		float frequency = 4;

		float x = frequency * Time.time;
		if (stable) {
			x = 0;
		}

		for (int j = Parts.Length, i = 0; i < j; i++)
		{
			Vector3 temp = Parts [i].localPosition;
			// Each part lags the previous one by PI/step. With step 4, part 0 sits at x 1, part 2
			// at 0 and part 4 at -1. When stable is set, this curve stays frozen; otherwise step
			// is forced to 4.
			float newX = amplitude * Mathf.Cos (x - i * Mathf.PI / step);
			Parts [i].localPosition = new Vector3 (newX, temp.y, temp.z);
		}
	}
}
