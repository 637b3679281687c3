/*
 * Drives the visible side of a 6×6 puzzle board. It turns touch or mouse drags into taps, one-line
 * slides and map scrolls over a 6×6 window of the larger Cell grid, and moves icon GameObjects to
 * match. Update runs at most one phase per frame, in this priority: slide animation, scroll
 * animation, erase pass, gravity setup, then the drop animation. The public SetEraseRequest,
 * SetMoveRequest and SetFinishRequest raise the flags these phases consume, and isActionRequested
 * blocks new input until LateUpdate sees the finish flag. LateUpdate also counts turns or seconds,
 * refreshes the satisfaction gauge and decides when the stage ends.
 */
using UnityEngine;

public class PuzzleUIController : MonoBehaviour
{
	//---------------------------------------------------------------------------
	// INSPECTOR
	//---------------------------------------------------------------------------
	// マスオブジェクト
	public Camera GUICamera;
	/// <summary>
	/// Fixed on-screen slots, indexed y * 6 + x. Icons are parented under them at local z -10.
	/// </summary>
	public GameObject[] Panels;
	/// <summary>
	/// One icon instance per visible slot, with the same index as Panels. A slot is null between
	/// its erase and the next drop or rebuild.
	/// </summary>
	public GameObject[] Icons;

	/// <summary>
	/// Indexed by colour - 1, so colour 0 (an empty cell) must never reach an instantiation.
	/// </summary>
	public GameObject[]  IconPrefabs;
	public GameObject[]  YakuIconPrefabs;

	/// <summary>
	/// One spawn point per column. New icons for a column start here before dropping into place.
	/// </summary>
	public Transform[]   SpawnPoints;
	/// <summary>
	/// Per-slot start transform for the slide, scroll or drop animation that is running. A null
	/// here or in AfterIconTransforms makes the animation skip that slot.
	/// </summary>
	private Transform[]  BeforeIconTransforms;
	private Transform[]  AfterIconTransforms;

	public GameObject FireworksLauncher = null;
	private FireLauncher launcher = null;
	
	/// <summary>
	/// Indexed by the erased piece's typeID - 1.
	/// </summary>
	public GameObject[] PanelEraseEffect;
		
	public exSpriteFont TimeText;
	public exSpriteFont BlueTimeText;
	public exSpriteFont RedTimeText;

	/// <summary>
	/// Once fewer counts than this remain, the counter switches to red text and punches every 5
	/// counts instead of every 10.
	/// </summary>
	private int redTurn = 100;
	private bool isRedTurn = false;

	private float elapsedPlayTime = 0.0f;
	/// <summary>
	/// In turn mode this is turns left, loaded from the stage's Turn and lowered by one for each
	/// action that uses a turn. With Property.USE_TIME it holds seconds left.
	/// </summary>
	public  float PlayTimeLeft   = 0.0f;

	/// <summary>
	/// Read only when Property.USE_TIME is set.
	/// </summary>
	private float PlayTime = 90.0f;
	
	//エフェクト用
	public float AudienceAppearDelay = 20.0f;

	public GameObject PleasureGauge;
	public GameObject Scores;
   	private PleasureScore    pleasure = null;
	private GaugeController2 pleasureGaugeController = null;
	private float pleasureValue = 0.0f;

	//くまちゃん
	public GameObject Kuma;
	private exSpriteAnimation kumaAnimation = null;

	//スクロールモード状態
	private bool isMapScrollMode = false;
		
	/// <summary>
	/// Both are taken from this GameObject in Initialize. Every later step reads them.
	/// </summary>
	private PuzzleCell  Cell  = null;
	private PuzzleLogic Logic = null;
	
	//MapScroll
	private bool  isScrolling = false;
	private float scrollMovingTime = 0.0f;
	/// <summary>
	/// Top-left cell of the visible window inside the Cell grid. Cell coordinates are always slot
	/// coordinates plus this offset.
	/// </summary>
	private int   cellOffsetX = 0;
	private int   cellOffsetY = 0;
	/// <summary>
	/// Upper bounds that SetScrollRequest uses for the offsets.
	/// </summary>
	int maxCellOffsetX = 0;
	int maxCellOffsetY = 0;
	/// <summary>
	/// Last count that got the punch animation, so each count punches only once across frames.
	/// </summary>
	private int punchedTurn = -1;
    	
   	//スライド
	private bool[] slidingPanel = new bool[6 * 6];
	private bool isCellSliding     = false;
	private bool cellSlideVertical = false;
	/// <summary>
	/// Signed number of steps along the slid line. A positive value moves toward higher x or y
	/// indices.
	/// </summary>
	private int  cellSlideCount    = 0;
	private float slideMovingTime = 0.0f;
	
    //排除、重力
	private bool isErasing = false;
	private bool isMoving = false;
	private bool isDropUpper = false;
	private bool isFinishing = false;
	private float movingTimeDelta = 0.0f;
	
	// 同期
	private bool isActionRequested = false;

	// タップ検知/スワイプ検知用変数
	private float mTapTimer = 0.0f;
	
	/// <summary>
	/// Panel id under the current drag, or -1. It moves with the finger each time the drag enters
	/// another panel, so every crossing is a one-step request.
	/// </summary>
	private int  mBeginTouchID = -1;
	/// <summary>
	/// Set once a drag has crossed into another panel. It stops the release from also counting as a
	/// tap.
	/// </summary>
	private bool mIsScrolled = false;
	private Vector3 mBeginInputPosition;
	private Vector3 mPrevInputPosition;
		
	// ターン消費フラグ
	private bool useTurn = false;
	
	// チュートリアル時のハンドのスワイプ操作判定
	private int  moveSum       = 0;
	
	/// <summary>
	/// Set after the first drop animation ends. CheckFinish needs it before it ends a stage on
	/// satisfaction alone.
	/// </summary>
	public  bool isMoved = false;
	private bool showVipTutorial = false;

	//表示オブジェクト
	public  exSprite     ScoreSprite;
	public  exSpriteFont ScoreLabel;
	public  exSpriteFont Score;
	public  exSpriteFont TimeLabel;
	public  exSpriteFont SatisfyLabel;
	
	//---------------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------------
	public void Initialize()
	{
		// Places the score sprite first. It needs only GUICamera and ScoreSprite.
		AdjustUIPosition();
		
		
		//登録
		Cell = this.gameObject.GetComponent<PuzzleCell>();
		Logic = this.gameObject.GetComponent<PuzzleLogic>();

		pleasure = Scores.GetComponentInChildren<PleasureScore>();

		// Shrinks the board on screens narrower than the base resolution. With a 16:9 base (1.78)
		// on a 4:3 screen (1.33), boardScale is 0.75. Wider screens keep scale 1.
		float baseAspect = GUIManager.GetInstance().BasedResolution.x / GUIManager.GetInstance().BasedResolution.y;
		float screenAspect = (float)Screen.width / Screen.height;
		float boardScale = screenAspect / baseAspect;
		
		if (boardScale < 1.0f) {
			Vector3 scale = new Vector3(boardScale, boardScale, 1.0f);
			this.gameObject.transform.localScale = scale;
		}
		
		//論理盤初期化
		Logic.InitializeLogic();
					
		//移動するアイコン初期化
		BeforeIconTransforms = new Transform[6 * 6];
		AfterIconTransforms  = new Transform[6 * 6];
		
		// Rebuilds every slot's icon from the Cell colour at the current window offset. Any icon
		// left from a previous game is destroyed first.
		for (int i = 0; i < 6 * 6; ++i)
		{
			int x = i % 6;
			int y = i / 6;
			
			int color = Cell.Get(x + cellOffsetX, y + cellOffsetY);
			
			if (Icons[i] != null) {
				Destroy(Icons[i]);
				Icons[i] = null;
			}

			Icons[i] = (GameObject)Instantiate(IconPrefabs[color -1]);
			Icons[i].transform.parent        = Panels[i].transform;
			Icons[i].transform.localPosition = new Vector3(0,0,-10.0f);
		}
		
		// Needed by both launch callbacks. Until it is set they do nothing.
		launcher = FireworksLauncher.GetComponent<FireLauncher>();

		// 満足LINEゲージ初期化
		pleasureGaugeController = PleasureGauge.GetComponent<GaugeController2>();
		pleasureValue = 0.0f;
		pleasureGaugeController.SetInitialValue(pleasureValue);

		// 満足度初期化
		pleasure = Scores.GetComponentInChildren<PleasureScore>();
		pleasure.SetInitialPleasureScore(pleasureValue);

		// グリッドマップ設定
		cellOffsetX = 0;
		cellOffsetY = 0;
		Logic.SetActiveGridMap(cellOffsetX, cellOffsetY);

		//缶バッジ実装まで変数で管理
		PlayTime = Parameters.PuzzleSysParameter.PlayTimePerGame;
		PlayTimeLeft = GameManager.stages.GetStage(MapStatus.GetCurrentMap()).Turn;  //缶バッジが出来たらこれ
		
		elapsedPlayTime = 0.0f;

		isRedTurn = false;
		punchedTurn = -1;
		// The counter starts blue. CheckTurn swaps TimeText to the red font later.
		TimeText = BlueTimeText;
		BlueTimeText.gameObject.SetActiveRecursively(true);
		RedTimeText.gameObject.SetActiveRecursively(false);
		
		TimeText.text = Mathf.FloorToInt(PlayTimeLeft).ToString();

		Score.text = "0";
		
		//くまちゃん初期化
		kumaAnimation = Kuma.GetComponent<exSpriteAnimation>();
		
		//フラグ
		mBeginTouchID = -1;
		mIsScrolled = false;
		
		// 同期
		isActionRequested = false;
		
	}
	
	public void ReleaseGameResources()
	{
		// Destroys all 36 icons and leaves scroll mode. Offsets and flags are left for Initialize
		// to reset.
		for (int i = 0; i < 6 * 6; ++i) 
		{
			if (Icons[i] != null) 
			{
				Destroy(Icons[i]);
				Icons[i] = null;
			}
		}
		
		isMapScrollMode = false;
	}
	
	private void Start()
	{
		AssignLocalizeText();		
	}

	public void UpdateTutorialUI()
	{
		// Shows the panel for the current phase again if it is one of the six listed. Any other
		// phase shows nothing.
		if (TutorialManager.IsTutorial())
		{
			switch (TutorialManager.GetCurrentPhase())
			{
			case TutorialManager.Phase.Game_Tap_Ball:
				TutorialManager.Show(TutorialManager.Phase.Game_Tap_Ball);
				break;
			case TutorialManager.Phase.Game_Text_Gauge:
				TutorialManager.Show(TutorialManager.Phase.Game_Text_Gauge);
				break;
			case TutorialManager.Phase.Game_Swipe_Ball:
				TutorialManager.Show(TutorialManager.Phase.Game_Swipe_Ball);		
				break;
			case TutorialManager.Phase.Game_Create_Yaku:
				TutorialManager.Show(TutorialManager.Phase.Game_Create_Yaku);
				break;
			case TutorialManager.Phase.Game_Swipe_Yaku:
				TutorialManager.Show(TutorialManager.Phase.Game_Swipe_Yaku);
				break;
			case TutorialManager.Phase.Game_Launch_Yaku:
				TutorialManager.Show(TutorialManager.Phase.Game_Launch_Yaku);
				break;
			}
		}
	}
	
	
	void CheckTouch()
	{
		//ゲームモード以外は何もしない
		if (GameManager.GetCurrentGameMode() != GameManager.GameMode.Stage)
		{
			return;
		}
		
		Vector3 curInputPosition;
		TouchPhase phase = TouchPhase.Stationary;
		// A local copy that the mouse branch overwrites, so a mouse drag passes the one-finger
		// test below.
		int touchCount = Input.touchCount;

		// タッチ
		if (Input.touchCount > 0)
		{
			curInputPosition = Input.GetTouch(0).position;
			phase = Input.GetTouch(0).phase;
		}
		// マウス操作
		else
		{
			// Mouse fallback builds a touch phase from button events. Cursor movement outside a
			// release gives Moved, even with the button up, and then relies on mBeginTouchID for
			// filtering.
			if (Input.GetMouseButtonDown(0)) {
				phase = TouchPhase.Began;
				mTapTimer = 0.0f;
				mPrevInputPosition = Input.mousePosition;
			}
			
			if (Input.GetMouseButtonUp(0)) {
				phase = TouchPhase.Ended;
				touchCount = 0;
			}
			else if (mPrevInputPosition != Input.mousePosition) {
				phase = TouchPhase.Moved;
				touchCount = 1;
			}
			
			curInputPosition = Input.mousePosition;
		}
		
		// タッチ開始
		if (phase == TouchPhase.Began)
		{
			mIsScrolled = false;
			
			Ray ray = GUICamera.ScreenPointToRay(curInputPosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000.0f, 1 << LayerMask.NameToLayer("GUI"))) 
			{
				var piece = hit.collider.gameObject.GetComponent<PuzzlePiece>();
				if (piece != null) {
					mBeginTouchID = piece.GetID();
					
					mBeginInputPosition = curInputPosition;
					mPrevInputPosition = curInputPosition;
				}
			}
		}
		// タッチ移動
		else if (phase == TouchPhase.Moved)
		{
			Ray ray = GUICamera.ScreenPointToRay(curInputPosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000.0f, 1 << LayerMask.NameToLayer("GUI"))) 
			{
				var piece = hit.collider.gameObject.GetComponent<PuzzlePiece>();
				if (piece != null) {
					
					int curID = piece.GetID();

					// Only entering a different panel counts. Starting on 20 (x2,y3) and moving
					// into 14 (x2,y2) sends a one-step request from 20 to 14 and moves the start
					// to 14. Crossings made while an action runs are rejected by the request
					// methods, but the start id still follows the finger.
					if (mBeginTouchID != -1 && mBeginTouchID != curID)
					{
						if (Input.touchCount == 1 || touchCount == 1)
						{
							// スクロール
							if (isMapScrollMode)
							{
								SetScrollRequest(curID);
							}
							// スワイプ
							else
							{
								// 上下左右は一列のみスウィップ
								if (!isCellSliding) {
									SetCellSlideRequest(curID);
								}
							}
						}

						mBeginTouchID = curID;
						mIsScrolled = true;
						// The sound plays on every crossing, even when the request was rejected.
						SoundPool.PlaySE("SE_MOVE");
					}
				}

				mPrevInputPosition = curInputPosition;
			}
		}
		// タッチ開放
		else if (phase == TouchPhase.Ended)
		{
			Ray ray = GUICamera.ScreenPointToRay(curInputPosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000.0f, 1 << LayerMask.NameToLayer("GUI"))) 
			{
				var piece = hit.collider.gameObject.GetComponent<PuzzlePiece>();
				if (piece != null) {

					// タッチ終了位置							
					int curID = piece.GetID();
				
					// A tap needs the release on the same piece where the drag started, with no
					// crossing in between.
					if (mBeginTouchID != -1 && mBeginTouchID == curID) 
					{ 
						// Tap
						if (!mIsScrolled) 
						{
							SetTouchRequest(curID);
						}
					}
					else
					{
						// タッチ開始位置がなし、または開始位置と違う場合は何もしない
					}					
				}

				// ボタン系
				var button = hit.collider.gameObject.GetComponent<EX2D_Button>();
				if (button != null)
				{
					button.InvokeCallBack();
				}
				
				// 開始位置リセット
				mBeginTouchID = -1;
				mIsScrolled = false;
			}
		}
	}
	
	private void OnPressButtonEx(EX2D_Button button)
	{
		// チュートリアル進行中はチュートリアルへ通知
		if (TutorialManager.IsTutorial())
		{
			// The tutorial hears about every button before the name switch. Pause is then ignored
			// during the tutorial, and any name other than the two cases does nothing.
			TutorialManager.GetInstance().OnTutorialButtonPressed(button);
		}
		
		switch (button.name)
		{
		case "Pause":
			if (TutorialManager.IsTutorial())
			{
				return;
			}
			GUIManager.OpenPopup("Main_Pause", false);
			break;
			
		case "MapScroll":
			ChangeScrollMode();
			break;
		}
	}
	
	private void Update()
	{
		// Input is read before the pause and stage checks. CheckTouch filters only on game mode,
		// and each request method does its own checks.
		CheckTouch();
		
		//一時停止中は何もしない
		if (GameManager.IsPause())
		{
			return;
		}
		
		//ゲーム中のみ状態遷移処理
		if(!GameManager.IsStage())
		{
			return;
		}
		
		// Slide and scroll animations return early, so erase and gravity wait until they finish.
		if (isCellSliding)
		{
			SlideLinePieces();
			return;
		}
		if (isScrolling) 
		{
			MapScrolling();
			return;
		}
		if (isErasing) 
		{
			// Only the first erased cell of this pass gets the callback. That gives one
			// SetLaunchRequestExtra call per erase pass, even though every effect carries a
			// payload.
			bool effectShown = false;

			isErasing = false;
			for (int i = 0; i < 6; ++i)
			{
				for (int j = 0; j < 6; ++j)
				{
					// Colour 0 marks a cell cleared by the logic. Its former colour comes from
					// Cell.GetLast.
					if ((Cell.Get(i + cellOffsetX, j + cellOffsetY)) == 0) 
					{
						int index = j * 6 + i;

						if (index < 36)
						{
							int panelType = Cell.GetLast(i + cellOffsetX, j + cellOffsetY);
							int hand = Logic.GetCurrentHand();
							
							bool isYaku = false;
							bool isHandExists = false;
							bool isEnableBonus = false;
														
							int typeID = panelType;
							
							// Values of 11 and up are treated as hand pieces. Their effect index
							// is shifted down by PuzzleLogic.SP_BLOCK_INDEX.
							if (panelType >= 11)
							{
								isYaku = true;
								typeID = panelType - PuzzleLogic.SP_BLOCK_INDEX;

								if (hand < 0)
								{
									isEnableBonus = true;
								}
								else
								{
									isHandExists = FireworksStatus.IsUnlocked(hand);
									if (!isHandExists)
									{
										isEnableBonus = true;
									}
								}
								
							}
							
							FireLauncher.Category cat = FireLauncher.Category.Normal;
							
							// Unlocked hand gives Special, with the hand as type. Negative or
							// locked hand gives Failed, with type 0. An ordinary piece gives
							// Normal, with its colour minus 1.
							cat = ( ( isYaku && isHandExists ) ? FireLauncher.Category.Special
							       : ( isYaku && isEnableBonus ) ? FireLauncher.Category.Failed
							       : FireLauncher.Category.Normal );
							
							int typeIDForSpecial = ( ( isYaku && isHandExists ) ? hand
							       : ( isYaku && isEnableBonus ) ? 0
							       : panelType - 1 );							
							
							// The effect is placed at the icon's position before the icon is
							// destroyed a few lines below.
							GameObject effect = (GameObject)Instantiate(PanelEraseEffect[typeID - 1], Icons[index].transform.position, Quaternion.identity);
							SplitParticleSpreader splitParticleSpreader = effect.GetComponent<SplitParticleSpreader>();
							
							splitParticleSpreader.ParentObject = Panels[(i + j * 6)].transform;


							if (!effectShown)
							{
								splitParticleSpreader.CallBackBeforeDestroy  = gameObject;
								splitParticleSpreader.CallBackMathod = "SetLaunchRequestExtra";
								effectShown = true;
							}

							// Every effect carries the category, type and connected count the
							// launch callback needs.
							splitParticleSpreader.Payload = new SplitParticleSpreader.CallBackPayLoad(cat, typeIDForSpecial, Logic.GetCurrentConnectedCount());

							splitParticleSpreader.StartRequest();

							// Called once per erased cell, so the last cell in this pass decides
							// the bear's animation.
							SetKumaAnimationRequest(typeID);
						
							Destroy(Icons[index]);
							Icons[index] = null;
						}
					}
					
					//プラスなら別の色に切り替え
					if ((Cell.GetMask(i + cellOffsetX, j + cellOffsetY) & PuzzleCell.MASK_YAKU) == PuzzleCell.MASK_YAKU) 
					{	
						int index = j * 6 + i;
						Vector3 pos = Icons[index].transform.position;
						Destroy(Icons[index]);
						Icons[index] = null;
						Icons[index] = (GameObject)Instantiate(IconPrefabs[Cell.Get(i + cellOffsetX, j + cellOffsetY) -1], pos, Quaternion.identity);
						Icons[index].transform.parent   = Panels[(i + j * 6)].transform;

						Icons[index].transform.localPosition = new Vector3(0,0,-10.0f);
					}
						
				}
			}
			
			// After the erase pass, control goes back to the logic, which owns the next step.
			Logic.SetMoveRequest();
			return;
		}
		
		if (isMoving) 
		{
			isMoving = false;
			
			//落下アニメーション準備
			for (int i = 0; i < 6; ++i)
			{
				for (int j = 0; j < 6; ++j)
				{
					// A distance of 0 means the piece stays put. Pieces fall toward lower row
					// indices.
					int moveDistance = Logic.GetMoveMap(i + cellOffsetX, j + cellOffsetY);
					if (moveDistance > 0)	//0は落ちない、-1は画面外（ありえない）
					{
						int moveFromIndex = (j) * 6 + i;
						// The destination is distance rows lower. A piece at (2,4) falling 2 goes
						// from slot 26 to slot 14.
						int moveToIndex   = (j) * 6 + i - moveDistance * 6;
						
						if (moveToIndex < 0)
						{
							//画面外（ありえないはず）
							Icons[moveFromIndex] = null;
							BeforeIconTransforms[moveToIndex] = null;
							AfterIconTransforms[moveToIndex]  = null;
						}
						else
						{
							// Animation data is keyed by the destination slot, which now owns the
							// icon. The icon is put back on its old panel so it starts from there.
							BeforeIconTransforms[moveToIndex] = Panels[moveFromIndex].transform;
							AfterIconTransforms[moveToIndex] = Panels[moveToIndex].transform;
	
							Icons[moveToIndex] = Icons[moveFromIndex];
							Icons[moveFromIndex] = null;
						
							Icons[moveToIndex].transform.parent = Panels[moveFromIndex].transform;
							Icons[moveToIndex].transform.localPosition = new Vector3(0,0,-10.0f);
						}
					}
				}
				
				//上以外は対応マスが空かどうかを確認
				int distance = Logic.GetMoveMap(i + cellOffsetX, PuzzleCell.STAGE_DISP_Y + cellOffsetY);
				if (distance > 0)	//0は特に処理しない（配置済みを配置しない）
				{
					// New pieces fill the top rows, from 5 downward. A distance of 2 in column 3
					// fills slots 33 and 27, both starting at SpawnPoints[3].
					for (int k = 0; k < distance; ++k)
					{
						//SpawnPoints
						int spawnPointIndex = i;
						int spawnDropIndex = (5 - k);
						int spawnIndex = (spawnDropIndex) * 6 + spawnPointIndex;

						// Cell already holds the post-drop colours, so these are the pieces that
						// will land there.
						int color = Cell.Get(spawnPointIndex + cellOffsetX, spawnDropIndex + cellOffsetY);
						Icons[spawnIndex] = (GameObject)Instantiate(IconPrefabs[color - 1], SpawnPoints[spawnPointIndex].position, Quaternion.identity);
						
						Icons[spawnIndex].transform.parent = SpawnPoints[spawnPointIndex];
						Icons[spawnIndex].transform.localPosition = new Vector3(0,0,-10.0f);

						BeforeIconTransforms[spawnIndex] = SpawnPoints[spawnPointIndex];
						AfterIconTransforms[spawnIndex]  = Panels[spawnIndex].transform;
					}
				}
			}
			
			//まとめて落下アニメーション開始
			PrepareDropUpperPieces();
			return;
		}
		else
		{
			//落下アニメーション
			if (isDropUpper)
			{
				DropUpperPieces();
			}
			
		}
		
		// 満足度ゲージが満タンになったら「おッさん出現フラグセット」
		if (EL_Singleton<GaugeController2>.GetInstance().GetValue() == EL_Singleton<GaugeController2>.GetInstance().MaxValue)
		{
			Logic.SetAudienceAppeared();
		}

	}
	
	private void LateUpdate()
	{
		//一時停止中は何もしない
		if (GameManager.IsPause())
		{
			return;
		}
		
		//ゲーム中のみ状態遷移処理
		if(!GameManager.IsStage())
		{
			return;
		}

		//リザルト中は何もしない
		if (GameManager.IsResult())
		{
			return;
		}
		
		if (isFinishing)
		{
			// Consuming the finish flag is what lets taps, slides and scrolls be accepted again.
			isFinishing = false;
			
			isActionRequested = false;
		}
		
		// In time mode seconds count down here. Turn mode lowers the count in CheckFinish.
		if (Property.USE_TIME)
		{
			// タイムアップまでの時間を計算
			elapsedPlayTime += Time.deltaTime;
			PlayTimeLeft = PlayTime - elapsedPlayTime;
		
			CheckTurn();			
		}
		else
		{
			CheckTurn();
		}

		// 満足度ゲージスコア更新
		if (pleasure != null) 
		{
			pleasureValue = pleasure.GetPleasureScore();
			
			if (TutorialManager.IsTutorial())
			{	
				// During the Game_Text_Manzoku tutorial phase, any score change fills the gauge
				// completely instead of showing the score.
				if (TutorialManager.GetCurrentPhase() == TutorialManager.Phase.Game_Text_Manzoku)
				{
					if (pleasure.isValueChanged())
					{
						pleasureGaugeController.SetValue(pleasureGaugeController.MaxValue);
					}
				}
				else
				{
					if (pleasure.isValueChanged())
					{
						pleasureGaugeController.SetValue(pleasure.GetPleasureScore());
					}
				}
			}
			else
			{
				if (pleasure.isValueChanged() && pleasureGaugeController != null)
				{
					pleasureGaugeController.SetValue(pleasure.GetPleasureScore());
				}
			}
		}
		
		// Runs last, after turns and the gauge are up to date.
		CheckFinish();
	}
	
	
	private void CheckFinish()
	{
		// Ceiling rounding means 0.3 left counts as 1, so the end triggers only at exactly 0.
		int remainTimeInt = Mathf.CeilToInt(PlayTimeLeft);

		if (!Property.USE_TIME && GameManager.GetCurrentGameMode() == GameManager.GameMode.Stage)
		{
			// Turn mode ends on zero turns left, or on satisfaction once a drop has finished. It
			// does not end while a result is already showing.
			if (remainTimeInt == 0 || (VipperManager.GetInstance().IsSatisfied() && isMoved))
			{
				if (!GameManager.IsResult())
				{
					if (VipperManager.GetInstance().IsSatisfied())
					{
						VipperManager.GetInstance().ShowKiraKiraParticle();
					}
					
					GameManager.RequestStageEnd();
				}
			}
		}
		
		// The turn raised by an action is taken here, after the end check, so reaching zero ends
		// the stage on the next frame.
		if (useTurn)
		{
			useTurn = false;
			
			PlayTimeLeft --;

			TimeText.text = Mathf.CeilToInt(PlayTimeLeft).ToString();
			
			// Plays the warning once, when 50 turns remain.
			if (Mathf.CeilToInt(PlayTimeLeft) == 50)
			{
				SoundPool.PlaySE("SE_TURN_WARNING");
			}
		}

	}
	
	
	private void CheckTurn()
	{
		int remainTimeInt = Mathf.CeilToInt(PlayTimeLeft);

		// With redTurn at 100, the switch happens when 99 remain.
		if (!isRedTurn && remainTimeInt < redTurn) 
		{
			isRedTurn = true;
			
			RedTimeText.gameObject.SetActiveRecursively(true);
			BlueTimeText.gameObject.SetActiveRecursively(false);
			TimeText = RedTimeText;

			TimeText.text = Mathf.CeilToInt(PlayTimeLeft).ToString();
		}
		
		
		//タイム切り替わりパンチ
		if (remainTimeInt != punchedTurn && (remainTimeInt % 10 == 0 || (isRedTurn && remainTimeInt % 5 == 0))) 
		{
			punchedTurn = remainTimeInt;
			TimeText.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			
			iTween.PunchScale(TimeText.gameObject, iTween.Hash("name","TurnAnim","x", 1.8f ,"y", 1.8f, "time", 0.9f));
		}
	}
	
	
	private void ChangeScrollMode()
	{
		// Flips how CheckTouch reads a drag: as a map scroll, or as a line slide.
		isMapScrollMode = !isMapScrollMode;
	}
	
	
	/// <summary>
	/// Each slot starts at its own panel and heads for the panel moveX, moveY away. Icons whose
	/// target leaves the 6×6 window are destroyed now. With moveX = 1, column 5 disappears and the
	/// other columns shift right by one.
	/// </summary>
	private void PrepareMapScrolling(int moveX, int moveY, int touchId)
	{
		isScrolling = true;
		scrollMovingTime = 0.0f;
		
		Debug.LogWarning("MX=" + moveX + "  MY=" + moveY + "  TID=" + touchId);
		
		for (int i = 0; i < 6; ++i) 
		{
			for (int j = 0; j < 6; ++j) 
			{
				int beforeIconX = j + moveX;
				int beforeIconY = i + moveY;
				
				Debug.Log("FROM[" + j + "," + i + "]TO[" + beforeIconX + "," + beforeIconY + "]");

				BeforeIconTransforms[(j) + (i) * 6] = Panels[(j) + (i) * 6].transform;
				
				Transform t = null;
				
				bool isErase = false;
				
				if (beforeIconX < 0) {isErase = true;}
				if (beforeIconX >= 6) {isErase = true;}
				if (beforeIconY < 0) {isErase = true;}
				if (beforeIconY >= 6) {isErase = true;}
				
				if (!isErase) 
				{
					t = Panels[(beforeIconX) + (beforeIconY) * 6].transform;
				} 
				else {
					
					//画面から出たのは消える
					t = null;
					
					Destroy(Icons[(j) + (i) * 6]);
					Icons[(j) + (i) * 6] = null;
				}
				
				AfterIconTransforms[(j) + (i) * 6] = t;
				
			}
		}
	}
	
	private void MapScrolling()
	{
		scrollMovingTime += Time.deltaTime;
		
		// After 0.2 seconds, scaled by timeScale, every icon is rebuilt from Cell at the new
		// offset. The logic is then told about the new window.
		if (scrollMovingTime > 0.2f * Time.timeScale)
		{
			isScrolling = false;
			
			Debug.Log("SCROLL REQ   X=" + cellOffsetX + "  Y=" + cellOffsetY);
			
			int pieceCount = 6 * 6;
			for (int i = 0; i < pieceCount; ++i) 
			{
				Destroy(Icons[i]);
				Icons[i] = null;
			
				int x = i % 6;
				int y = i / 6;
				
				int color = Cell.Get(x + cellOffsetX, y + cellOffsetY);
				
				Icons[i] = (GameObject)Instantiate(IconPrefabs[color - 1]);
				Icons[i].transform.parent = Panels[i].transform;
				Icons[i].transform.localPosition = new Vector3(0,0,-10.0f);
				
				BeforeIconTransforms[(i)] = null;
				AfterIconTransforms[(i)] = null;
			}
			
			Logic.SetActiveGridMap(cellOffsetX, cellOffsetY);
		}
		else
		{
			for (int i = 0; i < 6 * 6; ++i) 
			{
				if ((BeforeIconTransforms[(i)] != null) && (AfterIconTransforms[(i)] != null)) 
				{
					float beforeX = BeforeIconTransforms[(i)].position.x;
					float afterX = AfterIconTransforms[(i)].position.x;
					float beforeY = BeforeIconTransforms[(i)].position.y;
					float afterY = AfterIconTransforms[(i)].position.y;
					
					if ((Icons[(i)] != null)) 
					{
						Vector3 pos = Icons[i].gameObject.transform.position;
						
						// Moves straight between the two panels by elapsed fraction. Icons without
						// a target were already destroyed and are skipped.
						float xPos = Mathf.Lerp(beforeX, afterX, scrollMovingTime / 0.2f);
						float yPos = Mathf.Lerp(beforeY, afterY, scrollMovingTime / 0.2f);
						
						pos.x = xPos;
						pos.y = yPos;
						
						Icons[i].gameObject.transform.position = pos;
					}
				}
			}
		}
	}
	
	private void PrepareSlideLinePieces(int touchId)
	{
		isCellSliding = true;
		slideMovingTime = 0.0f;
		
		// For a vertical slide oy is the column x. For a horizontal one it is the first slot of
		// the row.
		int size = cellSlideVertical ? PuzzleCell.STAGE_DISP_Y : PuzzleCell.STAGE_DISP_X;
		int px  = touchId % 6;
		int py  = touchId / 6;
		int oy = cellSlideVertical ? px : py * size;
		
		if (cellSlideVertical) 
		{
			for (int i = 0; i < size; ++i) 
			{
				int pieceCount = 6 * 6;
				int pidx = oy + i * 6;
				// Wraps the target row in the column. For column 2 with count -1, row 0 gives -4,
				// then 40 through the first fix, then 36 - 4 = 32, which is row 5. The icon
				// leaving the top comes in at the bottom.
				int vidx = (6 * (i + cellSlideCount) + oy) % pieceCount;
				int rawIdx = 6 * (i + cellSlideCount) + oy;

				if (vidx < 0)
				{ 
					vidx = pieceCount - vidx;
				}
			
				if (vidx > pieceCount) 
				{
					vidx = pieceCount - Mathf.Abs(rawIdx);
				}
			
				BeforeIconTransforms[(pidx)] = Panels[(pidx)].transform;
				AfterIconTransforms[(pidx)]  = Panels[(vidx)].transform;
				
				//移動先が元と異なる場合
				if (pidx != vidx) {
					// Only slots that really change are marked for the end-of-slide clip.
					slidingPanel[(vidx)] = true;
				}
			}
		} 
		else 
		{
			int endx = oy + 6 - 1;
			for (int i = 0; i < size; ++i) 
			{
				BeforeIconTransforms[oy + i] = Panels[(oy + i)].transform;
				
				// Wraps within the row. For row 3 (slots 18–23) with count 2, slot 22 goes to 24
				// and wraps to 18. With count -1, slot 18 gives 17, whose remainder 5 maps it to
				// 23.
				int n = oy + cellSlideCount + i;
				int over = n % 6;
				if (n < oy) 
				{
					n = (over > 0) ? oy + over : endx + over + 1;
				} 
				else if (n > endx) 
				{
					n = oy + over;
				}
			
				AfterIconTransforms[(oy + i)] = Panels[(n)].transform;

				//移動先が元と異なる場合
				if (oy + i != n) {
					slidingPanel[(n)] = true;
				}
			}
		}

	}
	
	private void SlideLinePieces()
	{	
		slideMovingTime += Time.deltaTime;

		const int PIECE_COUNT = 6 * 6;
		
		// After 0.2 seconds, scaled, all icons are rebuilt from Cell, which SetLineSwap has
		// already updated.
		if (slideMovingTime > 0.2f * Time.timeScale)
		{	
			for (int i = 0; i < PIECE_COUNT; ++i) 
			{
				Destroy(Icons[i]);
				Icons[i] = null;
				
				BeforeIconTransforms[(i)] = null;
				AfterIconTransforms[(i)] = null;
				
				int x = i % 6;
				int y = i / 6;
				
				int color = Cell.Get(x + cellOffsetX, y + cellOffsetY);
				
				Icons[i] = (GameObject)Instantiate(IconPrefabs[color - 1]);
				Icons[i].transform.parent = Panels[i].transform;
				Icons[i].transform.localPosition = new Vector3(0, 0, -10.0f);
				
				// 演出
				bool positive = (cellSlideCount>0);
				// Moved icons play clip 1 for a positive slide and clip 0 for a negative one.
				// Icons with fewer than two clips stay still.
				if (slidingPanel[i])
				{
					var iconAnimation = Icons[i].GetComponent<exSpriteAnimation>();
					
					if (iconAnimation != null && iconAnimation.animations.Count >= 2)
					{
						string clip = iconAnimation.animations[positive ? 1 : 0].name;
						
						iconAnimation.Play(clip);
					}
				}
				slidingPanel[i] = false;
			}

			isCellSliding = false;
			
			slideMovingTime = 0.0f;
			
			// The turn for a slide is taken only here, once the animation is done. The logic is
			// then asked to check the board.
			Logic.SetClearRequest();
			
			if (!Property.USE_TIME)
			{
				useTurn = true;
				TimeText.text = Mathf.CeilToInt(PlayTimeLeft).ToString();
			}
			
		}
		else
		{
			for (int i = 0; i < PIECE_COUNT; ++i) 
			{
				if ((BeforeIconTransforms[(i)] != null) && (AfterIconTransforms[(i)] != null)) 
				{
					float before = cellSlideVertical ? BeforeIconTransforms[(i)].position.y : BeforeIconTransforms[(i)].position.x;
					float after  =  cellSlideVertical ? AfterIconTransforms[(i)].position.y : AfterIconTransforms[(i)].position.x;

					Vector3 pos = Icons[i].gameObject.transform.position;
					
					// Wrapped icons glide across the whole line rather than leaving at one edge.
					// Within 5 units of the target they snap onto it.
					float val = Mathf.Lerp(before, after, slideMovingTime / 0.2f);
				
					if (cellSlideVertical) {
						pos.y = val;
						
						if (Mathf.Abs(pos.y - after) < 5.0f) {
							pos = AfterIconTransforms[(i)].position;
						}
					} else {
						pos.x = val;
						
						if (Mathf.Abs(pos.x - after) < 5.0f) {
							pos = AfterIconTransforms[(i)].position;
						}
					}
						
					Icons[i].gameObject.transform.position = pos;
				}
			}
		}
	}

	private void PrepareDropUpperPieces()
	{
		isDropUpper = true;
		movingTimeDelta = 0.0f;
	}
	
	private void DropUpperPieces()
	{
		movingTimeDelta += Time.deltaTime;
		
		// After 0.5 seconds, scaled, every slot is expected to hold an icon. Each icon is settled
		// on its own panel and the animation data is cleared.
		if (movingTimeDelta > 0.5f * Time.timeScale)
		{
			const int PIECE_COUNT = 6 * 6;
			
			for (int i = 0; i < PIECE_COUNT; ++i) 
			{
				if (Icons[i] == null)
				{
					Debug.LogError("ERR index=" + i);
				}
				
				Icons[i].transform.parent = Panels[i].transform;
				Icons[i].transform.localPosition = new Vector3(0,0,-10.0f);

				BeforeIconTransforms[i] = null;
				AfterIconTransforms[i]  = null;
			}
			
			isDropUpper = false;
			
			//明示的にセットしないと落ちてきた結果から「あとまわし状態(isRemainningPiece)」
			//盤面に残り続けて、算出されない。
			isMoved = true;
			
			Logic.SetClearRequest();
		}
		else
		{
			
			for (int i = 0; i < 6 * 6; ++i) 
			{
				if ((BeforeIconTransforms[(i)] != null) && (AfterIconTransforms[(i)] != null)) 
				{
					float before = BeforeIconTransforms[(i)].position.y;
					float after  = AfterIconTransforms[(i)].position.y;
					
					Vector3 pos = Icons[i].gameObject.transform.position;
					
					// Eases downward over 0.85 seconds, scaled. Once the icon reaches or passes
					// the target height, it snaps onto the target panel.
					float val = Easing.Cubic.EaseIn(movingTimeDelta * Time.timeScale, before, after < 0 ? after : -after, 0.85f * Time.timeScale, true);
					pos.y = val;
					
					if (pos.y <= after) {
						pos = AfterIconTransforms[(i)].position;
					}
					
					Icons[i].gameObject.transform.position = pos;
				}
			}
		}
	}
	
	public void SetTouchRequest(int touchId) 
	{
		//一時停止中は何もしない
		if (GameManager.IsPause())
		{
			return;
		}
		
		//ゲーム中のみ状態遷移処理
		if(!GameManager.IsStage())
		{
			return;
		}
		
		int px = touchId % 6;
		int py = touchId / 6;
		
		// Folds the window offset into the id sent to the logic. With offset (1,2), slot 8 (x2,y1)
		// gives 12 + 2 + 8 = 22.
		int boardTouchId = (6 * cellOffsetY) + ((py + 1) * cellOffsetX) + touchId;

		// チュートリアル時は指定された位置のみ操作可能
		if (!CheckTutorialTouchControl(touchId))
		{
			return;
		}
		
		if (TutorialManager.IsTutorial())
		{
			// The tap that shows the Manzoku panel sets showVipTutorial, so that tap leaves the
			// panel up and the next tap hides it.
			if (TutorialManager.GetCurrentPhase() == TutorialManager.Phase.Game_Text_Manzoku && !showVipTutorial)
			{
				TutorialManager.Hide();
			}
			showVipTutorial = false;
		}
		
		
		// 動作中には反応しない
		if (isActionRequested)
		{
			return;
		}
		
		isActionRequested = true;
		
		// The turn is used only by a tap that the tutorial and busy checks let through.
		if (!Property.USE_TIME)
		{
			useTurn = true;
			TimeText.text = Mathf.CeilToInt(PlayTimeLeft).ToString();
		}
		
		Logic.SetTouchRequest(boardTouchId, px + cellOffsetX, py + cellOffsetY);
	}

	private bool CheckTutorialTouchControl(int touchId)
	{
		// チュートリアル以外
		if (!TutorialManager.IsTutorial()) 
		{
			return true;
		}
				
		// チュートリアル中
		switch (TutorialManager.GetCurrentPhase())
		{
		// Each phase accepts only its listed slots. An accepted tap advances the phase and shows
		// the next panel. Phases not listed reject every tap.
		case TutorialManager.Phase.Game_Tap_Ball:
			if (touchId == 26 || touchId == 27 || touchId == 32)
			{
				TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Tap_Ball);
				TutorialManager.Show(TutorialManager.Phase.Game_Text_Gauge, 3.0f);
				return true;
			}
			else
			{
				return false;
			}
		case TutorialManager.Phase.Game_Text_Yaku:
			if (touchId == 15)
			{
				TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Text_Yaku);
				TutorialManager.Show(TutorialManager.Phase.Game_Create_Yaku);
				return true;
			}
			else
			{
				return false;
			}
			
		case TutorialManager.Phase.Game_Create_Yaku:
			if (touchId == 28)
			{
				TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Create_Yaku);
				TutorialManager.Show(TutorialManager.Phase.Game_Swipe_Yaku);
				return true;
			}
			else
			{
				return false;
			}
		
		case TutorialManager.Phase.Game_Launch_Yaku:
			if (touchId == 16)
			{
				TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Launch_Yaku);
				TutorialManager.Show(TutorialManager.Phase.Game_Text_Manzoku);
				showVipTutorial = true;
				return true;
			}
			else
			{
				return false;
			}
		case TutorialManager.Phase.Game_Text_Manzoku:
			return true;
			
		}
		return false;
	}
		
	public void SetCellSlideRequest(int touchId)
	{
		//アクション中は何もしない
		if (isCellSliding)
		{
			return;
		}
		
		//左右計算
		int beginX = mBeginTouchID % 6;
		int beginY = mBeginTouchID / 6;
		
		int endX = touchId % 6;
		int endY = touchId / 6;
		
		int cx = endX - beginX;
		int cy = endY - beginY;
		
		// Ties go vertical. From 20 (2,3) to 14 (2,2), cx is 0 and cy is -1, giving a vertical
		// slide of -1.
		cellSlideVertical = (Mathf.Abs(cy) >= Mathf.Abs(cx));
		
		cellSlideCount = cellSlideVertical ? cy : cx;

		// チュートリアル時は指定された位置のみ操作可能
		if (!CheckTutorialSlideControl(mBeginTouchID, touchId, cx, cy))
		{
			return;
		}
		
		if (isActionRequested)
		{
			return;
		}
		
		isActionRequested = true;
		
		// The logic swaps the line first. PrepareSlideLinePieces only sets up the visuals, and the
		// turn is taken when the slide animation ends.
		Logic.SetLineSwap(cellOffsetX, cellOffsetY, touchId, cellSlideCount, this.cellSlideVertical);
		
		PrepareSlideLinePieces(touchId);
	}
	
	private bool CheckTutorialSlideControl(int fromID, int toID, int moveX, int moveY)
	{
		
		// チュートリアル以外
		if (!TutorialManager.IsTutorial()) 
		{
			return true;
		}
				
		// チュートリアル中
		switch (TutorialManager.GetCurrentPhase())
		{
		case TutorialManager.Phase.Game_Swipe_Ball:
			if (fromID == 20 && toID == 14)
			{
				TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Swipe_Ball);
				TutorialManager.Show(TutorialManager.Phase.Game_Text_Yaku);
				return true;
			}
			else
			{
				return false;
			}
		case TutorialManager.Phase.Game_Swipe_Yaku:
			// Allows the two steps 28→22 and 22→16. The tutorial advances after the second
			// accepted step.
			if ((fromID == 28 && toID == 22) || (fromID == 22 && toID == 16))
			{
				moveSum --;
				if (moveSum == -2)
				{
					TutorialManager.SetNextPhase(TutorialManager.Phase.Game_Swipe_Yaku);
					TutorialManager.Show(TutorialManager.Phase.Game_Launch_Yaku);
				}
				
				return true;
			}
			else
			{
				return false;
			}
		case TutorialManager.Phase.Game_Text_Manzoku:
			return true;
		}
		return false;
	}
	
	
	
	public void SetScrollRequest(int touchId)
	{
		Debug.Log("SetScrollRequest " + touchId);
		
		//アクション中は何もしない
		if (isScrolling)
		{
			return;
		}
		if (isActionRequested)
		{
			return;
		}
		
		isActionRequested = true;

		if (!Property.USE_TIME)
		{
			useTurn = true;
			TimeText.text = Mathf.CeilToInt(PlayTimeLeft).ToString();
		}
		
		//左右計算
		int beginX = mBeginTouchID % 6;
		int beginY = mBeginTouchID / 6;
		
		int endX = touchId % 6;
		int endY = touchId / 6;
		
		int cx = endX - beginX;
		int cy = endY - beginY;
		
		// The window moves against the drag, so the content follows the finger. Dragging one
		// column right lowers cellOffsetX by 1.
		cellOffsetX += -cx;
		cellOffsetY += -cy;
		
		//範囲
		bool isScrollApply = true;
		// A move out of range is clamped back into range and is not animated.
		if (cellOffsetX < 0 || cellOffsetX > maxCellOffsetX ||
		    cellOffsetY < 0 || cellOffsetY > maxCellOffsetY) {
			isScrollApply = false;
		}

		//スクロール限界範囲
		cellOffsetX = Mathf.Max(0, Mathf.Min(maxCellOffsetX, cellOffsetX));
		cellOffsetY = Mathf.Max(0, Mathf.Min(maxCellOffsetY, cellOffsetY));
		
		if (isScrollApply)
		{
			//MapScrolling
			PrepareMapScrolling(cx, cy, touchId);
		}
		else
		{
			// Nothing moves, so the action ends here and takes no turn.
			isActionRequested = false;
			useTurn = false;
		}
	}

	public void SetEraseRequest()
	{
		isErasing = true;
	}
	
	public void SetMoveRequest()
	{
		isMoving = true;
	}
	
	public void SetFinishRequest()
	{
		isFinishing = true;
	}
	
	//くまちゃんアニメーション
	public void SetKumaAnimationRequest(int index)
	{
		// Colours 1 to 4 pick a colour clip. Any other index keeps the blue default, so a clip
		// always plays.
		string nextAnimation = "Kuma_FireLaunch_Blue";
		
		if (index == 1)
		{
			nextAnimation = "Kuma_FireLaunch_Blue"; 
		}
		else if (index == 2)
		{
			nextAnimation = "Kuma_FireLaunch_Green";
		}
		else if (index == 3)
		{
			nextAnimation = "Kuma_FireLaunch_Orange";
		}
		else if (index == 4)
		{
			nextAnimation = "Kuma_FireLaunch_Purple";
		} 
		
		if (nextAnimation != string.Empty)
		{
			kumaAnimation.Play(nextAnimation);
		}
	}
	
	//打ち上げ連絡
	public void SetLaunchRequest(int index)
	{
		if (launcher != null)
		{
			launcher.Launch(0);
		}
	}
	
	/// <summary>
	/// Called by name through the CallBackMathod string set in the erase pass, so renaming it
	/// breaks that link. Special always fires a single shot without the extra flag. Failed always
	/// fires 10 shots with it.
	/// </summary>
	public void SetLaunchRequestExtra(SplitParticleSpreader.CallBackPayLoad payload)
	{
		if (launcher != null)
		{
			if (payload.FireCategory == FireLauncher.Category.Special || payload.FireCategory == FireLauncher.Category.Normal)
			{
				int launchCount = 1;
				if(payload.FireCategory == FireLauncher.Category.Normal)
				{
					// Normal fireworks scale with the connected count: 1 shot, 5 from GREAT, 10
					// from FEVER. A count of 1 launches without the extra flag.
					if (payload.Count >= PuzzleLogic.CONNECTED_BLOCK_GREAT)
					{
						launchCount = 5;
					}
					if (payload.Count >= PuzzleLogic.CONNECTED_BLOCK_FEVER)
					{
						launchCount = 10;
					}
				}
				
				launcher.Launch(payload.FireCategory, payload.TypeID, launchCount, launchCount == 1 ? false : true);
			}
			else if(payload.FireCategory == FireLauncher.Category.Failed)
			{
				launcher.Launch(FireLauncher.Category.Failed,0,10,true);
			}
		}
	}

	public void SetGoodCutinRequest(int type, int count, int cellX, int cellY)
	{
		// cellX and cellY are visible-slot coordinates from 0 to 5, mapped to panel y * 6 + x.
		EffectManager.GenerateGoodEffect(type, count, Panels[cellY * 6 + cellX].transform); 
	}

	public void SetFireworksNameCutinRequest(string name, int cellX, int cellY)
	{
		EffectManager.GenerateFireworksNameCutin(name, this.transform, Panels[cellY * 6 + cellX].transform.position);
		
	}
	
	public float GetPlayTimeLeft()
	{
		return PlayTimeLeft;
	}
	
	public float GetPreasureScore()
	{
		// Returns -1 outside a stage.
		if (GameManager.IsStage())
		{
			return pleasure.GetPleasureScore();
		}
		return -1.0f;
	}
	
	public void AssignLocalizeText()
	{
		// Filled once from Start with the current language strings.
		ScoreLabel.text = GameString.GetString("GAME_UI_SCORE");
		TimeLabel.text  = GameString.GetString("GAME_UI_TIME");
		SatisfyLabel.text = GameString.GetString("GAME_UI_SATISFY");
	}
	
	void AdjustUIPosition()
	{
		// Puts the score sprite at the top centre of the GUI camera's screen, 500 units deep.
		Vector3 pos = GUICamera.ScreenToWorldPoint(new Vector3(GUICamera.GetScreenWidth()/2.0f, GUICamera.GetScreenHeight(), 500));
		
		ScoreSprite.transform.position = pos;
	}
}
