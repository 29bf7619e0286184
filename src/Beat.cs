/*
 * Resizes the live particles of the attached particle system on each beat. The beat value is
 * mapped from min..max onto min2..max2, clamped to minClamp..maxClamp, and multiplied by a random
 * factor picked once per particle slot. max rises to the largest beat value seen below 0.7.
 */
using UnityEngine;

public class Beat : MonoBehaviour
{
	private ParticleSystem particle;
	private ParticleSystem.Particle[] particles;
	private float[] customSize;

	public float min;
	public float max = 0.5f;

	public float min2 = 0.1f;
	public float max2 = 0.25f;

	public float minClamp = 0.1f;
	public float maxClamp = 0.45f;

	void Start ()
	{
		particle = GetComponent<ParticleSystem>();
		particle.time = 10;
		particles = new ParticleSystem.Particle[particle.maxParticles];
		// One factor from 0.1 to 1 per slot keeps each slot's relative size steady across beats.
		customSize = new float[particles.Length];
		for(int i = 0; i < customSize.Length; i++)
		{
			customSize[i] =	Random.Range(0.1f, 1f);
		}
		BeatDetector.OnBeat += BeatMusic;
	}

	void OnDestroy()
	{
		BeatDetector.OnBeat -= BeatMusic;
	}

	float ConvertRange (float current, float min, float max, float min2, float max2) 
	{
		float range = max - min;
		// Maps current from min..max onto min2..max2; with min 0, max 0.5, current 0.25
		// and the defaults this gives 0.175. If max equals min the division is by zero.
		float convertedPosition = Mathf.Abs((current - min) / range * 100.0f);

		range = max2 - min2;
		convertedPosition = range * convertedPosition / 100.0f + min2;

		return convertedPosition;
	}

	void BeatMusic (float value)
	{
		if (max < value && value < 0.7f)
		{
			max = value;
		}
		if (particle == null)
		{
			return;
		}
		int count = particle.GetParticles(particles);
		for (int i = 0; i < count; i++) 
		{
			// Example with defaults and max raised to 0.6: value 0.6 maps to 0.25, inside the
			// clamp, so a slot with factor 0.5 gets size 0.125.
			particles[i].size = Mathf.Clamp(ConvertRange(value, min, max, min2, max2), minClamp, maxClamp) * customSize[i];
		}
		particle.SetParticles(particles, count);
	}
}
