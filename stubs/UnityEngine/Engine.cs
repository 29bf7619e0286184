// Stand-in for the engine's (Unity's) player loop: lifecycle messages, Invoke, coroutines,
// SendMessage lookup, Instantiate, Destroy, scenes and Resources. Hosts (the example and the tests)
// drive it through EngineHost; nothing in src/ calls EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Finds and calls the game's messages by name through reflection, private ones included.</summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> cache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		static List<MethodInfo> Find(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						List<MethodInfo> list;
						if (!byName.TryGetValue(m.Name, out list))
						{
							byName[m.Name] = list = new List<MethodInfo>();
						}
						list.Add(m);
					}
				}
				cache[type] = byName;
			}
			List<MethodInfo> found;
			return byName.TryGetValue(name, out found) ? found : null;
		}

		/// <summary>Calls the overload whose one parameter fits value, else the parameterless one.</summary>
		public static bool Send(Component c, string name, object value)
		{
			List<MethodInfo> methods = Find(c.GetType(), name);
			if (methods == null)
			{
				return false;
			}
			MethodInfo chosen = null;
			object[] args = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && Fits(ps[0].ParameterType, value))
				{
					chosen = m;
					args = new object[] { Convert(ps[0].ParameterType, value) };
					break;
				}
			}
			if (chosen == null)
			{
				foreach (MethodInfo m in methods)
				{
					if (m.GetParameters().Length == 0 && (value == null || methods.Count == 1))
					{
						chosen = m;
						args = new object[0];
						break;
					}
				}
			}
			if (chosen == null)
			{
				return false;
			}
			object result = Call(c, chosen, args);
			if (result is IEnumerator && c is MonoBehaviour)
			{
				((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			return true;
		}

		static bool Fits(Type parameter, object value)
		{
			if (value == null)
			{
				return !parameter.IsValueType;
			}
			if (parameter.IsInstanceOfType(value))
			{
				return true;
			}
			return (parameter == typeof(float) || parameter == typeof(int) || parameter == typeof(double)) && value is IConvertible && !(value is string);
		}

		static object Convert(Type parameter, object value)
		{
			if (value == null || parameter.IsInstanceOfType(value))
			{
				return value;
			}
			return System.Convert.ChangeType(value, parameter);
		}

		public static object Call(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				EngineHost.ReportException(e.InnerException ?? e, c, m.Name);
				return null;
			}
		}
	}

	internal static class Engine
	{
		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waiting;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static List<AsyncOperation> pendingRequests = new List<AsyncOperation>();
		internal static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int assetDepth;
		internal static int loadingDepth;
		internal static string activeScene = string.Empty;

		public static bool BuildingAsset { get { return assetDepth > 0; } }

		public static void Register(GameObject go)
		{
			objects.Add(go);
		}

		public static List<GameObject> SceneObjects()
		{
			objects.RemoveAll(o => o.destroyed);
			return new List<GameObject>(objects);
		}

		/// <summary>
		/// Brings the lifecycle of go's hierarchy up to date: Awake once when first active, OnEnable
		/// and OnDisable on every change of active-and-enabled.
		/// </summary>
		public static void Refresh(GameObject go)
		{
			if (go.isAsset || loadingDepth > 0 || go.destroyed)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed)
				{
					continue;
				}
				if (active && !c.awoken)
				{
					c.awoken = true;
					Message(c, "Awake");
				}
				bool live = active && c.IsEnabled && go.activeInHierarchy && !c.destroyed;
				if (live && !c.live)
				{
					c.live = true;
					Message(c, "OnEnable");
				}
				else if (!live && c.live)
				{
					c.live = false;
					Message(c, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		public static void Message(Component c, string name)
		{
			if (c is MonoBehaviour)
			{
				Messages.Send(c, name, null);
			}
		}

		public static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			invocations.Add(new Invocation { target = target, method = method, time = Time.time + delay });
		}

		public static void CancelInvokes(MonoBehaviour target)
		{
			invocations.RemoveAll(i => i.target == target);
		}

		public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		public static void StopCoroutines(MonoBehaviour owner)
		{
			routines.RemoveAll(r => r.owner == owner);
		}

		/// <summary>Runs the routine up to its next wait; false once it has ended.</summary>
		static bool Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.ReportException(e, r.owner, "coroutine");
					routines.Remove(r);
					return false;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator && !(current is CustomYieldInstruction))
				{
					r.stack.Push((IEnumerator)current);
					continue;
				}
				r.waiting = current;
				return true;
			}
			routines.Remove(r);
			return false;
		}

		static bool Ready(object waiting, bool endOfFrame)
		{
			if (waiting is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (waiting is AsyncOperation)
			{
				return ((AsyncOperation)waiting).isDone;
			}
			if (waiting is CustomYieldInstruction)
			{
				return !((CustomYieldInstruction)waiting).keepWaiting;
			}
			return true;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
					continue;
				}
				if (Ready(r.waiting, endOfFrame))
				{
					r.waiting = null;
					Advance(r);
				}
			}
		}

		public static void ScheduleRequest(AsyncOperation request)
		{
			pendingRequests.Add(request);
		}

		public static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		public static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// OnDisable runs on the whole hierarchy while it still stands, then the objects go.
				Disable(go);
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					DestroyComponent(c);
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.live && !c.destroyed)
				{
					c.live = false;
					Message(c, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Disable(child.gameObject);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
			{
				return;
			}
			if (c.live)
			{
				c.live = false;
				Message(c, "OnDisable");
			}
			if (c.awoken)
			{
				Message(c, "OnDestroy");
			}
			c.destroyed = true;
			if (c is MonoBehaviour)
			{
				CancelInvokes((MonoBehaviour)c);
				StopCoroutines((MonoBehaviour)c);
			}
		}

		public static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, operation));
			return operation;
		}

		/// <summary>Destroys what is not kept, then builds the scene from its registered builder.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!sceneBuilders.TryGetValue(name, out builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parent == null && !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			invocations.RemoveAll(i => !i.target);
			activeScene = name;
			int first = objects.Count;
			loadingDepth++;
			try
			{
				builder();
			}
			finally
			{
				loadingDepth--;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				if (go.transform.parent == null)
				{
					Refresh(go);
				}
			}
		}

		public static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(path, out prefab))
			{
				Func<GameObject> builder;
				if (!prefabBuilders.TryGetValue(path, out builder))
				{
					return null;
				}
				assetDepth++;
				try
				{
					prefab = builder();
				}
				finally
				{
					assetDepth--;
				}
				prefabs[path] = prefab;
			}
			return prefab;
		}

		/// <summary>
		/// Clones the whole hierarchy with its components' fields; references that point inside the
		/// cloned hierarchy (in arrays, lists and serializable classes too) point at the clones.
		/// </summary>
		public static Object Instantiate(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				// Anything that is neither a GameObject nor a Component comes back as the very
				// same object here. Unity's Instantiate returns a new copy of it, as it does for a
				// ScriptableObject.
				return original;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			loadingDepth++;
			GameObject clone;
			try
			{
				clone = CloneObjects(source, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
					}
				}
			}
			finally
			{
				loadingDepth--;
			}
			clone.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				clone.transform.position = position.Value;
			}
			Refresh(clone);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isStatic = source.isStatic;
			copy.SetActive(source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.rotation = source.transform.rotation;
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(cc);
					map[c] = cc;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CloneObjects(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static readonly HashSet<string> engineFields = new HashSet<string> { "owner", "awoken", "live", "started", "destroyed" };

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				// Every instance field is copied here, private and non-serialized ones included,
				// except those skipped below. Unity's Instantiate copies only serialized fields
				// and leaves the others as a newly created component has them.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engineFields.Contains(f.Name) && (t == typeof(Component) || t == typeof(Object)))
					{
						continue;
					}
					if (f.IsInitOnly && t.Namespace == "UnityEngine")
					{
						continue;
					}
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array && ((Array)value).Rank > 1)
			{
				return ((Array)value).Clone();
			}
			if (value is Array)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (type.IsValueType || type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace == null)
			{
				object copy = type.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Input.BeginFrame();
			foreach (Component c in LiveBehaviours())
			{
				if (!c.started && c.live)
				{
					c.started = true;
					Message(c, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, followed by a single physics step of
			// fixedDeltaTime. Unity runs it once for each whole fixed step that fits in the
			// elapsed time, which can be zero or several times a frame.
			foreach (Component c in LiveBehaviours())
			{
				if (c.live)
				{
					Message(c, "FixedUpdate");
				}
			}
			Physics2D.Step(Time.fixedDeltaTime);
			foreach (Component c in LiveBehaviours())
			{
				if (c.live && c.started)
				{
					Message(c, "Update");
				}
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c.IsEnabled && !c.destroyed)
						{
							c.EngineUpdate(Time.deltaTime);
						}
					}
				}
			}
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.time <= Time.time + 1e-4f && invocations.Remove(i) && i.target)
				{
					Messages.Send(i.target, i.method, null);
				}
			}
			RunRoutines(false);
			Camera.UpdateVisibility();
			GUI.Labels.Clear();
			// OnGUI is sent once per frame here. Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			foreach (Component c in LiveBehaviours())
			{
				if (c.live)
				{
					Message(c, "OnGUI");
				}
			}
			RunRoutines(true);
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
			{
				if (d.Value <= Time.time + 1e-4f)
				{
					pendingDestroy.Remove(d);
					DestroyNow(d.Key);
				}
			}
			foreach (AsyncOperation request in pendingRequests)
			{
				request.isDone = true;
			}
			pendingRequests.Clear();
			foreach (KeyValuePair<string, AsyncOperation> load in pendingLoads.ToArray())
			{
				pendingLoads.Remove(load);
				LoadScene(load.Key);
				load.Value.isDone = true;
			}
			Time.time += Time.deltaTime;
		}

		static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

		static int Order(Component c)
		{
			int order;
			if (!executionOrder.TryGetValue(c.GetType(), out order))
			{
				object[] attributes = c.GetType().GetCustomAttributes(typeof(DefaultExecutionOrder), true);
				executionOrder[c.GetType()] = order = attributes.Length > 0 ? ((DefaultExecutionOrder)attributes[0]).order : 0;
			}
			return order;
		}

		/// <summary>The enabled behaviours of active objects, in execution order, then scene order.</summary>
		static List<Component> LiveBehaviours()
		{
			List<Component> live = new List<Component>();
			foreach (GameObject go in SceneObjects())
			{
				foreach (Component c in go.components)
				{
					if (c.live && c is MonoBehaviour)
					{
						live.Add(c);
					}
				}
			}
			List<Component> ordered = new List<Component>(live);
			ordered.Sort((a, b) => Order(a) != Order(b) ? Order(a).CompareTo(Order(b)) : live.IndexOf(a).CompareTo(live.IndexOf(b)));
			return ordered;
		}

		public static void SendToAll(string message, object value)
		{
			foreach (Component c in LiveBehaviours())
			{
				if (c.live)
				{
					Messages.Send(c, message, value);
				}
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			invocations.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			pendingRequests.Clear();
			sceneBuilders.Clear();
			prefabBuilders.Clear();
			prefabs.Clear();
			activeScene = string.Empty;
			Time.time = 0;
			Random.generator = new System.Random(1);
			Physics2D.Reset();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A wait that a coroutine yields; it resumes once keepWaiting turns false.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone is kept here. Unity's AsyncOperation also has progress, priority,
		/// allowSceneActivation and a completed event.
		/// </summary>
		public bool isDone { get; internal set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A prefab the host registered under path, or a TextAsset from the output folder's Resources/.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Text assets are read straight from files in a Resources folder beside the program,
			// and only with the .xml or .txt extension. Unity also accepts other text extensions
			// such as .json, .csv and .bytes.
			if (systemTypeInstance == typeof(TextAsset))
			{
				foreach (string extension in new[] { ".xml", ".txt" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
					if (File.Exists(file))
					{
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
					}
				}
				return null;
			}
			// Every type other than TextAsset gets the prefab registered under path, so the type
			// argument is ignored here. Unity returns null when the asset at path is not of the
			// requested type.
			return Engine.LoadPrefab(path);
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		/// <summary>Completes on the next frame.</summary>
		public static ResourceRequest LoadAsync(string path)
		{
			ResourceRequest request = new ResourceRequest();
			// The asset is loaded at once here, and only isDone waits for the end of the next
			// Frame. Unity loads the asset in the background over later frames.
			request.asset = Load(path);
			Engine.ScheduleRequest(request);
			return request;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded here, and the operation is already finished when returned. Unity
			// releases unreferenced assets and completes the operation later.
			return new AsyncOperation { isDone = true };
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.LoadSceneAsync(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
