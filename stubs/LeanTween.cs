// Small working replacement of the LeanTween tweening library: moveY and value tweens with easing.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInCirc
}

/// <summary>One running tween: from/to over time seconds, eased, applied each frame.</summary>
public class LTDescr
{
	internal GameObject target;
	internal float from, to, time, passed;
	internal Action<float> apply;
	internal LeanTweenType ease = LeanTweenType.linear;

	public LTDescr setEase(LeanTweenType type)
	{
		ease = type;
		return this;
	}

	/// <summary>Advances by dt; applies the value; true when finished.</summary>
	internal bool Step(float dt)
	{
		passed += dt;
		float t = time > 0f ? Math.Min(1f, passed / time) : 1f;
		float e = ease == LeanTweenType.easeInCirc ? 1f - (float)Math.Sqrt(1f - t * t) : t;
		apply(from + (to - from) * e);
		return t >= 1f;
	}
}

/// <summary>
/// Tweens advance in LeanTween.Update(), which registers itself in UnityEngine.Engine.Tickers (run
/// once per frame) when a tween is created. When Engine.Clear() has emptied the tickers, the old
/// tweens are dropped at the next creation.
/// </summary>
public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static readonly Action tick = Update;

	public static LTDescr moveY(GameObject go, float y, float time)
	{
		LTDescr d = new LTDescr { target = go, from = go.transform.position.y, to = y, time = time };
		d.apply = v => { Vector3 p = go.transform.position; p.y = v; go.transform.position = p; };
		return Add(d);
	}

	public static LTDescr value(GameObject go, Action<float> callback, float from, float to, float time)
	{
		LTDescr d = new LTDescr { target = go, from = from, to = to, time = time, apply = callback };
		return Add(d);
	}

	/// <summary>Advances every tween by Time.deltaTime; drops finished ones and those whose object is destroyed.</summary>
	public static void Update()
	{
		float dt = Time.deltaTime;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.target == null || d.Step(dt))
				tweens.Remove(d);
		}
	}

	static LTDescr Add(LTDescr d)
	{
		if (!Engine.Tickers.Contains(tick))
		{
			tweens.Clear();
			Engine.Tickers.Add(tick);
		}
		tweens.Add(d);
		return d;
	}
}
