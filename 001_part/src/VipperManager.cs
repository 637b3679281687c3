/*
 * Shows the VIP guest during a stage. SetVipperID loads three state icons, the favorite-fire hand
 * icon with its length, and the VIP logo, and parks the icon and gauge areas at fixed off-screen X
 * positions. AppearVipper then slides both areas in with iTween and switches to VIP music. The
 * satisfaction gauge is a value capped at maxGauge, and its width animates from the old value to
 * the new one. IsSatisfied is true once the gauge reaches the cap. ID -1 means no guest.
 */
using UnityEngine;
using System;

public class VipperManager : EL_Singleton<VipperManager>
{
	/// <summary>
	/// Gauge clip width when gauge equals maxGauge.
	/// </summary>
	const float MaxWidth = 240.0f;
	int currentVipperID;
	int state;
	public GameObject GaugeArea;
	public GameObject IconArea;
	public exSpriteFont text;
	public exSoftClip Gauge;
	private float maxGauge = 0f;
	private float gauge = 0f;
	public GameObject Logo;
	/// <summary>
	/// One icon per visual state 0 to 2, loaded from Audience/&lt;state&gt;/.
	/// </summary>
	private GameObject[] audienceIcon = new GameObject[3];
	int Bonus = 0;
	
	//favorite
	public GameObject[] FavHandPrefabs = new GameObject[4];
	public GameObject FavBaloon;
	public GameObject FavIconLocator;
	public exSpriteFont FavNum;
	public GameObject KiraKiraPrefab;
	GameObject loadedFavIcon;

	protected override void Initialize()
	{
		text.text = GameString.GetString("VipperSatisfy");
	}
	
	/// <summary>
	/// Clears only state and gauge; the guest ID and maxGauge stay as they are.
	/// </summary>
	public void init()
	{
		state = 0;
		gauge = 0;
	}
	
	void Update ()
	{	
	}
	
	public int GetVipperID()
	{
		return currentVipperID;
	}
	
	public void SetVipperID(int index)
	{
		currentVipperID = index;
		
		// -1 only records that there is no guest and keeps the earlier objects; any other ID first
		// disposes the previous guest's objects.
		if (currentVipperID == -1) {
			return;	
		}
		
		Dispose();
		
		//load icon sprite
		string path;
		for (int i = 0; i < 3; i++) {
			// For example, ID 7 at state 1 gives Audience/1/Icon_07.
			path = "Audience/" + i + "/" + string.Format ("Icon_{0:D2}", currentVipperID);
			audienceIcon[i] = GameObject.Instantiate(Resources.Load(path)) as GameObject;
			audienceIcon[i].transform.parent = IconArea.transform;
			audienceIcon[i].transform.localPosition = Vector3.zero;
			audienceIcon[i].layer = LayerMask.NameToLayer("GUI");
			audienceIcon[i].SetActiveRecursively(false);
		}
		
		//create fav icon
		SpecialAudience vipper = Parameters.Audiences.GetAudience(currentVipperID);
		int favFireID = vipper.FavoriteFireID;
		Fire favFire = Parameters.Fireworks.GetFire(favFireID);
		
		// Hand values start at 1, so the first hand must be 1 to 4 to pick one of the four
		// FavHandPrefabs.
		int favHand = favFire.Hand[0] - 1;
		
		loadedFavIcon = GameObject.Instantiate(FavHandPrefabs[favHand]) as GameObject;
		loadedFavIcon.transform.parent = FavIconLocator.transform;
		loadedFavIcon.transform.localPosition = Vector3.zero;
		
		FavNum.text = "x" + favFire.HandLength;
		
		// AppearVipper later moves each area 550 units inward, IconArea from 380 to -170 and
		// GaugeArea from -320 to 230.
		IconArea.transform.position = new Vector3(380, IconArea.transform.position.y, IconArea.transform.position.z);
		GaugeArea.transform.position = new Vector3(-320, GaugeArea.transform.position.y, GaugeArea.transform.position.z);
	
		Logo = GameObject.Instantiate(Resources.Load("EffectPrefab/logo_vip")) as GameObject;
		Logo.transform.parent = this.gameObject.transform;
		Logo.transform.localPosition = new Vector3(0f, 200f, -30f);
		Logo.SetActiveRecursively(false);
		
		FavBaloon.SetActiveRecursively(false);

		//InitParams
		gauge = 0.0f;
	}
	
	public void SetVipperState(int index)
	{
		// index must be 0 to 2, and the icons must already be loaded by SetVipperID.
		state = index;
		for (int i = 0; i < 3; i++) {
			if (audienceIcon[i].active) {
				audienceIcon[i].SetActiveRecursively(false);
			}
		}

		audienceIcon[state].SetActiveRecursively(true);
	}
	
	public void AppearVipper()
	{
		if (currentVipperID == -1) {
			return;	
		}
		
		audienceIcon[0].SetActiveRecursively(true);
		state = 0;
		FavBaloon.SetActiveRecursively(false);

		GaugeArea.SetActiveRecursively(true);
		Logo.SetActiveRecursively(true);
		Logo.animation.Play();

		iTween.MoveTo(IconArea, iTween.Hash("position", IconArea.transform.position + Vector3.right * -550, "time", 1.5f, 
												"loopType", iTween.LoopType.none, "easetype", iTween.EaseType.linear, 
												"oncompletetarget", this.gameObject, "oncomplete", "CompleteHandler", "oncompleteparams", "VipperMoved"));
		iTween.MoveTo(GaugeArea, iTween.Hash("position", GaugeArea.transform.position + Vector3.right * 550, "time", 1.5f, 
												"loopType", iTween.LoopType.none, "easetype", iTween.EaseType.linear,
												"oncomplete", "CompleteHandler", "oncompleteparams", "GaugeMoved"));
		// A zero add replays the gauge animation and pulse at the current value.
		AddGauge(0);

		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM_VIPPER");
		SoundPool.PlaySE("SE_VIPPER");
	}
	
	public void Dispose()
	{
		for (int i = 0; i < 3; i++) {
			if (audienceIcon[i] != null) {
				GameObject.Destroy(audienceIcon[i]);
				audienceIcon[i] = null;
			}
		}
		
		if (loadedFavIcon != null) {
			GameObject.Destroy(loadedFavIcon);
			loadedFavIcon = null;
		}
		
		FavNum.text = string.Empty;
		
		if (Logo != null) {
			GameObject.Destroy(Logo);
			Logo = null;
		}
	}

	/// <summary>
	/// Shows the favorite balloon once the icon has finished sliding in.
	/// </summary>
	private void CompleteHandler(string mes)
	{
		if (mes.Equals("VipperMoved")) {
			FavBaloon.SetActiveRecursively(true);
		}
	}
	
	public void SetMaxGauge(float max)
	{
		maxGauge = max;
	}
	
	public float AddGauge(float amount)
	{
		float previousGauge = gauge;
		gauge += amount;
		// Only the upper bound is capped. For example, with max 100, gauge 90 plus 20 gives 100,
		// animates 90 to 100 and returns 1.0. SetMaxGauge must come first, since the ratio divides
		// by maxGauge.
		if (gauge > maxGauge) {
			gauge = maxGauge;
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", previousGauge, "to", gauge, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo,
												"onupdate", "GaugeUpdate", "oncomplete", "CompleteGaugeUpdate"));
		iTween.PunchScale(Gauge.gameObject,iTween.Hash("x", 1.1f,"time",0.7f));
		
		GameManager.GetInstance().PuzzleController.isMoved = false;
		return gauge/maxGauge;
	}
	
	private void GaugeUpdate(float value)
	{
		// For example, value 50 of max 100 gives width 120.
		Gauge.width = MaxWidth * value/maxGauge;
	}
	
	private void CompleteGaugeUpdate()
	{
		Gauge.width = MaxWidth * gauge/maxGauge;
	}
	
	public bool IsSatisfied()
	{
		// Exact equality works because AddGauge sets gauge to exactly maxGauge when it overflows.
		// Without a guest (-1) the gauge is not reset, so nobody is satisfied.
		if (currentVipperID != -1 && gauge == maxGauge) { 
			Gauge.width = MaxWidth * gauge/maxGauge;
			return true;
		}
		return false;
	}
	
	public void SetBonus(int bonus)
	{
		Bonus = bonus;
	}
	
	public int GetBonus()
	{
		return Bonus;
	}
	
	public void JumpVipper()
	{
		// Bounces the icon area up by 50 units over 0.7 s.
		iTween.PunchPosition(IconArea.gameObject, iTween.Hash("amount",new Vector3(0,50,0), "time", 0.7f));
	}

	//HappyParticleShow
	public void ShowKiraKiraParticle()
	{
		Vector3[] pos = {new Vector3(-14, -50, -200), new Vector3(40, 50, -200), new Vector3(-20, 60, -200)};		
		for (int i= 0; i < 3; i++) {
			var effect = GameObject.Instantiate(KiraKiraPrefab) as GameObject;
			effect.transform.parent = IconArea.transform;
			effect.transform.localPosition = pos[i];
			effect.transform.localScale = new Vector3(3, 3, 1);
			AutoDestroy ad = effect.GetComponent<AutoDestroy>();
			if (ad != null) {
				// Random.Range(-1, 1) gives each effect a lifetime between 2 and 4 seconds.
				ad.TimeToDestroy = 3f + UnityEngine.Random.Range(-1.0f, 1.0f);
			}
		}
	}
}
