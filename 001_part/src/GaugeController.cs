using UnityEngine;

/// <summary>
/// Foreground gauge whose x or y scale shows currentValue as a fraction of MaxValue, e.g. 30 of 120
/// gives a scale of 0.25.
/// </summary>
public class GaugeController : MonoBehaviour {
	public Transform ForeGauge;
	public Transform BackGauge;
	public float MinValue;	//接続中ゲージの最小値
	public float MaxValue;	//接続中ゲージの最大値
	public float ChargeTime;	//ゲージがチャージされる時間
	private float time;			

	private	float	currentValue;	//現在の値
	private float	lastValue;		//ひとつ前の値
	private float	initValue;		//初期値
	private bool	isValueChanged; //値が入れ替わった場合
	public bool isVertical;
	
	public string ValueFormat = "{0:0}";
	
	/// <summary>
	/// Sets the scale at once with no animation. MaxValue must be nonzero or the scale becomes
	/// infinite or NaN.
	/// </summary>
	public void SetInitialValue( float initval )
	{
		currentValue = initval;
		lastValue = 0;
		initValue = initval;
		
		Vector3 scale = ForeGauge.localScale;
		
		if ( isVertical )
		{
			scale.y = currentValue / MaxValue;
		}
		else
		{
			scale.x = currentValue / MaxValue;
		}
		
		ForeGauge.localScale = scale;
	}
	
	private void Start()
	{
		isValueChanged = true;
		time = 0;
	}
	
	/// <summary>
	/// The scale eases from the last value to the new one over ChargeTime, then the final scale is
	/// written and updating stops.
	/// </summary>
	private void Update()
	{
		if ( isValueChanged == true )
		{
			time += Time.deltaTime;
			
			if ( time <= ChargeTime )
			{
				float val = Easing.Exponential.EaseOut ( time, (lastValue / MaxValue), ((currentValue - lastValue) / MaxValue), ChargeTime );
				
				Vector3 scale = ForeGauge.localScale;
				
				if ( isVertical )
				{
					scale.y = val;
				}
				else
				{
					scale.x = val;
				}
				
				ForeGauge.localScale = scale;
			}
			else
			{
				Vector3 scale = ForeGauge.localScale;
				
				if ( isVertical )
				{
					scale.y = currentValue / MaxValue;
				}
				else
				{
					scale.x = currentValue / MaxValue;
				}
				ForeGauge.localScale = scale;
				
				isValueChanged = false;
			}
		}
	}
	
	/// <summary>
	/// ゲージ量をリセットする.
	/// </summary>
	public void ResetGauge()
	{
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
	public void SetValue( float val )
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
	}
	
	/// <summary>
	/// ゲージの量を返す.
	/// </summary>
	public float GetValue()
	{
		return currentValue;
	}
}
