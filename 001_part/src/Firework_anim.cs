/*
 * Plays a sprite-sheet flipbook on this object's material, optionally blending its tint between
 * two colors along curves, until ColorAnimLength frames at fps have passed, then deactivates
 * itself and each object in DisObj. Update derives the cell index from elapsed time, and
 * SetSpriteAnimation turns it into a texture offset.
 */
using UnityEngine;

public class Firework_anim : MonoBehaviour {
	public int colCount = 8;
	public int rowCount = 4;
	public int totalCells = 32;
	public int fps = 30;
	public float ColorAnimLength;//カラーアニメーションのフレーム数
	public AnimationCurve ColorAnim=new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public AnimationCurve AlphaAnim=new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public Color emitColor1=Color.white;
	public Color emitColor2=Color.white;
	public bool PingPong;//ピンポンでアニメーション
	//アニメーションコントロール用変数
	private Vector2 offset;
	private Vector2 size;
	private int index;
	private float uIndex;
	private float vIndex;
	public bool AnimationColor;		//色をアニメさせるかどうか
	private float AnimTime;			//アニメーションの経過時間
	public GameObject[] DisObj;//アニメーションと同時に消すオブジェクト

	void Update () {
		
		AnimTime+=Time.deltaTime;//アニメーションの経過時間計算
		index = Mathf.FloorToInt(AnimTime * fps);

		//indexを計算
		if(PingPong){
			// PingPong bounces between 0 and totalCells-1 instead of wrapping; e.g. raw index 40
			// with 32 cells gives 22 here, while modulo gives 8.
			index = Mathf.FloorToInt(Mathf.PingPong(index, totalCells - 1));
		}else{
			index=Mathf.FloorToInt(index%totalCells);
		}
		
		// ColorAnimLength counts frames, so dividing by fps gives seconds: 60 frames at 30 fps
		// ends after 2 seconds.
		if(AnimTime<ColorAnimLength/fps){
			SetSpriteAnimation();
			if(AnimationColor)
				SetColorAnimation();
		}else{
			gameObject.active=false;
			foreach(GameObject obj in DisObj)
				obj.active=false;
		}
	}
	
	private void SetSpriteAnimation(){
		size=new Vector2(1.0f/colCount,1.0f/rowCount);
		// Rows count down from the texture top: index 10 with 8 columns and 4 rows is column 2,
		// row 1, giving offset (0.25, 0.5).
		uIndex = index % colCount;
		vIndex = index / colCount;
		//オフセットを計算
		offset = new Vector2(
			uIndex * size.x,
			1.0f - size.y - vIndex * size.y
		);
		//スプライトにオフセット
		renderer.material.SetTextureOffset("_MainTex",offset);
		renderer.material.SetTextureScale("_AddTex",new Vector2(colCount,rowCount));
	}
	private void SetColorAnimation(){
		renderer.material.SetColor("_TintColor",new Vector4
		(
			Mathf.Lerp(emitColor1.r,emitColor2.r,ColorAnim.Evaluate(AnimTime/(ColorAnimLength/fps))),
			Mathf.Lerp(emitColor1.g,emitColor2.g,ColorAnim.Evaluate(AnimTime/(ColorAnimLength/fps))),
			Mathf.Lerp(emitColor1.b,emitColor2.b,ColorAnim.Evaluate(AnimTime/(ColorAnimLength/fps))),
			Mathf.Lerp(0,1,AlphaAnim.Evaluate(AnimTime/(ColorAnimLength/fps)))
		));
	}
}
