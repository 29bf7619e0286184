// Stand-in for the engine's (Unity's) rendering side, which is not rebuilt: renderers with their
// enabled flag and OnBecameVisible/OnBecameInvisible, an orthographic camera, GUI labels and gizmo
// lines kept as data, and animation, animator and particle components that keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		internal bool visible;

		internal override bool IsEnabled { get { return enabled; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);
		}

		/// <summary>Sends OnBecameVisible/OnBecameInvisible as a renderer enters or leaves the main camera's box.</summary>
		internal static void UpdateVisibility()
		{
			Camera camera = main;
			if (camera == null)
			{
				return;
			}
			float halfHeight = camera.orthographicSize + 1;
			float halfWidth = camera.orthographicSize * Screen.width / Screen.height + 1;
			Vector3 c = camera.transform.position;
			foreach (GameObject go in Engine.SceneObjects())
			{
				// An object is first drawn once its scripts have started.
				if (go.components.Exists(b => b.live && !b.started && b is MonoBehaviour))
				{
					continue;
				}
				foreach (Renderer r in go.GetComponents<Renderer>())
				{
					Vector3 p = r.transform.position;
					bool visible = r.enabled && go.activeInHierarchy && Math.Abs(p.x - c.x) < halfWidth && Math.Abs(p.y - c.y) < halfHeight;
					if (visible != r.visible)
					{
						r.visible = visible;
						go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>The labels drawn this frame.</summary>
		public static readonly List<string> Labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Labels.Add(text);
		}
	}

	public static class Gizmos
	{
		/// <summary>The lines drawn by the last EngineHost.DrawGizmos, with their colours.</summary>
		public static readonly List<KeyValuePair<Color, Vector3[]>> Lines = new List<KeyValuePair<Color, Vector3[]>>();

		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Lines.Add(new KeyValuePair<Color, Vector3[]>(color, new[] { from, to }));
		}
	}

	public class Animation : Behaviour
	{
		public string clip = string.Empty;
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			isPlaying = true;
			return true;
		}

		public bool Play(string animation)
		{
			clip = animation;
			return Play();
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	/// <summary>Keeps the parameters the scripts set; no state machine runs.</summary>
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	/// <summary>Particles kept as data: playing fills the system up to maxParticles for duration seconds.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float size;
		}

		public int maxParticles = 10;
		public float duration = 1;
		public bool loop;
		public float time;
		Particle[] alive = new Particle[0];
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
			time = 0;
			alive = new Particle[maxParticles];
			for (int i = 0; i < alive.Length; i++)
			{
				alive[i] = new Particle { position = transform.position, size = 1 };
			}
		}

		public void Stop()
		{
			playing = false;
			alive = new Particle[0];
		}

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, alive.Length);
			Array.Copy(alive, particles, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			alive = new Particle[size];
			Array.Copy(particles, alive, size);
		}

		protected internal override void EngineUpdate(float deltaTime)
		{
			if (playing)
			{
				time += deltaTime;
				if (time >= duration && !loop)
				{
					Stop();
				}
			}
		}
	}
}
