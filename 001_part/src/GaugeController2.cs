/*
 * Drives a gauge by setting a soft-clip area's height to MaxHeight * value / MaxValue. SetValue
 * clamps the value to the range MinValue to MaxValue and keeps the old value. It then restarts a
 * linear fill over ChargeTime, which Update plays out before writing the exact final height.
 */
using UnityEngine;

public class GaugeController2 : EL_Singleton<GaugeController2> {
	public Transform ForeGauge;
	public Transform BackGauge;
	public exSoftClip GaugeArea;
	
	public float MinValue;	//ゲージの最小値
	public float MaxValue;	//ゲージの最大値
	public float MaxHeight; //Maxの高さ
	public float ChargeTime;	//ゲージがチャージされる時間
	private float time;			

	private	float	currentValue;	//現在の値
	private float	lastValue;		//ひとつ前の値
	private float	initValue;		//初期値
	private bool	isValueChanged; //値が入れ替わった場合
	
	public string ValueFormat = "{0:0}";

	protected override void Initialize ()
	{
	}
	
	public void SetInitialValue( float initval )
	{
		currentValue = initval;
		lastValue = 0;
		initValue = initval;
		
		// Sets the height at once, with no animation. For example, MaxHeight 300, MaxValue 100 and
		// initval 25 give height 75.
		GaugeArea.height = MaxHeight * initValue / MaxValue;
	}

	public void SetMaxValue( float maxValue )
	{
		MaxValue = maxValue;
	}

	private void Start()
	{
		isValueChanged = true;
		time = 0;

		GaugeArea.UpdateClipList();
	}

    private void Update()
	{
		//値が変更された場合徐々に値を目標値にもっていく
		if ( isValueChanged == true )
		{
			time += Time.deltaTime;
			
			if ( time <= ChargeTime )
			{
				// time / ChargeTime runs from 0 to 1. With ChargeTime 0.5, last 20 and current 60,
				// the value at time 0.25 is 40.
				float val = Mathf.Lerp( lastValue, currentValue, time / ChargeTime );

				GaugeArea.height = MaxHeight * val / MaxValue;
			}
			else
			{
				GaugeArea.height = MaxHeight * currentValue / MaxValue;
				
				isValueChanged = false;
			}
		}
	}
	
	/// <summary>
	/// ゲージ量をリセットする.
	/// </summary>
	public void ResetGauge()
	{
		// time is not reset here. After a finished fill, the next Update therefore sets the
		// initial height at once instead of easing to it.
		currentValue = initValue;
		isValueChanged = true;
	}
	
	/// <summary>
	/// ゲージ量を設定する.
	/// </summary>
	/// <param name='val'>
	/// 設定する量(最小 - 最大).
	/// ゲージの最小値と最大値外は丸められる.
	/// </param>
	public void SetValue ( float val )
	{
		float vaild_val = val;
		
		if ( vaild_val >= MaxValue )
			vaild_val = MaxValue;
		
		if ( vaild_val <= MinValue )
			vaild_val = MinValue;
		
		lastValue = currentValue;
		currentValue = vaild_val;
		isValueChanged = true;
		time = 0;

		// The punch plays on each change made while the previous value was below MaxValue. It
		// lasts three charge times.
		if ( lastValue < MaxValue ) {
			iTween.PunchScale( GaugeArea.gameObject, iTween.Hash( "y", 1.15f, "time", ChargeTime * 3 ) );
		}
	}
	
	/// <summary>
	/// ゲージの量を返す.
	/// </summary>
	public float GetValue()
	{
		return currentValue;
	}
}
