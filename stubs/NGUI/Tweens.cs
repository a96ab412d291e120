// Stand-in for NGUI's motion components (SpringPosition, UITweener, TweenScale, TweenPosition): they move the transform over simulated time.
using UnityEngine;

/// <summary>Eases transform.localPosition to target, then disables itself.</summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 _position = transform.localPosition;
		_position += (target - _position) * (1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if((target - _position).sqrMagnitude < 0.01f)
		{
			_position = target;
			enabled = false;
		}
		transform.localPosition = _position;
	}
}

/// <summary>Plays once from 0 to 1 over duration while enabled, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float _factor;
	bool _forward = true;

	public float tweenFactor { get { return _factor; } }

	public void ResetToBeginning()
	{
		_factor = _forward ? 0f : 1f;
		Sample(_factor);
	}

	public void Play() { Play(true); }

	public void Play(bool forward)
	{
		_forward = forward;
		enabled = true;
	}

	void Update()
	{
		_factor += (_forward ? 1f : -1f) * Time.deltaTime / System.Math.Max(duration, 0.0001f);
		bool _done = _forward ? _factor >= 1f : _factor <= 0f;
		if(_done) _factor = _forward ? 1f : 0f;
		Sample(_factor);
		if(_done) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
