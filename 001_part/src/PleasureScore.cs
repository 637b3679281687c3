/*
 * Keeps a pleasure value clamped between MinValue and MaxValue. AddPleasureScore and ReduceCount
 * raise a change flag that isValueChanged returns and clears, so a polling caller sees each change
 * once. Reset restores the initial value and stops it; Restart clears the stop.
 */
using UnityEngine;

public class PleasureScore : EL_Singleton<PleasureScore>
{
	public GameScores Score;
	public float MinValue;
	public float MaxValue;
	public float ReduceInterval;
	public float ReduceValuePerTriger;
	private float currentValue;
	private float initValue;
	private float time;
	bool isChanged = false;
	bool isStopped = false;
	
	protected override void Initialize()
	{
	}

	public void SetInitialPleasureScore(float score)
	{
		currentValue = score;
		// initValue is what Start and Reset return to.
		initValue = score;
	}
	
	// Use this for initialization
	void Start ()
	{
		time = 0;
		currentValue = initValue;
		isChanged = false;
		isStopped = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isStopped) {
			return;	
		}
	}
	
	void ReduceCount()
	{
		currentValue -= ReduceValuePerTriger;

		if (currentValue >= MaxValue) {
			currentValue = MaxValue;
		}
		if (currentValue <= MinValue) {
			currentValue = MinValue;
		}
		// The score display gets the floored value; for example, 42.7 shows as 42.
		Score.SetPleasureCount(Mathf.FloorToInt(currentValue));
		setValueChanged(true);
	}
	
	public float GetPleasureScore()
	{
		return currentValue;
	}
	
	public void SetMaxValue(float maxValue)
	{
		MaxValue = maxValue;
	}
	
	/// <summary>
	/// For example, with MaxValue 100 and value 95, adding 10 gives 100. A negative amount lowers
	/// the value down to MinValue.
	/// </summary>
	public void AddPleasureScore(float addPoint)
	{
		currentValue += addPoint;
		if (currentValue >= MaxValue) {
			currentValue = MaxValue;
		}
		if (currentValue <= MinValue) {
			currentValue = MinValue;
		}
		setValueChanged(true);
	}
	
	void setValueChanged(bool flag)
	{
		isChanged = flag ;
	}
	
	public bool isValueChanged()
	{
		bool ret = isChanged;
		isChanged = false;
		return ret;
	}
	
	public void Reset()
	{
		time = 0;
		currentValue = initValue;
		isChanged = false;
		isStopped = true;
	}

	public void Restart()
	{
		isStopped = false;
	}
}
