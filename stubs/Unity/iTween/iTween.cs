// Stand-in for iTween: a tween is a component on the tweened object that sets the end value after
// delay + time of game time, then sends oncomplete (with oncompleteparams) to oncompletetarget or the
// tweened object; loops repeat; a tween that starts stops a running one of the same kind on the object;
// Stop cancels, Pause/Resume hold the clock.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// No easing is done: easetype is never read, and each tween jumps straight to its end value.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutQuart, easeInOutExpo, easeOutExpo, easeOutCirc, linear, spring, easeInBack, easeOutBack, easeInOutBack }

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Scale, Rotate, Fade, Shake }

	Kind kind;
	Vector3 from;
	Vector3 to;
	float alpha;
	float delay;
	float duration;
	float startedAt;
	float pausedFor;
	float pausedAt = -1;
	bool running;
	LoopType loop = LoopType.none;
	string oncomplete;
	object oncompleteparams;
	GameObject oncompletetarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.startedAt = Engine.Now;
		t.delay = Number(args, "delay", 0);
		t.duration = Number(args, "time", 1);
		if (args.ContainsKey("looptype")) t.loop = (LoopType)args["looptype"];
		t.oncomplete = args["oncomplete"] as string;
		t.oncompleteparams = args["oncompleteparams"];
		t.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
		return t;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static Vector3 Target(Hashtable args, string key, Vector3 current)
	{
		if (args.ContainsKey(key)) return (Vector3)args[key];
		return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Move, args);
		t.from = target.transform.position;
		t.to = Target(args, "position", t.from);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Scale, args);
		t.from = target.transform.localScale;
		t.to = Target(args, "scale", t.from);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Rotate, args);
		t.from = target.transform.eulerAngles;
		t.to = Target(args, "rotation", t.from);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Fade, args);
		t.alpha = Number(args, "alpha", 0);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	/// <summary>Meant to be called every frame: the alpha is set at once.</summary>
	public static void FadeUpdate(GameObject target, float alpha, float time)
	{
		SetAlpha(target, alpha);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, Kind.Shake, args);
		// Start and end are both the current position, so the object never shakes and only gets
		// that position set again at the end, where iTween jitters it.
		t.from = t.to = target.transform.position;
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween t in Tweens(target))
			if (t.pausedAt < 0) t.pausedAt = Engine.Now;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween t in Tweens(target))
			if (t.pausedAt >= 0)
			{
				t.pausedFor += Engine.Now - t.pausedAt;
				t.pausedAt = -1;
			}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in Tweens(target)) Destroy(t);
	}

	public static void Stop(GameObject target, string type)
	{
		// Only the bare kind name (move, scale, rotate, fade or shake) matches, in any case, so
		// moveto stops nothing, where iTween matches the start of its type and method name.
		foreach (iTween t in Tweens(target))
			if (string.Equals(t.kind.ToString(), type, StringComparison.OrdinalIgnoreCase)) Destroy(t);
	}

	static List<iTween> Tweens(GameObject target)
	{
		List<iTween> list = new List<iTween>();
		foreach (Component c in target.components)
			if (c is iTween t && !t.destroyPending) list.Add(t);
		return list;
	}

	static void SetAlpha(GameObject target, float alpha)
	{
		Material m = target.renderer.material;
		Color c = m.color;
		c.a = alpha;
		m.color = c;
	}

	void Update()
	{
		if (pausedAt >= 0 || destroyPending) return;
		if (!running && Engine.Now + 1e-4f >= startedAt + pausedFor + delay)
		{
			// As iTween does when a tween starts: a running tween of the same kind on the object gives way.
			running = true;
			foreach (iTween other in Tweens(gameObject))
				if (other != this && other.running && other.kind == kind) Destroy(other);
		}
		if (Engine.Now + 1e-4f < startedAt + pausedFor + delay + duration) return;
		switch (kind)
		{
			case Kind.Move: transform.position = to; break;
			case Kind.Scale: transform.localScale = to; break;
			// This sets only the stub Transform's eulerAngles field, so the rotation itself does
			// not change, where iTween turns the object.
			case Kind.Rotate: transform.eulerAngles = to; break;
			case Kind.Fade: SetAlpha(gameObject, alpha); break;
			case Kind.Shake: transform.position = to; break;
		}
		if (loop == LoopType.none) Destroy(this);
		else
		{
			startedAt = Engine.Now;
			pausedFor = 0;
			delay = 0;
			if (loop == LoopType.pingPong)
			{
				Vector3 swap = from;
				from = to;
				to = swap;
			}
		}
		if (!string.IsNullOrEmpty(oncomplete)) Engine.SendMessage(oncompletetarget, oncomplete, oncompleteparams);
	}
}
