// Small working replacement for iTween, the tweening library (no registry serves it): each tween
// is a component on the object it moves, run over game time with its ease, delay and loop, and
// calls its "onupdate" and "oncomplete" methods on that object by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutSine, easeInOutSine, easeOutBack, easeInBack, easeOutBounce }

	public enum LoopType { none, loop, pingPong }

	private string _kind;
	private Hashtable _args;
	private Vector3 _from, _to;
	private float _elapsed;
	private bool _launched, _reverse, _paused;

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	/// <summary>
	/// Sets the scale given at once and grows back to the current one.
	/// </summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Hashtable copy = new Hashtable(args);
		copy["scale"] = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Launch(target, "scale", copy);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void PunchPosition(GameObject target, Hashtable args)
	{
		Launch(target, "punchposition", args);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, "punchscale", args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in Tweens(target))
			Destroy(tween);
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in Tweens(target))
			tween._paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in Tweens(target))
			tween._paused = false;
	}

	private static iTween[] Tweens(GameObject target)
	{
		return target.GetComponents<iTween>();
	}

	/// <summary>
	/// A new tween replaces a running one of the same kind on the object.
	/// </summary>
	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween other in Tweens(target))
		{
			if (other._kind == kind)
				Destroy(other);
		}
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = new Hashtable(args);
	}

	private float Float(string key, float defaultValue)
	{
		return _args.ContainsKey(key) ? Convert.ToSingle(_args[key]) : defaultValue;
	}

	void Update()
	{
		if (_paused)
			return;
		_elapsed += Time.deltaTime;
		float delay = Float("delay", 0);
		if (_elapsed < delay)
			return;
		if (!_launched)
		{
			_launched = true;
			_from = _kind == "move" || _kind == "punchposition" ? transform.localPosition : transform.localScale;
			// Only x is read for a move, and y and z stay where they are. iTween also takes y, z
			// and position.
			_to = _kind == "scale" ? (Vector3)_args["scale"] : _kind == "move" ? new Vector3(Float("x", _from.x), _from.y, _from.z) : _from;
		}

		float time = Float("time", 1);
		float progress = time > 0 ? Math.Min((_elapsed - delay) / time, 1) : 1;
		Apply(_reverse ? 1 - progress : progress);
		if (progress < 1)
			return;

		LoopType loop = _args.ContainsKey("looptype") ? (LoopType)_args["looptype"] : LoopType.none;
		if (loop == LoopType.none)
		{
			Destroy(this);
			if (_args.ContainsKey("oncomplete"))
				gameObject.SendMessage((string)_args["oncomplete"], null);
			return;
		}
		_elapsed = delay;
		_reverse = loop == LoopType.pingPong && !_reverse;
	}

	private void Apply(float progress)
	{
		// Without an easetype, the ease here is linear. iTween defaults to easeOutExpo, which this
		// stub has no case for.
		EaseType easeType = _args.ContainsKey("easetype") ? (EaseType)_args["easetype"] : EaseType.linear;
		float eased = Ease(easeType, progress);
		float punch = (float)(Math.Sin(progress * Math.PI * 6) * (1 - progress));
		switch (_kind)
		{
			case "scale":
				transform.localScale = _from + (_to - _from) * eased;
				break;
			case "move":
				transform.localPosition = _from + (_to - _from) * eased;
				break;
			case "punchposition":
				transform.localPosition = _from + new Vector3(Float("x", 0), 0, 0) * punch;
				break;
			case "punchscale":
				transform.localScale = _from + (Vector3)_args["amount"] * punch;
				break;
			case "value":
				float from = Float("from", 0);
				gameObject.SendMessage((string)_args["onupdate"], from + (Float("to", 0) - from) * eased);
				break;
		}
	}

	private static float Ease(EaseType easeType, float t)
	{
		const float s = 1.70158F;
		switch (easeType)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case EaseType.easeInOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
			case EaseType.easeOutBack: return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75F) return 7.5625F * t * t;
				if (t < 2 / 2.75F) return 7.5625F * (t -= 1.5F / 2.75F) * t + 0.75F;
				if (t < 2.5 / 2.75F) return 7.5625F * (t -= 2.25F / 2.75F) * t + 0.9375F;
				return 7.5625F * (t -= 2.625F / 2.75F) * t + 0.984375F;
			default: return t;
		}
	}
}
