/*
 * Grows this object uniformly from zero to EndScale and blends its tint between two colors over
 * EndTime seconds after StartTime. It can then message another object when the growth completes.
 */
using UnityEngine;

public class FireScaleController : MonoBehaviour {

	public float StartTime;
	public float EndTime;
	public float EndScale;

	public Color[] emitColor;
	public AnimationCurve ColorAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
	public AnimationCurve AlphaAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
	public AnimationCurve ScaleAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));

	float TotalTime, AnimTime, AnimVal;

	bool isStopped = false;
	public bool isOnce = true;

	public bool isLastBang = true;
	public GameObject CallBackClass;
	public string MethodToInvoke;
	// Use this for initialization
	void Start () {
		// Both run once at start with AnimVal at 0, so with the default curve the object begins at
		// scale 0.
		SetScaleAnimation();
		SetColorAnimation();
	}
	
	// Update is called once per frame
	void Update () {
		TotalTime += Time.deltaTime;
		if (TotalTime > StartTime)
		{
			AnimTime += Time.deltaTime;
			// AnimVal counts from StartTime, e.g. StartTime 1, EndTime 2 and TotalTime 2 give 0.5.
			AnimVal = Mathf.Clamp((TotalTime-StartTime) / EndTime, 0f, 1f);
			// if next object needed to create
			if (isLastBang && !isStopped && TotalTime-StartTime >= EndTime && CallBackClass != null && MethodToInvoke != string.Empty)
			{
				// With isOnce it is sent once, and the animation stops at its end.
				CallBackClass.SendMessage(MethodToInvoke, SendMessageOptions.DontRequireReceiver);
				// Without isOnce, isStopped stays false, so the message is sent again on every
				// later frame and scaling keeps running.
				isStopped = isOnce;
			}
			if (isStopped == false)
			{
				SetScaleAnimation();
			}
			SetColorAnimation();
		}
	}

	void SetScaleAnimation()
	{
		transform.localScale = new Vector3(
			Mathf.Lerp(0, EndScale, ScaleAnim.Evaluate(AnimVal)),
			Mathf.Lerp(0, EndScale, ScaleAnim.Evaluate(AnimVal)),
			Mathf.Lerp(0, EndScale, ScaleAnim.Evaluate(AnimVal))
			);
	}

	void SetColorAnimation()
	{
		// emitColor needs at least two entries; alpha follows AlphaAnim from 0 to 1.
		renderer.material.SetColor("_TintColor", new Vector4(
			Mathf.Lerp(emitColor[0].r, emitColor[1].r, ColorAnim.Evaluate(AnimVal)),
			Mathf.Lerp(emitColor[0].g, emitColor[1].g, ColorAnim.Evaluate(AnimVal)),
			Mathf.Lerp(emitColor[0].b, emitColor[1].b, ColorAnim.Evaluate(AnimVal)),
			Mathf.Lerp(0f, 1f, AlphaAnim.Evaluate(AnimVal))
		));
	}
}
