// Stand-in for the iTween plug-in: MoveTo and ScaleTo tweens over game time, as components on their target.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInOutCubic,
		easeOutCubic
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	bool scale;
	Hashtable args;
	float delay;
	float duration;
	float elapsed;
	bool running;
	bool forward = true;
	Vector3 from;
	Vector3 to;

	/// <summary>
	/// Real iTween logs an error and returns null for an odd number of arguments. This stub
	/// silently drops the last one.
	/// </summary>
	public static Hashtable Hash(params object[] pairs)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			table[pairs[i]] = pairs[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.args = args;
		tween.delay = Number(args, "delay", 0);
		tween.duration = Number(args, "time", 1);
		if (tween.delay <= 0)
			tween.Begin();
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	Vector3 Current
	{
		get { return scale ? transform.localScale : transform.position; }
		set
		{
			if (scale)
				transform.localScale = value;
			else
				transform.position = value;
		}
	}

	/// <summary>Starts from the values found now and replaces a running tween of the same kind on this object.</summary>
	void Begin()
	{
		foreach (iTween other in gameObject.components.OfType<iTween>().Where(t => t != this && t.running && t.scale == scale).ToList())
			Destroy(other);
		running = true;
		from = Current;
		to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (!running)
		{
			if (elapsed < delay)
				return;
			Begin();
			elapsed = delay;
		}
		float t = Math.Min(1f, (elapsed - delay) / duration);
		float e = Ease(t);
		Vector3 a = forward ? from : to, b = forward ? to : from, now = Current;
		Current = new Vector3(Axis("x", a.x, b.x, e, now.x), Axis("y", a.y, b.y, e, now.y), Axis("z", a.z, b.z, e, now.z));
		if (t < 1f)
			return;
		if (args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.pingPong)
		{
			forward = !forward;
			elapsed = delay;
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>An axis the tween names follows it; a missing one keeps its value.</summary>
	float Axis(string key, float a, float b, float e, float now)
	{
		return args.ContainsKey(key) ? a + (b - a) * e : now;
	}

	float Ease(float t)
	{
		// Real iTween's default ease is easeOutExpo. This stub falls back to easeInOutCubic when
		// no easetype is given, and throws if the easetype is a string rather than the enum.
		bool outOnly = args.ContainsKey("easetype") && (EaseType)args["easetype"] == EaseType.easeOutCubic;
		if (outOnly)
			return 1f - (float)Math.Pow(1f - t, 3);
		return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
	}
}
