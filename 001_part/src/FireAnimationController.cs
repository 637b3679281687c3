/*
 * Plays a sprite-sheet flipbook on this renderer and blends its tint between two colors once
 * StartTime has passed. It can also loop part of the frames and send a message to another object
 * at EndTime.
 */
using UnityEngine;

public class FireAnimationController : MonoBehaviour {

	public float StartTime;
	public float EndTime;
	public bool isLastBang = true;

	public bool Loop = false;
	public int LoopStart = 4;
	public int LoopEnd = 27;
	public int LoopTime = 2;
	int LoopCount = 0;

	public int colCount = 8;
	public int rowCount = 4;
	public int totalCells = 32;
	public int fps = 15;
	Vector2 offset;
	int index = 0;

	public Color[] emitColor;
	public AnimationCurve ColorAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
	public AnimationCurve AlphaAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));

	float TotalTime, AnimTime, AnimVal;

	bool isStopped = false;
	public bool isOnce = true;

	public GameObject CallBackClass;
	public string MethodToInvoke;
	// Use this for initialization
	void Start () {
		SetSpriteAnimation();
		SetColorAnimation();
		LoopCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		TotalTime += Time.deltaTime;
		if (TotalTime > StartTime)
		{
			AnimTime += Time.deltaTime;
			// AnimVal is measured from the start of play, not from StartTime, and it drives the
			// color curves.
			AnimVal = Mathf.Clamp(TotalTime / EndTime, 0f, 1f);
			
			// if next object needed to create
			if (isLastBang && TotalTime >= EndTime && CallBackClass != null && MethodToInvoke != string.Empty)
			{
				CallBackClass.SendMessage(MethodToInvoke, SendMessageOptions.DontRequireReceiver);
			}
			// The frame index follows AnimTime, e.g. 0.5 s at 15 fps gives cell 7.
			index = (int)(AnimTime * fps);
			if (isOnce && index == totalCells -1){
				isStopped = true;
			}
			if (isStopped == false)
			{
				SetSpriteAnimation();
			}
			SetColorAnimation();
		}
		if (Loop == true)
		{
			// Rewinding AnimTime to LoopStart/fps restarts the frames at LoopStart; with the
			// defaults, cells 4 to 27 replay twice more.
			if (index >= LoopEnd && LoopCount < LoopTime)
			{
				AnimTime = (1.0f * LoopStart) / fps;
				LoopCount++;
			}
		}
	}

	void SetSpriteAnimation()
	{
		//スプライトアニメーション位置の算出
		Vector2 cellSize = new Vector2(1.0f / colCount, 1.0f / rowCount);
		int idxCol = index % colCount;
		int idxRow = index / colCount;
		// Rows count from the top of the texture: with 8 by 4 cells, index 10 is column 2, row 1,
		// at offset (0.25, 0.5).
		offset = new Vector2(idxCol * cellSize.x, 1.0f - cellSize.y - idxRow * cellSize.y);

		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", cellSize);
	}

	void SetColorAnimation()
	{
		// emitColor needs at least two entries; alpha runs from 0 to 1 along AlphaAnim.
		renderer.material.SetColor("_TintColor", new Vector4(
			Mathf.Lerp(emitColor[0].r, emitColor[1].r, ColorAnim.Evaluate(AnimVal)),
			Mathf.Lerp(emitColor[0].g, emitColor[1].g, ColorAnim.Evaluate(AnimVal)),
			Mathf.Lerp(emitColor[0].b, emitColor[1].b, ColorAnim.Evaluate(AnimVal)),
			Mathf.Lerp(0f, 1f, AlphaAnim.Evaluate(AnimVal))
		));
	}
}
