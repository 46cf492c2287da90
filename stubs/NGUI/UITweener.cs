// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale), written for this game's scripts.
using System.Collections.Generic;
using UnityEngine;

// Plays while enabled, over Time.deltaTime: waits delay, then runs its factor 0->1 (or back) in duration seconds.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDir = 1f;
	float mWaited;

	protected abstract void Sample(float f);

	void Sample() { Sample(animationCurve != null ? animationCurve.Evaluate(mFactor) : mFactor); }

	protected void Update()
	{
		// Uses the scaled Time.deltaTime, so tweens in this stub stand still while Time.timeScale
		// is 0, unlike NGUI's tweens, which ignore the time scale by default.
		float dt = Time.deltaTime;
		if (mWaited < delay) {
			mWaited += dt;
			return;
		}
		mFactor += mDir * (duration > 0f ? dt / duration : 1f);
		bool done = false;
		if (style == Style.Loop) {
			mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f || mFactor < 0f) {
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mDir = -mDir;
			}
		} else if (mFactor >= 1f || mFactor <= 0f) {
			mFactor = Mathf.Clamp01(mFactor);
			done = true;
		}
		Sample();
		if (done) {
			enabled = false;
			// This stub sets no UITweener.current while onFinished runs, unlike NGUI.
			EventDelegate.Execute(onFinished);
		}
	}

	public void PlayForward()
	{
		mDir = 1f;
		enabled = true;
	}

	// Back to the start of the current direction, showing that value, with the delay to wait again.
	public void ResetToBeginning()
	{
		mWaited = 0f;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample();
	}

	// Plays the other way from where it is.
	public void Toggle()
	{
		mDir = mFactor > 0f ? -mDir : 1f;
		enabled = true;
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) {
			w.alpha = from + (to - from) * f;
		}
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) {
			w.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localEulerAngles = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}
