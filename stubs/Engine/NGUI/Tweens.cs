// Stand-in for NGUI: UITweener plays once from its start to its end over `duration` seconds of game time while
// enabled, then disables itself; TweenAlpha drives the alpha of the UIRect on its object, TweenPosition the local position.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;

	/// <summary>Back to the start: samples the start value now; plays again while enabled.</summary>
	public void ResetToBeginning()
	{
		factor = 0f;
		OnUpdate(0f);
	}

	protected void Update()
	{
		factor = duration > 0f ? Math.Min(1f, factor + Time.deltaTime / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f) enabled = false;
	}

	protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from + (to - from) * f;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from + (to - from) * f;
	}
}
