// Stand-in for iTween: each tween is a component on its target, advanced in Update; callbacks go by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutExpo }

	string kind, ease;
	Hashtable args;
	float delay, time, elapsed;
	object from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// An odd argument count silently drops the last item here, whereas iTween logs an error
		// and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "moveto"); }

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "moveby"); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scaleto"); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			End(tween);
	}

	static void End(iTween tween)
	{
		tween.enabled = false;
		Destroy(tween);
	}

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		// A new move or scale replaces the one of its kind already on the target.
		if (kind != "value")
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind)
					End(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.ease = args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo";
	}

	void Begin()
	{
		if (kind == "value")
		{
			from = args["from"];
			to = args["to"];
		}
		else if (kind == "scaleto")
		{
			from = transform.localScale;
			to = (Vector3)args["scale"];
		}
		else
		{
			Vector3 position = transform.position;
			from = position;
			if (args.Contains("position"))
				position = (Vector3)args["position"];
			// Only the "x" key is read here, so "y" and "z" arguments are ignored, unlike iTween,
			// which moves along each axis it is given.
			if (args.Contains("x"))
				position.x = Convert.ToSingle(args["x"]) + (kind == "moveby" ? position.x : 0f);
			to = position;
		}
		if (args.Contains("speed"))
			time = ((Vector3)to - (Vector3)from).magnitude / Convert.ToSingle(args["speed"]);
	}

	void Update()
	{
		if ((delay -= Time.deltaTime) > 0f)
			return;
		if (from == null)
			Begin();
		elapsed += Time.deltaTime;
		float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		object value = Lerp(from, to, Easing.Ease(ease, t));
		if (kind == "scaleto")
			transform.localScale = (Vector3)value;
		else if (kind != "value")
			transform.position = (Vector3)value;
		if (args.Contains("onupdate"))
			gameObject.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
		if (t < 1f)
			return;
		End(this);
		if (args.Contains("oncomplete"))
			(args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject).SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
	}

	static object Lerp(object a, object b, float e)
	{
		if (a is Color)
		{
			Color x = (Color)a, y = (Color)b;
			return new Color(x.r + (y.r - x.r) * e, x.g + (y.g - x.g) * e, x.b + (y.b - x.b) * e, x.a + (y.a - x.a) * e);
		}
		return (Vector3)a + ((Vector3)b - (Vector3)a) * e;
	}
}

// Ease curves by iTween's names (easeIn/easeOut/easeInOut + Quad or Expo, or linear); DOTween maps its eases onto them.
static class Easing
{
	internal static float Ease(string name, float t)
	{
		if (name.StartsWith("easeInOut"))
			return t < 0.5f ? In(name.Substring(9), 2f * t) / 2f : 1f - In(name.Substring(9), 2f - 2f * t) / 2f;
		if (name.StartsWith("easeOut"))
			return 1f - In(name.Substring(7), 1f - t);
		return name.StartsWith("easeIn") ? In(name.Substring(6), t) : t;
	}

	static float In(string family, float t)
	{
		if (family == "Quad")
			return t * t;
		// Any ease family other than Quad, such as Sine or Cubic, gets the Expo curve in this
		// stub, whereas iTween has a separate curve for each family.
		return t == 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
	}
}
