// Stand-in for the LeanTween plug-in: tweens that the engine stand-in steps each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
	internal float time, delay, passed;
	internal Action<float> step;
	internal Action<Color> update;
	internal Action complete;

	/// <summary>
	/// Returns the tween unchanged; in LeanTween it sets the tween's loop type to once.
	/// </summary>
	public LTDescr setLoopOnce ()
	{
		return this;
	}

	public LTDescr setDelay (float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnUpdate (Action<Color> update)
	{
		this.update = update;
		return this;
	}

	public LTDescr setOnComplete (Action complete)
	{
		this.complete = complete;
		return this;
	}
}

public static class LeanTween
{
	internal static readonly List<LTDescr> tweens = new List<LTDescr> ();

	public static LTDescr move (GameObject o, Vector3 to, float time)
	{
		Vector3 from = o.transform.position;
		return Add (time, t => o.transform.position = Lerp (from, to, t));
	}

	public static LTDescr scale (GameObject o, Vector3 to, float time)
	{
		Vector3 from = o.transform.localScale;
		return Add (time, t => o.transform.localScale = Lerp (from, to, t));
	}

	public static LTDescr value (GameObject o, Color from, Color to, float time)
	{
		LTDescr d = null;
		return d = Add (time, t => d.update?.Invoke (new Color (L (from.r, to.r, t), L (from.g, to.g, t), L (from.b, to.b, t), L (from.a, to.a, t))));
	}

	internal static void Tick (float dt)
	{
		foreach (LTDescr d in tweens.ToList ()) {
			if (d.delay > 0) {
				d.delay -= dt;
				continue;
			}
			d.passed += dt;
			d.step (Math.Min (1, d.passed / d.time));
			if (d.passed >= d.time) {
				tweens.Remove (d);
				d.complete?.Invoke ();
			}
		}
	}

	static LTDescr Add (float time, Action<float> step)
	{
		LTDescr d = new LTDescr { time = time, step = step };
		tweens.Add (d);
		return d;
	}

	static Vector3 Lerp (Vector3 a, Vector3 b, float t)
	{
		return new Vector3 (L (a.x, b.x, t), L (a.y, b.y, t), L (a.z, b.z, t));
	}

	static float L (float a, float b, float t)
	{
		return a + (b - a) * t;
	}
}
