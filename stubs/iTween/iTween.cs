// Stand-in for iTween: tweens started by static calls (MoveTo, ScaleTo, ColorTo, ValueTo, ...)
// with a Hashtable of named arguments. Each tween is an iTween component added to its target that
// advances every frame and, when done, sends "oncomplete" and removes itself. Argument names are
// case-insensitive; numbers may be int, float or double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// The curves the game names, and iTween's default easeOutExpo.
	public enum EaseType
	{
		easeInCubic,
		easeOutExpo,
		easeOutBounce
	}

	/// What the tween changes: "move", "scale", "color", "value" or "shake".
	public string type;

	/// "to" or "from" ("rotation" for a shake).
	private string method;

	private Dictionary<string, object> args;
	private float time;
	private float delayLeft;
	private float runTime;
	private EaseType easeType;
	private bool isRunning;
	private bool isDone;

	// Start and end of a move, scale, vector value or shake (end holds the shake amount).
	private Vector3 vectorStart;
	private Vector3 vectorEnd;
	private bool isLocal;

	// Start and end of a number or colour value.
	private float floatStart;
	private float floatEnd;
	private Color colorStart;
	private Color colorEnd;
	private Type valueKind;
	private object valueNow;

	// Colour tweens: every sprite and text mesh faded, with its own start and end colours.
	private List<Component> colorTargets;
	private List<Color> colorStarts;
	private List<Color> colorEnds;

	#region Static calls

	/// The argument table: each name followed by its value.
	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
		{
			table[pairs[i]] = pairs[i + 1];
		}
		return table;
	}

	/// Moves to "position" or "x"/"y"/"z" (world space unless "islocal").
	public static void MoveTo(GameObject target, Hashtable args)
	{
		AddTween(target, args, "move", "to");
	}

	/// Jumps to the given position and moves back to the current one.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		AddTween(target, args, "move", "from");
	}

	/// Scales (local scale) to "scale" or "x"/"y"/"z".
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		AddTween(target, args, "scale", "to");
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	/// Fades the tk2d sprite and text colours to "color" or "r"/"g"/"b"/"a", children included
	/// unless "includechildren" is false.
	public static void ColorTo(GameObject target, Hashtable args)
	{
		AddTween(target, args, "color", "to");
	}

	/// Jumps to the given colours and fades back to the current ones.
	public static void ColorFrom(GameObject target, Hashtable args)
	{
		AddTween(target, args, "color", "from");
	}

	/// Tweens a number, vector or colour from "from" to "to", sending it to "onupdate" each step.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		AddTween(target, args, "value", "to");
	}

	/// Shakes the local rotation by up to amount degrees, fading out over time.
	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		AddTween(target, Hash("amount", amount, "time", time), "shake", "rotation");
	}

	/// Adds the tween to the target; a missing or destroyed target is logged and nothing animates.
	private static void AddTween(GameObject target, Hashtable args, string type, string method)
	{
		if (target == null)
		{
			Debug.LogError("iTween", "nothing to " + type + ": the object is missing");
			return;
		}
		Dictionary<string, object> table = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (args != null)
		{
			foreach (DictionaryEntry entry in args)
			{
				table[entry.Key.ToString()] = entry.Value;
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = table;
		tween.time = tween.GetFloat("time", 1f);
		tween.delayLeft = tween.GetFloat("delay", 0f);
		tween.easeType = tween.GetEaseType();
	}

	#endregion

	#region Frame update

	/// Waits out the delay, then advances the tween; on the last step it completes.
	protected internal override void EngineUpdate(float deltaTime)
	{
		if (isDone || args == null)
		{
			return;
		}
		if (!isRunning)
		{
			delayLeft -= deltaTime;
			if (delayLeft > 0)
			{
				return;
			}
			Begin();
			// The part of the frame after the delay counts.
			deltaTime = -delayLeft;
		}
		runTime += deltaTime;
		float percentage = time > 0 ? Math.Min(runTime / time, 1f) : 1f;
		if (percentage >= 1f)
		{
			Complete();
			return;
		}
		Apply(percentage);
		SendUpdate();
	}

	/// Stops older tweens it replaces and reads the start values.
	private void Begin()
	{
		StopOlderOfSameType();
		isRunning = true;
		switch (type)
		{
			case "move":
				BeginMove();
				break;
			case "scale":
				BeginScale();
				break;
			case "color":
				BeginColor();
				break;
			case "value":
				BeginValue();
				break;
			case "shake":
				vectorStart = transform.localEulerAngles;
				vectorEnd = GetVector("amount", Vector3.zero);
				break;
		}
	}

	/// <summary>
	/// The newest tween of a kind wins: windows slid in and out, or buttons scaled up and down,
	/// before the last tween ended must not be pulled back or completed by it. Tweens still in
	/// their delay are left alone, so a delayed tween queued behind a running one waits its turn
	/// (this one is not running yet either).
	/// </summary>
	private void StopOlderOfSameType()
	{
		foreach (iTween other in gameObject.GetComponents<iTween>())
		{
			if (other.isRunning && other.type == type)
			{
				other.Stop();
			}
		}
	}

	private void BeginMove()
	{
		isLocal = GetBool("islocal", false);
		Vector3 current = isLocal ? transform.localPosition : transform.position;
		Vector3 given = current;
		object position;
		if (args.TryGetValue("position", out position))
		{
			if (position is Transform)
			{
				given = isLocal ? ((Transform)position).localPosition : ((Transform)position).position;
			}
			else
			{
				given = (Vector3)position;
			}
		}
		given = OverrideXYZ(given);
		SetStartEnd(current, given);
		SetPosition(vectorStart);
	}

	private void BeginScale()
	{
		Vector3 current = transform.localScale;
		Vector3 given = current;
		object scale;
		if (args.TryGetValue("scale", out scale))
		{
			given = scale is Transform ? ((Transform)scale).localScale : (Vector3)scale;
		}
		given = OverrideXYZ(given);
		SetStartEnd(current, given);
		transform.localScale = vectorStart;
	}

	private void BeginColor()
	{
		colorTargets = new List<Component>();
		colorStarts = new List<Color>();
		colorEnds = new List<Color>();
		bool children = GetBool("includechildren", true);
		List<Component> found = new List<Component>();
		if (children)
		{
			found.AddRange(gameObject.GetComponentsInChildren<tk2dBaseSprite>());
			found.AddRange(gameObject.GetComponentsInChildren<tk2dTextMesh>());
		}
		else
		{
			found.AddRange(gameObject.GetComponents<tk2dBaseSprite>());
			found.AddRange(gameObject.GetComponents<tk2dTextMesh>());
		}
		foreach (Component target in found)
		{
			Color current = GetColor(target);
			Color given = current;
			object color;
			if (args.TryGetValue("color", out color))
			{
				given = (Color)color;
			}
			given.r = GetFloat("r", given.r);
			given.g = GetFloat("g", given.g);
			given.b = GetFloat("b", given.b);
			given.a = GetFloat("a", given.a);
			colorTargets.Add(target);
			if (method == "from")
			{
				colorStarts.Add(given);
				colorEnds.Add(current);
				SetColor(target, given);
			}
			else
			{
				colorStarts.Add(current);
				colorEnds.Add(given);
			}
		}
	}

	private void BeginValue()
	{
		object from;
		object to;
		args.TryGetValue("from", out from);
		args.TryGetValue("to", out to);
		if (from is Vector3 || from is Vector2)
		{
			valueKind = typeof(Vector3);
			vectorStart = from is Vector2 ? (Vector3)(Vector2)from : (Vector3)from;
			vectorEnd = to is Vector2 ? (Vector3)(Vector2)to : (Vector3)to;
			if (from is Vector2)
			{
				valueKind = typeof(Vector2);
			}
		}
		else if (from is Color)
		{
			valueKind = typeof(Color);
			colorStart = (Color)from;
			colorEnd = (Color)to;
		}
		else
		{
			valueKind = typeof(float);
			floatStart = ToFloat(from, 0f);
			floatEnd = ToFloat(to, 0f);
		}
	}

	/// Sets every changed value at that point (0..1 of the time) of the eased tween.
	private void Apply(float percentage)
	{
		float eased = Ease(easeType, percentage);
		switch (type)
		{
			case "move":
				SetPosition(vectorStart + (vectorEnd - vectorStart) * eased);
				break;
			case "scale":
				transform.localScale = vectorStart + (vectorEnd - vectorStart) * eased;
				break;
			case "color":
				for (int i = 0; i < colorTargets.Count; i++)
				{
					SetColor(colorTargets[i], colorStarts[i] + (colorEnds[i] - colorStarts[i]) * eased);
				}
				break;
			case "shake":
				// The shake fades out linearly and ends at the starting rotation.
				float strength = 1f - percentage;
				Vector3 offset = new Vector3(
					UnityEngine.Random.Range(-vectorEnd.x, vectorEnd.x) * strength,
					UnityEngine.Random.Range(-vectorEnd.y, vectorEnd.y) * strength,
					UnityEngine.Random.Range(-vectorEnd.z, vectorEnd.z) * strength);
				transform.localEulerAngles = percentage >= 1f ? vectorStart : vectorStart + offset;
				break;
			case "value":
				valueNow = CurrentValue(eased);
				break;
		}
	}

	private object CurrentValue(float eased)
	{
		if (valueKind == typeof(Vector3))
		{
			return vectorStart + (vectorEnd - vectorStart) * eased;
		}
		if (valueKind == typeof(Vector2))
		{
			return (Vector2)(vectorStart + (vectorEnd - vectorStart) * eased);
		}
		if (valueKind == typeof(Color))
		{
			return colorStart + (colorEnd - colorStart) * eased;
		}
		return floatStart + (floatEnd - floatStart) * eased;
	}

	/// Sends "onupdate" (value tweens: the value; others: "onupdateparams").
	private void SendUpdate()
	{
		object onUpdate;
		if (!args.TryGetValue("onupdate", out onUpdate) || onUpdate == null)
		{
			return;
		}
		object value = type == "value" ? valueNow : GetArg("onupdateparams");
		SendCallback(onUpdate.ToString(), GetArg("onupdatetarget"), value);
	}

	/// Sets the end values, sends the last update and "oncomplete", then removes the tween.
	private void Complete()
	{
		Apply(1f);
		switch (type)
		{
			case "move":
				SetPosition(vectorEnd);
				break;
			case "scale":
				transform.localScale = vectorEnd;
				break;
			case "color":
				for (int i = 0; i < colorTargets.Count; i++)
				{
					SetColor(colorTargets[i], colorEnds[i]);
				}
				break;
			case "value":
				valueNow = CurrentValue(1f);
				break;
		}
		SendUpdate();
		Stop();
		object onComplete;
		if (args.TryGetValue("oncomplete", out onComplete) && onComplete != null)
		{
			SendCallback(onComplete.ToString(), GetArg("oncompletetarget"), GetArg("oncompleteparams"));
		}
	}

	/// Takes the tween off its object; it changes nothing more and sends nothing more.
	private void Stop()
	{
		isRunning = false;
		isDone = true;
		Destroy(this);
	}

	/// Sends the message to the target object (a GameObject or a component's object), else to this
	/// tween's object; a missing receiver is not an error.
	private void SendCallback(string methodName, object target, object value)
	{
		GameObject receiver = target as GameObject;
		if (receiver == null && target is Component && (Component)target != null)
		{
			receiver = ((Component)target).gameObject;
		}
		if (receiver == null)
		{
			receiver = gameObject;
		}
		if (receiver == null)
		{
			return;
		}
		receiver.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}

	#endregion

	#region Helpers

	private void SetStartEnd(Vector3 current, Vector3 given)
	{
		if (method == "from")
		{
			vectorStart = given;
			vectorEnd = current;
		}
		else
		{
			vectorStart = current;
			vectorEnd = given;
		}
	}

	private void SetPosition(Vector3 position)
	{
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	private Vector3 OverrideXYZ(Vector3 value)
	{
		value.x = GetFloat("x", value.x);
		value.y = GetFloat("y", value.y);
		value.z = GetFloat("z", value.z);
		return value;
	}

	private static Color GetColor(Component target)
	{
		if (target is tk2dBaseSprite)
		{
			return ((tk2dBaseSprite)target).color;
		}
		return ((tk2dTextMesh)target).color;
	}

	private static void SetColor(Component target, Color color)
	{
		if (target == null)
		{
			return;
		}
		if (target is tk2dBaseSprite)
		{
			((tk2dBaseSprite)target).color = color;
		}
		else
		{
			((tk2dTextMesh)target).color = color;
		}
	}

	private object GetArg(string key)
	{
		object value;
		args.TryGetValue(key, out value);
		return value;
	}

	private float GetFloat(string key, float fallback)
	{
		object value;
		if (!args.TryGetValue(key, out value))
		{
			return fallback;
		}
		return ToFloat(value, fallback);
	}

	private static float ToFloat(object value, float fallback)
	{
		if (value is IConvertible && !(value is string))
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}
		float parsed;
		if (value is string && float.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
		{
			return parsed;
		}
		return fallback;
	}

	private bool GetBool(string key, bool fallback)
	{
		object value;
		if (!args.TryGetValue(key, out value) || value == null)
		{
			return fallback;
		}
		if (value is bool)
		{
			return (bool)value;
		}
		bool parsed;
		return bool.TryParse(value.ToString(), out parsed) ? parsed : fallback;
	}

	private Vector3 GetVector(string key, Vector3 fallback)
	{
		object value;
		if (!args.TryGetValue(key, out value))
		{
			return fallback;
		}
		return value is Vector2 ? (Vector3)(Vector2)value : (Vector3)value;
	}

	/// The "easetype" argument (an EaseType or its name); iTween's default is easeOutExpo.
	private EaseType GetEaseType()
	{
		object value;
		if (!args.TryGetValue("easetype", out value) || value == null)
		{
			return EaseType.easeOutExpo;
		}
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		EaseType parsed;
		return Enum.TryParse(value.ToString(), true, out parsed) ? parsed : EaseType.easeOutExpo;
	}

	/// <summary>
	/// The easing curve: progress at t (0..1), from 0 to 1.
	/// </summary>
	private static float Ease(EaseType ease, float t)
	{
		double x = t;
		switch (ease)
		{
			case EaseType.easeInCubic: return (float)(x * x * x);
			case EaseType.easeOutBounce: return (float)BounceOut(x);
			default: return (float)(x >= 1 ? 1 : 1 - Math.Pow(2, -10 * x));
		}
	}

	private static double BounceOut(double x)
	{
		if (x < 1 / 2.75)
		{
			return 7.5625 * x * x;
		}
		if (x < 2 / 2.75)
		{
			x -= 1.5 / 2.75;
			return 7.5625 * x * x + 0.75;
		}
		if (x < 2.5 / 2.75)
		{
			x -= 2.25 / 2.75;
			return 7.5625 * x * x + 0.9375;
		}
		x -= 2.625 / 2.75;
		return 7.5625 * x * x + 0.984375;
	}

	#endregion
}
