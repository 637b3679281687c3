/*
 * Runs the first-play tutorial as a static phase machine. Each Phase value indexes one tutorial
 * object; Show activates that one and hides the rest, and SetNextPhase only moves forward.
 * Tutorial mode comes from saved data, and the component destroys itself at Start when it is off.
 * Objects come from the inspector at Start or from Resources through LoadTutorialResources. Show
 * with a time arms Update to advance and show the next phase. FinishTutorial saves the mode as off
 * and sets the flag read by GetFinishAndFixVip.
 */
using UnityEngine;
using System;

public class TutorialManager : EL_Singleton<TutorialManager>
{
	public enum Phase{
/*0*/	Main_Tap_Start = 0,
/*1*/	Map_Tap_Map = 1,
/*2*/	Game_Tap_Ball = 2,
/*3*/	Game_Text_Gauge = 3,
/*4*/	Game_Swipe_Ball = 4,
/*5*/	Game_Text_Yaku = 5,
/*6*/	Game_Create_Yaku = 6,
/*7*/	Game_Swipe_Yaku = 7,
/*8*/	Game_Launch_Yaku = 8,
/*9*/	Game_Text_Manzoku = 9,
/*10*/	Game_Text_Over = 10,
/*11*/	Game_Text_Vip = 11,
/*12*/	Album_Tap_Album = 12,
/*13*/	Album_Tap_Vip = 13,
/*14*/	Album_Text_Vip = 14,
/*15*/	Album_Tap_Close = 15,
/*16*/	Album_Tap_Back = 16,
/*17*/	Craft_Tap_Craft = 17,
/*18*/	Craft_Tap_Create = 18,
/*19*/	Craft_Tap_Ok = 19,
/*20*/	Craft_Tap_Back = 20,
/*21*/	Main_Text_Preview = 21,
/*22*/	Main_Add_Coin = 22,
/*23*/	END = 23
	}

	public static bool IsTutorialMode;
	/// <summary>
	/// One slot per phase before END, so Phase values 0 to 22 index the arrays and END (23) has no
	/// object.
	/// </summary>
	public const int CONTENTS_COUNT = 23;
	public GameObject[] TutorialObjects = new GameObject[CONTENTS_COUNT];

	public static Phase CurrentPhase;
	
	static UnityEngine.GameObject[] sTutorialObjects = new UnityEngine.GameObject[CONTENTS_COUNT];

	/// <summary>
	/// A fixed table of 12 rows by 6 columns with values from 1 to 4; nothing in this class reads
	/// it.
	/// </summary>
	public static int[,] tutorialCell =
	 {
		{2, 2, 4, 4, 3, 4},
		{4, 3, 1, 2, 1, 1},
		{2, 3, 4, 3, 3, 4},
		{2, 4, 3, 4, 2, 4},
		
		{4, 2, 1, 1, 2, 1},
		{4, 2, 1, 4, 3, 1},
		{3, 4, 1, 3, 3, 2},
		{1, 3, 4, 2, 2, 1},

		{1, 2, 3, 1, 1, 4},
		{3, 3, 1, 3, 3, 3},
		{1, 2, 2, 1, 3, 3},
		{1, 2, 2, 1, 3, 3},
	 };

	static bool isFinishAndFixVip = false;

	protected override void Initialize()
	{
		IsTutorialMode = GameData.GetTutorialMode();
		CurrentPhase = Phase.Main_Tap_Start;
		isFinishAndFixVip = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		if (!IsTutorialMode) {
			// Once destroyed, Update and the button handler never run, though the static methods
			// stay callable.
			Destroy(this.gameObject);
			return;	
		}
		
		for (int i = 0; i < CONTENTS_COUNT; i++) {
			sTutorialObjects[i] = TutorialObjects[i];
		}
		
		Hide();
	}

	static float timeToNext;
	static float elapsedTime;
	static Phase autoPhase;
	static bool isAutoNext;

	// Update is called once per frame
	void Update ()
	{
		// elapsedTime is reset by the timed Show, so each timed Show restarts the wait.
		if (isAutoNext) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime > timeToNext) {
				isAutoNext = false;
				SetNextPhase(autoPhase);
				Show(CurrentPhase);
			}
		}
	}
	
	public static bool IsTutorial()
	{
		return IsTutorialMode;	
	}
	
	public static void FinishTutorial()
	{
		IsTutorialMode = false;
		GameData.SetTutorialMode(false);
		Native.TrackPageView("TutorialFinished");

		SetFinishAndFixVip(true);
	}

	public static void LoadTutorialResources ()
	{
		if (!IsTutorialMode) {
			return;	
		}
		for (int i = 0; i < CONTENTS_COUNT; i++) {
			// Zero-padded index gives the prefab path; for example, i = 5 loads Tutorial/Tut05.
			sTutorialObjects[i] = GameObject.Instantiate(Resources.Load(string.Format("Tutorial/Tut{0:D2}", i))) as GameObject;
		}
	}
	
	public static void ReleaseTutorialResource ()
	{
		for (int i = 0; i < sTutorialObjects.Length; i++) {
			if (sTutorialObjects[i] != null) {
				UnityEngine.Object.Destroy(sTutorialObjects[i]);	
			}
		}
		Resources.UnloadUnusedAssets();
	}

	public static Phase GetCurrentPhase()
	{
		return CurrentPhase;	
	}
	
	public static void SetNextPhase(Phase current)
	{
		// Earlier phases are ignored; otherwise the phase after the argument becomes current, even
		// if that jumps ahead. For example, from Game_Text_Over (10), SetNextPhase(Game_Text_Vip)
		// gives Album_Tap_Album (12).
		if (current < CurrentPhase) {
			return;	
		} else {
			CurrentPhase = current + 1;
		}
	}

	public static void Hide()
	{
		for (int i = 0; i < CONTENTS_COUNT; i++) {
			if (sTutorialObjects[i] != null) {
				sTutorialObjects[i].SetActiveRecursively(false);
			}
		}		
	}

	public static void Show(Phase ph)
	{
		int phInt = (int)ph;
		// A phase with no slot, such as END, matches nothing and hides every object.
		for (int i = 0; i < CONTENTS_COUNT; i++) {
			if (i == phInt) {
				if (sTutorialObjects[i] != null) {
					sTutorialObjects[i].SetActiveRecursively(true);
					TutorialMessageLinker linker = sTutorialObjects[i].GetComponent<TutorialMessageLinker>();
					if (linker != null && linker.MessageBoard != null) {
						linker.Open();
					}
				}
			} else {
				if (sTutorialObjects[i] != null) {
					sTutorialObjects[i].SetActiveRecursively(false);	
				}
			}
		}
	}

	public static void Show(Phase ph, float autoNextTime)
	{
		// When the time passes, Update sets the phase after ph. If CurrentPhase is already beyond
		// ph, it simply shows CurrentPhase again.
		Show(ph);
		isAutoNext = true;
		timeToNext = autoNextTime;
		autoPhase = ph;
		elapsedTime = 0.0f;
	}

	public void OnTutorialButtonPressed(EX2D_Button iButton)
	{
		//BTNの名前
		// Buttons are told apart by GameObject name; the number in each name matches the phase
		// slot it closes.
		switch(iButton.name){
		
		case "MessageBoard_09":
			CloseMessage(9);
			break;
	
		case "MessageBoard_15":
			CloseMessage(15);
			break;
			
		case "MessageBoard_21":
			CloseMessage(21);
			SoundPool.PlaySE("SE_HAPPY");
			// Rewards 10 coins, then advances from Main_Text_Preview (21) to Main_Add_Coin (22)
			// and shows it.
			KumaStatus.AddCoin(10);
			SetNextPhase(Phase.Main_Text_Preview);
			Show(CurrentPhase);
			break;
			
		case "MessageBoard_22":
			CloseMessage(22);
			Hide();
			FinishTutorial();
			break;
		}
	}
	
	
	public void CloseMessage(int id)
	{
		// The id indexes the slot directly, so that slot must hold an object or GetComponent
		// throws.
		TutorialMessageLinker linker = sTutorialObjects[id].GetComponent<TutorialMessageLinker>();
		if (linker != null && linker.MessageBoard != null) {
			linker.Close();
		}
		
	}

	public static bool GetFinishAndFixVip()
	{
		// True only after tutorial mode is off and the flag is set, as FinishTutorial does.
		return !IsTutorialMode && isFinishAndFixVip;
	}
	
	public static void SetFinishAndFixVip(bool flag)
	{
		isFinishAndFixVip = flag;	
	}

}
