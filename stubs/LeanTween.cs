// Stand-in for the LeanTween tweening package: a tween really moves, scales or turns its object
// frame by frame (scaled time unless told to ignore it), then calls its completion handler.
// A plain replacement written for this project from the calls the scripts make.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutCubic }

public class LTDescr
{
	internal GameObject target;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	internal Vector3 from, to, mask;
	internal float time, delay, elapsed;
	internal bool ignoreTimeScale, begun, pingPong;
	internal Action onComplete;
	internal LeanTweenType ease;

	public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
	public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setDelay(float d) { delay = d; return this; }
	/// <summary>Goes back and forth for ever; the count is not read.</summary>
	public LTDescr setLoopPingPong(int loops) { pingPong = true; return this; }
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject target, Func<Vector3> get, Action<Vector3> set, Vector3 to, Vector3 mask, float time)
	{
		LTDescr d = new LTDescr { target = target, get = get, set = set, to = to, mask = mask, time = time };
		tweens.Add(d);
		return d;
	}

	static LTDescr Position(GameObject g, Vector3 to, Vector3 mask, float time)
	{
		return Add(g, () => g.transform.position, v => g.transform.position = v, to, mask, time);
	}

	public static LTDescr move(GameObject g, Vector3 to, float time) { return Position(g, to, Vector3.one, time); }
	public static LTDescr moveX(GameObject g, float x, float time) { return Position(g, new Vector3(x, 0, 0), Vector3.right, time); }
	public static LTDescr moveY(GameObject g, float y, float time) { return Position(g, new Vector3(0, y, 0), Vector3.up, time); }

	public static LTDescr move(RectTransform rt, Vector2 to, float time)
	{
		return Add(rt.gameObject, () => rt.anchoredPosition, v => rt.anchoredPosition = v, to, Vector3.one, time);
	}

	public static LTDescr moveLocalX(GameObject g, float x, float time)
	{
		return Add(g, () => g.transform.localPosition, v => g.transform.localPosition = v, new Vector3(x, 0, 0), Vector3.right, time);
	}

	public static LTDescr scale(GameObject g, Vector3 to, float time)
	{
		return Add(g, () => g.transform.localScale, v => g.transform.localScale = v, to, Vector3.one, time);
	}

	public static LTDescr rotate(GameObject g, Vector3 to, float time)
	{
		return Add(g, () => g.transform.eulerAngles, v => g.transform.eulerAngles = v, to, Vector3.one, time);
	}

	public static LTDescr delayedCall(float time, Action callback)
	{
		return Add(null, () => Vector3.zero, v => { }, Vector3.zero, Vector3.zero, time).setOnComplete(callback);
	}

	public static bool isTweening(GameObject g) { return tweens.Exists(t => t.target == (object)g); }

	static float Ease(LTDescr d, float p) { return d.ease == LeanTweenType.easeOutCubic ? 1 - (1 - p) * (1 - p) * (1 - p) : p; }

	/// <summary>Advances every tween by one frame; the engine's frame loop calls it.</summary>
	internal static void Tick()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!ReferenceEquals(d.target, null) && !d.target) { tweens.Remove(d); continue; }
			float dt = d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			if (d.delay > 0) { d.delay -= dt; continue; }
			if (!d.begun)
			{
				d.begun = true;
				d.from = d.get();
			}
			d.elapsed += dt;
			float p = d.time <= 0 ? 1 : Math.Min(1, d.elapsed / d.time), e = Ease(d, p);
			Vector3 now = d.get();
			float[] from = { d.from.x, d.from.y, d.from.z }, to = { d.to.x, d.to.y, d.to.z }, mask = { d.mask.x, d.mask.y, d.mask.z }, cur = { now.x, now.y, now.z };
			for (int i = 0; i < 3; i++) if (mask[i] != 0) cur[i] = from[i] + (to[i] - from[i]) * e;
			d.set(new Vector3(cur[0], cur[1], cur[2]));
			if (p < 1) continue;
			if (d.pingPong)
			{
				Vector3 back = d.from;
				d.from = d.to;
				d.to = back;
				d.elapsed = 0;
				continue;
			}
			tweens.Remove(d);
			d.onComplete?.Invoke();
		}
	}
}
