// Stand-in for the LeanTween plug-in: tweens and delayed calls that run on the engine's frames in simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the ease names the game uses; the real enum has many more, and here none of them changes
/// the motion.
/// </summary>
public enum LeanTweenType {
	linear,
	easeOutSine,
	easeOutBack,
	easeInOutCirc,
	easeInSine,
	easeInBack
}

public class LTDescr {
	internal enum Kind { Delay, Scale, Move, Rotate, RotateLocal }

	public int id;
	internal Kind kind;
	internal GameObject target;
	internal Vector3 from;
	internal Vector3 to;
	internal Vector3[] path;
	internal double duration;
	internal double elapsed;
	internal float bornAt;
	internal bool started;
	internal bool paused;
	internal bool removed;
	internal Action onComplete;
	internal bool pingPong;
	internal int legs = 1;
	internal int legsDone;
	internal bool reversed;

	// Tweens stay linear: only where they end matters here.
	public LTDescr setEase(LeanTweenType easeType) {
		return this;
	}

	public LTDescr setOnComplete(Action onComplete) {
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setLoopPingPong() {
		return setLoopPingPong(0);
	}

	// n round trips (there and back), 0 = forever.
	public LTDescr setLoopPingPong(int loops) {
		pingPong = true;
		legs = loops * 2;
		return this;
	}

	// n legs in all, 0 = forever.
	public LTDescr setRepeat(int repeat) {
		legs = repeat;
		return this;
	}

	internal Vector3 Current() {
		Transform t = target.transform;
		switch (kind) {
			case Kind.Scale: return t.localScale;
			case Kind.Move: return t.position;
			case Kind.Rotate: return t.eulerAngles;
			default: return t.localEulerAngles;
		}
	}

	// Puts the value at fraction f of the current leg.
	internal void Apply(double f) {
		float p = (float)Math.Min(1.0, Math.Max(0.0, f));
		if (reversed) p = 1f - p;
		Vector3 v;
		if (path != null) {
			int segments = path.Length - 1;
			if (segments < 1) {
				v = path[0];
			} else {
				float s = p * segments;
				int i = Math.Min((int)s, segments - 1);
				v = Vector3.Lerp(path[i], path[i + 1], s - i);
			}
		} else {
			v = Vector3.Lerp(from, to, p);
		}
		Transform t = target.transform;
		switch (kind) {
			case Kind.Scale: t.localScale = v; break;
			case Kind.Move: t.position = v; break;
			case Kind.Rotate: t.eulerAngles = v; break;
			default: t.localEulerAngles = v; break;
		}
	}
}

public static class LeanTween {
	const double Tolerance = 1e-6;
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static int nextId = 1;

	static LeanTween() {
		Engine.Frame += OnFrame;
		Engine.Reset += () => tweens.Clear();
	}

	/// <summary>
	/// The count is ignored, where the real call sizes LeanTween's pool of tweens; the list here
	/// simply grows.
	/// </summary>
	public static void init(int maxSimultaneousTweens) {
	}

	public static LTDescr delayedCall(float delayTime, Action callback) {
		LTDescr d = Add(LTDescr.Kind.Delay, null, delayTime);
		d.onComplete = callback;
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.Scale, gameObject, to, time); }
	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.Move, gameObject, to, time); }
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.Rotate, gameObject, to, time); }
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Tween(LTDescr.Kind.RotateLocal, gameObject, to, time); }

	/// <summary>
	/// Moves in straight lines from point to point, each segment getting an equal share of the
	/// time; the real call reads the array as a Bézier path in groups of four points. With three
	/// points over 2 s, at 1.5 s the fraction is 0.75, s is 1.5, and the object is halfway between
	/// the second and third points.
	/// </summary>
	public static LTDescr move(GameObject gameObject, Vector3[] to, float time) {
		LTDescr d = Add(LTDescr.Kind.Move, gameObject, time);
		d.path = (Vector3[])to.Clone();
		return d;
	}

	static LTDescr Tween(LTDescr.Kind kind, GameObject gameObject, Vector3 to, float time) {
		LTDescr d = Add(kind, gameObject, time);
		d.to = to;
		return d;
	}

	// Cancels the tweens on the object; delayed calls are not tied to an object.
	public static void cancel(GameObject gameObject) {
		foreach (LTDescr d in tweens.ToArray()) {
			if (d.kind != LTDescr.Kind.Delay && ReferenceEquals(d.target, gameObject)) Remove(d);
		}
	}

	public static void cancel(int uniqueId) {
		LTDescr d = Find(uniqueId);
		if (d != null) Remove(d);
	}

	public static void pause(int uniqueId) {
		LTDescr d = Find(uniqueId);
		if (d != null) d.paused = true;
	}

	public static void resume(int uniqueId) {
		LTDescr d = Find(uniqueId);
		if (d != null) d.paused = false;
	}

	static LTDescr Add(LTDescr.Kind kind, GameObject target, float time) {
		LTDescr d = new LTDescr();
		d.id = nextId++;
		d.kind = kind;
		d.target = target;
		d.duration = time;
		d.bornAt = Time.time;
		tweens.Add(d);
		return d;
	}

	static LTDescr Find(int id) {
		foreach (LTDescr d in tweens) {
			if (d.id == id) return d;
		}
		return null;
	}

	static void Remove(LTDescr d) {
		d.removed = true;
		tweens.Remove(d);
	}

	static void Finish(LTDescr d) {
		Remove(d);
		if (d.onComplete == null) return;
		try {
			d.onComplete();
		} catch (Exception e) {
			UnityEngine.Debug.LogError(e.ToString());
		}
	}

	static void OnFrame() {
		float now = Time.time;
		foreach (LTDescr d in tweens.ToArray()) {
			// A tween counts time from the frame after the one it was made in.
			if (d.removed || d.paused || d.bornAt == now) continue;
			if (d.kind != LTDescr.Kind.Delay && d.target == null) {
				Remove(d);
				continue;
			}
			d.elapsed += Time.deltaTime;
			if (d.kind == LTDescr.Kind.Delay) {
				if (d.elapsed + Tolerance >= d.duration) Finish(d);
				continue;
			}
			if (!d.started) {
				d.started = true;
				d.from = d.Current();
			}
			if (d.elapsed + Tolerance < d.duration) {
				d.Apply(d.elapsed / d.duration);
				continue;
			}
			d.legsDone++;
			if (d.legs != 0 && d.legsDone >= d.legs) {
				d.Apply(1.0);
				Finish(d);
				continue;
			}
			d.elapsed = Math.Max(0.0, d.elapsed - d.duration);
			if (d.pingPong) d.reversed = !d.reversed;
			if (d.duration > 0) d.Apply(d.elapsed / d.duration);
		}
	}
}
