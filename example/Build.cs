using System;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Small helpers the scene builders share, so each object is laid out in one line: plain
	/// objects, sprites, texts, buttons wired to their click method, and controller rows.
	/// </summary>
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = new Vector3(x, y, 0);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static tk2dSprite Sprite(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<tk2dSprite>();
		}

		public static tk2dTextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<MeshRenderer>();
			tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
			mesh.text = text;
			return mesh;
		}

		/// <summary>A tappable button: its click sends method to target with the item.</summary>
		public static tk2dUIItem Button(string name, Transform parent, GameObject target, string method, float x = 0, float y = 0)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<tk2dSlicedSprite>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
			go.AddComponent<tk2dButton>();
			tk2dUIItem item = go.AddComponent<tk2dUIItem>();
			item.sendMessageTarget = target;
			item.SendMessageOnClickMethodName = method;
			return item;
		}

		/// <summary>Controller navigation over one row of items, with an optional Back button.</summary>
		public static tvOSController Controller(GameObject go, tk2dUIItem back, params tk2dUIItem[] items)
		{
			bool active = go.activeSelf;
			go.SetActive(false);
			tvOSController controller = go.AddComponent<tvOSController>();
			controller.BackButton = back;
			Row row = new Row();
			row.Items.AddRange(items);
			controller.Layers.Add(row);
			go.SetActive(active);
			return controller;
		}

		/// <summary>The daily quests: three lines in a window with its close button, and the completed bar.</summary>
		public static DailyQuest DailyQuests(Transform parent)
		{
			DailyQuest quests = Add<DailyQuest>(Obj("DailyQuests", parent));
			Transform t = quests.transform;
			quests.window = Obj("DailyQuestsWindow", t, 0, 0, false);
			Transform w = quests.window.transform;
			quests.questTexts = new[] { Text("Quest1", w), Text("Quest2", w), Text("Quest3", w) };
			Button("CloseQuestsButton", w, quests.gameObject, "HideDailyQuestsWindow", 0, -3);
			quests.infoBar = Obj("QuestInfoBar", t, 0, 6, false);
			Text("QuestInfoText", quests.infoBar.transform);
			return quests;
		}

		/// <summary>An audio clip of a steady beat: a decaying low thump on every beat, quiet in between.</summary>
		public static AudioClip Beat(string name, float seconds, float bpm)
		{
			const int frequency = 44100;
			float[] data = new float[(int)(seconds * frequency)];
			int period = (int)(frequency * 60 / bpm);
			for (int i = 0; i < data.Length; i++)
			{
				float t = (i % period) / (float)frequency;
				data[i] = (float)(Math.Sin(2 * Math.PI * 60 * t) * Math.Exp(-t * 12) * 0.8 + Math.Sin(2 * Math.PI * 440 * i / frequency) * 0.05);
			}
			AudioClip clip = AudioClip.Create(name, data.Length, 1, frequency, false);
			clip.SetData(data, 0);
			return clip;
		}
	}
}
