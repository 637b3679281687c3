/*
 * Runs the game's top-level flow as a singleton. Start-up loads save data and status tables, shows
 * the opening animation and loads map 0. A stage begins with ReadyStage. Update then counts
 * readyWait seconds before StartStage switches to Stage mode and unpauses. RequestStageEnd or
 * RequestRetire end the stage, guarded by isGameResult so only the first request acts. EndStage or
 * EndStageWithEnding return to Status mode and free the stage's resources. Pausing changes
 * Time.timeScale only in Stage mode; in Status mode only the flag changes. The state is static, so
 * other classes can query mode, pause and invite info without holding the instance.
 */
using UnityEngine;
using System;

public class GameManager : EL_Singleton<GameManager>
{
	/// <summary>
	/// Length of the mFPSSamples array allocated in Initialize.
	/// </summary>
	const int FPS_SAMPLING_COUNT = 120;
	
	public enum GameMode{Stage = 0,Status,}
	public PuzzleUIController PuzzleController;

	public Camera UICamera;
	public GameObject StageController;
	public static StageList stages;
	static GameObject loadedStage;
	static UnityEngine.Object loadedStageResource;
	public FireLauncher Launcher;

	//Game
	static bool sIsPause;
	public static GameMode sCurrentMode = GameMode.Status;
    static bool sUseTimeScale = true;

	/// <summary>
	/// isGameReady is set by ReadyStage and cleared by Update when the countdown ends; isGameResult
	/// makes stage-end requests act once per stage.
	/// </summary>
	static bool isGameReady;
	static bool isGameResult;
	/// <summary>
	/// Seconds the Main_Ready popup stays up; Update adds Time.deltaTime to readyElapse and calls
	/// StartStage once it passes 2.6.
	/// </summary>
	static float readyWait = 2.6f;
	static float readyElapse;

	//FPS
	static int sFPS;
	static int sFrameCount;
	static float sTimeStep;

	//share controller
	public bool isAdsRemover;
	
	int[] mFPSSamples;
	int mFPSIndex;
	int mAverageFPS;

	public static bool IsPause()
	{
		return sIsPause;
	}

	public static GameMode GetCurrentGameMode()
	{
		return sCurrentMode;	
	}
	
	public static void SetCurrentGameMode(GameMode mode)
	{
		sCurrentMode = mode;	
	}
	
	public static int GetFPS()
	{
		return sFPS;	
	}
	
	public static int GetFrameCount()
	{
		return sFrameCount;	
	}
	
	public static float GetTimeScale()
	{
		return Time.timeScale;	
	}

	public static float GetDeltaTime()
	{
		return Time.deltaTime;	
	}

	protected override void Initialize()
	{
		GameData.InitializeSaveData();

		sFPS = 0;
		sFrameCount = 0;
		sTimeStep = 0.0f;

		mFPSSamples = new int[FPS_SAMPLING_COUNT];
		mFPSIndex = 0;
		mAverageFPS = 0;
		
		// The native age check runs only in release builds with bundle index 2.
		if (Property.release && Property.BundleIndex == 2) {
			Native.agecheck();	
		}

		sCurrentMode = GameMode.Status;
		
		isAdsRemover = false;
		if (GameData.GetAdsRemover()) {
			SetAdsRemover();	
		}
	}
	
	/// <summary>
	/// Moves the puzzle UI and Kuma to fixed local positions. Kuma must already be assigned,
	/// because Initialize may call this.
	/// </summary>
	public void SetAdsRemover()
	{		
		isAdsRemover = true;
		PuzzleController.transform.localPosition = new Vector3(0, -70, 0);
		Kuma.transform.localPosition = new Vector3(-165, -350, 100);
	}
		
	public GameObject Kuma;
	void Start () {
		// Status tables are initialized before the honor check, since CheckHonorRankUp reads
		// KumaStatus.
		KumaStatus.InitStatus();
		MapStatus.InitStatus();
		FireworksStatus.InitStatus();
		SpecialAudienceStatus.InitStatus();

		int honorrank = KumaStatus.CheckHonorRankUp();
		if (KumaStatus.GetHonor() != honorrank) {
			KumaStatus.SetHonor(honorrank);	
		}

		// stages is static so that LoadCurrentMap can use it; Start must have run before any
		// ReadyStage call.
		stages = GetInstance().StageController.GetComponent<StageList>();
		
		//Set Opening Animation
		GUIManager.Open("Menu_OpeningAnimation", false);
		
		//Load Map
		loadedStage = stages.LoadStage(0);
		// Only this title map gets the RotateCelestialSphere component.
		loadedStage.AddComponent<RotateCelestialSphere>();
		
		//Hide GameController
		GUIManager.CloseGameUI();

		//SoundBGM
		SoundPool.PlayBGM("BGM_TITLE");
	}

	static bool isUseInvite = false;
	static int inviteVipID = -1;

	public static void SetInvite(int vipID)
	{
		isUseInvite = true;
		inviteVipID = vipID;	
	}

	public static void UnsetInvite()
	{
		isUseInvite = false;
		inviteVipID = -1;
	}

	/// <summary>
	/// Returns -2 when no invite is set, which callers can tell apart from any ID. For example,
	/// SetInvite(5) gives 5, and UnsetInvite gives -2 again.
	/// </summary>
	public static int GetInviteInfo()
	{
		if (!isUseInvite) {
			return -2;	
		}
		return inviteVipID;
	}

	public static void ReadyStage()
	{
		//Load Map
		LoadCurrentMap();

		GUIManager.OpenGameUI();

		GUIManager.CloseCommonMenu();

		GC.Collect();

		//Display Ready!
		GUIManager.OpenPopup("Main_Ready", false);
		
		//Set Timer & PointCounter
		GetInstance().PuzzleController.Initialize();

		// Arms the countdown in Update. Clearing isGameResult lets the next end request for this
		// stage act.
		isGameReady = true;
		isGameResult = false;
		readyElapse = 0.0f;
		
		//SoundBGM
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM_GAME");
	}

	public static void StartStage()
	{
		GUIManager.ClosePopup("Main_Ready", false);
		// Mode must be Stage before Pause(false), so that UnPause restores Time.timeScale from
		// Property.timeScale instead of only clearing the flag.
		sCurrentMode = GameMode.Stage;	
		Pause(false);
		//ShowTutorialText
		GetInstance().PuzzleController.UpdateTutorialUI();
	}

	public static void EndStage()
	{
		//Stage End
		sCurrentMode = GameMode.Status;
		// Mode is already Status, so SetPause only sets sIsPause and leaves Time.timeScale as it
		// is.
		Pause(true);
	
		//Unload Fire
		GameManager.GetInstance().Launcher.UnloadAllFireResources();
		// Fire resources are released first so that UnloadUnusedAssets can free them.
		Resources.UnloadUnusedAssets();

		//Set GameController
		GetInstance().PuzzleController.ReleaseGameResources();

		GUIManager.CloseGameUI();

		GUIManager.OpenCommonMenu();
		
		//PlayBgm		
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM_TITLE");
	}

	/// <summary>
	/// Same teardown as EndStage, but it opens the ending animation and success BGM instead of the
	/// common menu and title BGM.
	/// </summary>
	public static void EndStageWithEnding()
	{
		//Stage End
		sCurrentMode = GameMode.Status;
		Pause(true);
		
		//Unload Fire
		GameManager.GetInstance().Launcher.UnloadAllFireResources();
		Resources.UnloadUnusedAssets();
		
		//Set GameController
		GetInstance().PuzzleController.ReleaseGameResources();
		
		GUIManager.CloseGameUI();
		GUIManager.Open("Menu_EndingAnimation", false);
		
		//PlayBgm		
		SoundPool.StopBGM();
		SoundPool.PlayBGM("BGM_SUCCESS");			
	}

	public static void RequestStageEnd()
	{
		if (isGameResult) {
			return;	
		}
		isGameResult = true;
		//display result window
		if (TutorialManager.IsTutorial()) {
			TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Text_Vip);
			TutorialManager.Hide();
		}

		GUIManager.OpenPopup("Main_Result", false);
		
		//PlayBgm		
		SoundPool.StopBGM();
		
		// Time left means success. At time-up, success depends on the VIP gauge being full;
		// otherwise the fail BGM plays plus the time-up sound.
		if (GetInstance().PuzzleController.GetPlayTimeLeft() > 0) {
			SoundPool.PlayBGM("BGM_SUCCESS");
		} else {
			if (VipperManager.GetInstance().IsSatisfied()) {
				SoundPool.PlayBGM("BGM_SUCCESS");	
			} else {
				SoundPool.PlayBGM("BGM_FAILD");				
				SoundPool.PlaySE("SE_TIMEUP");
			}
		}
	}

	public static void RequestRetire()
	{
		// Unpauses while still in Stage mode, so Time.timeScale is restored before EndStage
		// re-pauses in Status mode. This runs even when a result is already pending.
		Pause(false);
		if (isGameResult) {
			return;	
		}
		isGameResult = true;
		EndStage();
	}

	public static void Pause(bool flag)
	{
		if (flag) {
			SetPause();
		} else {
			UnPause();	
		}
	}
	
	static void SetPause()
	{
		// In Stage mode with sUseTimeScale false, nothing changes, not even sIsPause.
		if (sCurrentMode == GameMode.Stage) {
			if (sUseTimeScale) {
				Time.timeScale = 0.0f;
				sIsPause = true;
			}
		} else {
			sIsPause = true;
		}
	}

	public static bool IsStage()
	{
		return (sCurrentMode == GameMode.Stage);
	}
	
	static void UnPause()
	{
		if (sCurrentMode == GameMode.Stage) {
			if (sUseTimeScale) {
				Time.timeScale = Property.timeScale;
				sIsPause = false;
			}
		} else {
			sIsPause = false;
		}
	}

	public static bool IsResult()
	{
		return isGameResult;
	}

	public static void LoadCurrentMap()
	{
		loadedStage = stages.LoadStage(MapStatus.GetCurrentMap());
	}
	
	public static void UnloadCurrentMap()
	{
		if (loadedStage != null) {
			Destroy(loadedStage);
			loadedStage = null;
		}
	}

	static void UpdateFPS(int iNewFPS)
	{
			sFPS = iNewFPS;
			// The step is one frame's duration; for example, 60 FPS gives 1/60 ≈ 0.0167 s. Frame
			// animations get 0 while paused.
			sTimeStep = (float)(1.0 / sFPS);
			EL_FrameAnimation.SetTimeStep(sIsPause ? 0.0f : sTimeStep);
	}
	
	//Application

	void OnApplicationPause(bool iPause)
	{
		// Only the pause is recorded here; Update handles the resume by polling the native side.
		if (iPause) {
			mAppPause = true;
		}
	}

	private bool mAppPause;
	void Update() {

		if (isGameReady) {
			readyElapse += Time.deltaTime;
			if (readyElapse > readyWait) {
				isGameReady = false;
				StartStage();
			}
		}
				
		//App Pause
		if (mAppPause) {
			// While mAppPause is set, this polls every frame. A result of 0 restores audio and
			// clears the flag; any other value keeps audio paused and muted and polls again next
			// frame.
			if (Native.getSoundResume() == 0) {
				AudioListener.pause = false;
				AudioListener.volume = 1f;
				mAppPause = false;
			} 

			else {
				AudioListener.pause = true;
				AudioListener.volume = 0f;
				mAppPause = true;
			}
		}
	}

	public static void SetOpeningLaunchMode(bool openinngMode)
	{
		GetInstance().Launcher.isOpeningMode = openinngMode;
	}
}
