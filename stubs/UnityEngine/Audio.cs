// Stand-in for Unity's audio API: AudioClip, AudioSource, AudioListener.GetSpectrumData, FFTWindow and
// UnityEngine.Audio's AudioMixer / AudioMixerGroup. Nothing is heard: sources keep a play position that
// advances with the frame time and the pitch, and the spectrum is computed from the clips' samples.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	/// <summary>
	/// Sample data of a sound: interleaved floats, samples (frames) per channel, frequency in Hz.
	/// </summary>
	public class AudioClip : Object
	{
		float[] data = new float[0];
		int sampleCount;
		int channelCount = 1;
		int sampleRate = 44100;

		AudioClip()
		{
		}

		/// <summary>
		/// Makes a silent clip of lengthSamples frames; fill it with SetData.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples < 0 || channels < 1 || frequency < 1)
			{
				throw new ArgumentException("AudioClip.Create: lengthSamples must be >= 0, channels and frequency > 0");
			}

			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = lengthSamples;
			clip.channelCount = channels;
			clip.sampleRate = frequency;
			clip.data = new float[lengthSamples * channels];
			return clip;
		}

		/// <summary>
		/// Copies interleaved samples into the clip from frame offsetSamples on; what does not fit is
		/// dropped.
		/// </summary>
		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null || offsetSamples < 0 || offsetSamples > sampleCount)
			{
				return false;
			}

			int start = offsetSamples * channelCount;
			int count = Math.Min(data.Length, this.data.Length - start);
			Array.Copy(data, 0, this.data, start, count);
			return true;
		}

		/// <summary>
		/// Length in frames (samples per channel).
		/// </summary>
		public int samples
		{
			get { return sampleCount; }
		}

		public int frequency
		{
			get { return sampleRate; }
		}

		/// <summary>
		/// One sample of a channel; a mono clip answers the same for every channel.
		/// </summary>
		internal float ReadSample(int frame, int channel)
		{
			if (frame < 0 || frame >= sampleCount)
			{
				return 0f;
			}

			if (channel >= channelCount)
			{
				channel = 0;
			}

			return data[frame * channelCount + channel];
		}
	}

	/// <summary>
	/// Plays a clip: the position advances each frame by deltaTime * pitch and stops (or wraps when
	/// looping) at the clip's end. PlayOneShot sounds play beside the clip until they end.
	/// </summary>
	public class AudioSource : Behaviour
	{
		/// <summary>
		/// A PlayOneShot sound in progress.
		/// </summary>
		internal class OneShot
		{
			public AudioClip clip;
			public double position;
		}

		AudioClip currentClip;
		double position;
		bool playing;
		bool paused;
		readonly List<OneShot> oneShots = new List<OneShot>();

		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public AudioMixerGroup outputAudioMixerGroup;

		/// <summary>
		/// Changing the clip stops the source and rewinds it.
		/// </summary>
		public AudioClip clip
		{
			get { return currentClip; }
			set
			{
				if (!ReferenceEquals(currentClip, value))
				{
					playing = false;
					paused = false;
					position = 0;
				}
				currentClip = value;
			}
		}

		/// <summary>
		/// True while the clip or a one-shot sound plays (false while paused).
		/// </summary>
		public bool isPlaying
		{
			get { return !paused && (playing || oneShots.Count > 0); }
		}

		/// <summary>
		/// Play position in seconds; setting it moves the position (clamped to the clip).
		/// </summary>
		public float time
		{
			get { return currentClip == null ? 0f : (float)(position / currentClip.frequency); }
			set
			{
				if (currentClip != null)
				{
					position = Math.Clamp((double)value * currentClip.frequency, 0, currentClip.samples);
				}
			}
		}

		/// <summary>
		/// Play position in frames.
		/// </summary>
		public int timeSamples
		{
			get { return (int)position; }
			set
			{
				if (currentClip != null)
				{
					position = Math.Clamp(value, 0, currentClip.samples);
				}
			}
		}

		/// <summary>
		/// Restarts a playing clip from the start, resumes a paused one, else starts from the current
		/// position.
		/// </summary>
		public void Play()
		{
			if (currentClip == null || currentClip.samples == 0)
			{
				return;
			}

			if (playing && !paused)
			{
				position = 0;
			}

			if (position >= currentClip.samples)
			{
				position = 0;
			}

			playing = true;
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void UnPause()
		{
			paused = false;
		}

		/// <summary>
		/// Stops the clip and every one-shot sound and rewinds.
		/// </summary>
		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0;
			oneShots.Clear();
		}

		/// <summary>
		/// Plays the clip once on this source without changing clip or time (after UnPause when
		/// paused).
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null || clip.samples == 0)
			{
				return;
			}

			oneShots.Add(new OneShot { clip = clip });
		}

		/// <summary>
		/// A disabled or deactivated source stops, as in the engine.
		/// </summary>
		void OnDisable()
		{
			Stop();
		}

		protected internal override void EngineUpdate(float deltaTime)
		{
			if (paused)
			{
				return;
			}

			if (playing && currentClip != null)
			{
				int length = currentClip.samples;
				position += (double)deltaTime * pitch * currentClip.frequency;

				if (position >= length || position < 0)
				{
					if (loop && length > 0)
					{
						position %= length;
						if (position < 0)
						{
							position += length;
						}
					}
					else
					{
						playing = false;
						position = 0;
					}
				}
			}

			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				OneShot shot = oneShots[i];
				shot.position += (double)deltaTime * pitch * shot.clip.frequency;
				if (shot.position >= shot.clip.samples || shot.position < 0)
				{
					oneShots.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Adds the last buffer.Length frames before the current position of everything this source
		/// plays (channel `channel`) into buffer.
		/// </summary>
		internal void MixRecent(double[] buffer, int channel)
		{
			if (mute || paused || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}

			if (playing && currentClip != null)
			{
				AddRecent(buffer, currentClip, position, loop, channel);
			}

			foreach (OneShot shot in oneShots)
			{
				AddRecent(buffer, shot.clip, shot.position, false, channel);
			}
		}

		static void AddRecent(double[] buffer, AudioClip clip, double position, bool wrap, int channel)
		{
			int length = clip.samples;
			int end = (int)position;
			for (int i = 0; i < buffer.Length; i++)
			{
				int frame = end - buffer.Length + i;
				if (frame < 0 && wrap && length > 0)
				{
					frame = ((frame % length) + length) % length;
				}
				buffer[i] += clip.ReadSample(frame, channel);
			}
		}
	}

	/// <summary>
	/// Window applied to the samples before the spectrum is taken.
	/// </summary>
	public enum FFTWindow
	{
		Rectangular,
		Triangle
	}

	/// <summary>
	/// The ears of the scene: GetSpectrumData reads what every playing source sounds now.
	/// </summary>
	public class AudioListener : Behaviour
	{
		/// <summary>
		/// Fills samples (a power of 2, 64..8192) with the magnitude spectrum of the last
		/// 2 * samples.Length frames of every playing, unmuted source. A full-scale sine on a bin
		/// gives about 0.5 in that bin, whatever the window; silence gives zeros.
		/// </summary>
		public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length * 2;
			double[] re = new double[n];
			double[] im = new double[n];

			foreach (Object found in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				AudioSource source = found as AudioSource;
				if (source != null)
				{
					source.MixRecent(re, channel);
				}
			}

			double windowSum = 0;
			for (int i = 0; i < n; i++)
			{
				double w = WindowValue(window, i, n);
				re[i] *= w;
				windowSum += w;
			}

			Fft(re, im);

			for (int k = 0; k < samples.Length; k++)
			{
				samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / windowSum);
			}
		}

		static double WindowValue(FFTWindow window, int i, int n)
		{
			switch (window)
			{
				case FFTWindow.Triangle:
					return 1.0 - Math.Abs(2.0 * i / (n - 1) - 1.0);
				default:
					return 1.0;
			}
		}

		/// <summary>
		/// In-place iterative radix-2 FFT; the length must be a power of 2.
		/// </summary>
		static void Fft(double[] re, double[] im)
		{
			int n = re.Length;

			// Bit-reversal permutation.
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1)
				{
					j ^= bit;
				}
				j |= bit;

				if (i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}

			for (int size = 2; size <= n; size <<= 1)
			{
				double angle = -2.0 * Math.PI / size;
				double stepRe = Math.Cos(angle);
				double stepIm = Math.Sin(angle);
				int half = size >> 1;

				for (int start = 0; start < n; start += size)
				{
					double wRe = 1.0;
					double wIm = 0.0;
					for (int k = 0; k < half; k++)
					{
						int a = start + k;
						int b = a + half;
						double tRe = re[b] * wRe - im[b] * wIm;
						double tIm = re[b] * wIm + im[b] * wRe;
						re[b] = re[a] - tRe;
						im[b] = im[a] - tIm;
						re[a] += tRe;
						im[a] += tIm;

						double nextRe = wRe * stepRe - wIm * stepIm;
						wIm = wRe * stepIm + wIm * stepRe;
						wRe = nextRe;
					}
				}
			}
		}
	}
}

namespace UnityEngine.Audio
{
	/// <summary>
	/// A mixer asset: keeps the values its exposed parameters are set to.
	/// </summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public AudioMixer()
		{
		}

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		/// <summary>
		/// False when the parameter was never set.
		/// </summary>
		public bool GetFloat(string name, out float value)
		{
			return parameters.TryGetValue(name, out value);
		}
	}

	/// <summary>
	/// A group of a mixer that sources route their output to.
	/// </summary>
	public class AudioMixerGroup : Object
	{
		readonly AudioMixer mixer;

		public AudioMixerGroup(AudioMixer mixer)
		{
			this.mixer = mixer;
		}

		public AudioMixer audioMixer
		{
			get { return mixer; }
		}
	}
}
