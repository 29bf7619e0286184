using System;
using UnityEngine;

/// <summary>
/// Listens to the music and tells the beat effects how strong the beat is, every frame while the
/// music plays. The strength is the bass energy now divided by its running average: about 0 to 0.3
/// between beats, 1 or more on a strong beat.
/// </summary>
public class BeatDetector : MonoBehaviour
{
	/// <summary>
	/// Static, so subscribers must remove their handlers themselves when they go away.
	/// </summary>
	public static event Action<float> OnBeat;

	// 1024 bins of about 21.5 Hz each at 44100 Hz; the first 8 hold the bass, up to about 170 Hz.
	const int SampleCount = 1024;
	const int BassBins = 8;
	// Seconds the running average looks back over.
	const float AverageTime = 1f;

	float[] samples = new float[SampleCount];
	float average;

	void Update()
	{
		if (!MusicManager.isActive || !MusicManager.GetMusicAudioSource().isPlaying)
		{
			return;
		}

		AudioListener.GetSpectrumData(samples, 0, FFTWindow.Triangle);

		float energy = 0;
		for (int i = 0; i < BassBins; i++)
		{
			energy += samples[i] * samples[i];
		}

		// The first sound seeds the average, so the first beat is not measured against silence.
		average = average > 0 ? Mathf.Lerp(average, energy, Time.deltaTime / AverageTime) : energy;

		if (OnBeat != null)
		{
			OnBeat(average > 0 ? energy / average : 0);
		}
	}
}
