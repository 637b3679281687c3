/*
 * Runs one round of the block puzzle. A tap floods out from the touched cell across equal
 * neighbours and scores the group; erasing, dropping and clearing then run as separate flag-driven
 * steps in Update. Erasing a marked group turns the chosen cells into special blocks by adding 10.
 * Tapping a special group asks PuzzleHandChecker for a firework and feeds the result into the
 * score, pleasure and the audience gauge. The steps share state through Cell's masks: MASK_ACTIVE
 * limits the search to the shown window, MASK_SEARCHED marks the group and MASK_YAKU marks cells
 * to promote. InitializeLogic must run before the first tap, and Clear must end each tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleLogic : MonoBehaviour {

	/// <summary>
	/// Each yaku value is the plain value plus SP_BLOCK_INDEX (Blue 1 + 10 = YakuBlue 11), which is
	/// how Erase promotes a cell.
	/// </summary>
	public	enum BlockType : int{
		None				= 0,
		Blue				= 1,
		Green				= 2,
		Orange				= 3,
		Purple				= 4,
		Red					= 5,
		YakuBlue			= 11,
		YakuGreen			= 12,
		YakuOrange			= 13,
		YakuPurple			= 14,
	}

	//接続基準値を調整するためのもの.
	public static	int	CONNECTED_BLOCK_ERASE	= 0;
	public static	int	CONNECTED_BLOCK_GREAT	= 0;
	public static	int	CONNECTED_BLOCK_FEVER	= 0;
	public static	int	CONNECTED_YAKU_ERASE	= 0;
	public static	int	CONNECTED_YAKU_CHANGE	= 0;
	public static	int	YAKU_CREATE_AT_FEVER	= 0;

	public static	int	BLOCK_TYPES				= 5;
	/// <summary>
	/// Update treats values 1–10 as plain blocks and any value above 10 as special.
	/// </summary>
	public	static	int	SP_BLOCK_INDEX			= 10;

	public	PuzzleUIController	UI;
	private int					BlockTypes = BLOCK_TYPES;
	public	PuzzleCell			Cell;
	public	PleasureScore		Pleasure;
	public	PuzzleHandChecker	HandChecher;

	public	GameObject			SpecialAudienceObject;
	private	SpecialAudienceList	AudienceList;
	private	SpecialAudience		CurrentAudience;
	private	bool				audienceAppeared;
	private	int					audienceID;
	private	int					audiencePoint;
	private	int					audienceSatisfiedState;

	private	int					currentConnected;
	private	int					currentHand;

	public	GameObject			MissionListObject;
	public	GameObject			GameScoreObject;
	private	GameScores			GameScore;

	/// <summary>
	/// After Move, holds for each surviving cell how many searched cells lay below it in its
	/// column, i.e. how far it fell; Clear zeroes it.
	/// </summary>
	public	int[,] MoveMap	= new int[PuzzleCell.STAGE_SIZE_X, PuzzleCell.STAGE_STOCK_Y];
	
	private int			lastTapType	= -1;
	public	int			TouchId		= -1; /* Left(0~5) and Bottom(6~11) */
	public	int			TouchCellX	= -1;
	public	int			TouchCellY	= -1;

	private bool		isEraseRequested;
	private bool		isMoveRequested;
	private bool		isClearRequested;
	/// <summary>
	/// Set when a touch is taken and reset only by Clear, so Update ignores further touches until
	/// the current tap has finished.
	/// </summary>
	private bool		TouchGuard;

	private	bool		isEraseRequestedSpecial;

	private	int			sameTypeChain;
	private	int			tapCombo;

	/// <summary>
	/// Thresholds go into the static fields first because Update and the score methods read them.
	/// HandChecher is not looked up here, so it must already be assigned. Its tables are rebuilt
	/// here so that unlock changes made since Start are seen.
	/// </summary>
	public void InitializeLogic () {
		CONNECTED_BLOCK_ERASE	= Parameters.PuzzleSysParameter.NormalConnectedBlockErase;
		CONNECTED_BLOCK_GREAT	= Parameters.PuzzleSysParameter.NormalConnectedBlockGreat;
		CONNECTED_BLOCK_FEVER	= Parameters.PuzzleSysParameter.NormalConnectedBlockFever;
		CONNECTED_YAKU_ERASE	= Parameters.PuzzleSysParameter.YakuConnectedErase;
		CONNECTED_YAKU_CHANGE	= Parameters.PuzzleSysParameter.YakuConnectedChange;
		YAKU_CREATE_AT_FEVER	= Parameters.PuzzleSysParameter.YakuCreateAtFever;


		GameScore = GameScoreObject.GetComponent<GameScores>();

		AudienceList = SpecialAudienceObject.GetComponent<SpecialAudienceList>();
		UI	= gameObject.GetComponentInChildren<PuzzleUIController>();
		Cell= gameObject.GetComponent<PuzzleCell>();

		if ( TutorialManager.IsTutorial() ) {
			Cell.InitializeTutorialCell();
		} else {
			Cell.InitializeCell( BlockTypes );
		}



		Pleasure = GameScoreObject.GetComponentInChildren<PleasureScore>();
		HandChecher.InitUnlockState();
		HandChecher.InitVerifyTable();
		TouchId = -1;
		TouchCellX = -1;
		TouchCellY = -1;
		isMoveRequested = false;
		isClearRequested = false;
		isEraseRequested = false;
		isEraseRequestedSpecial = false;
		ClearMoveMap();

		GameScore.Reset();
		InitializeAudience();
		currentConnected = 0;
		ResetScoreParameter();
	}

	private void InitializeAudience() {
		int stageID = MapStatus.GetCurrentMap();
		Stage stage = Parameters.Stages.GetStage( stageID );
		int	masterRate = stage.MasterAppearRate;

		// The roll is made before the branches, so it happens even when an earlier branch wins;
		// only the fourth branch reads it.
		bool isMasterAppear = Util.dice ( new int[] { masterRate, 100 - masterRate } ) == 0;
		if ( TutorialManager.IsTutorial() ) {
			// Branches are tried in order: the tutorial takes the stage's first listed audience,
			// the post-tutorial flag takes the second, then an invite, then the random roll. The
			// first two ignore hard mode.
			int vipperID = stage.ApeearAudience[0];
			
			CurrentAudience = AudienceList.audience[vipperID];
			VipperManager.GetInstance().SetVipperID( vipperID );
			VipperManager.GetInstance().SetMaxGauge( CurrentAudience.SatisfactionPoint );
			VipperManager.GetInstance().SetBonus( CurrentAudience.Bonus );
			audienceID			= vipperID;
			audiencePoint		= 0;
			audienceSatisfiedState = 0;
			audienceAppeared	= false;
		} else if ( TutorialManager.GetFinishAndFixVip () ) {
			Debug.Log( "Finish After Tutorial" );
			TutorialManager.SetFinishAndFixVip( false );
			int vipperID = stage.ApeearAudience[1];
			
			CurrentAudience = AudienceList.audience[vipperID];
			VipperManager.GetInstance().SetVipperID( vipperID );
			VipperManager.GetInstance().SetMaxGauge( CurrentAudience.SatisfactionPoint );
			VipperManager.GetInstance().SetBonus( CurrentAudience.Bonus );
			audienceID			= vipperID;
			audiencePoint		= 0;
			audienceSatisfiedState = 0;
			audienceAppeared	= false;
		} else if ( GameManager.GetInviteInfo() >= 0 ) { //招待の強制特定は可能.
			int vipperID = GameManager.GetInviteInfo();
			
			CurrentAudience = AudienceList.audience[vipperID];

			bool isHard = GameData.GetHardModeActive();
			VipperManager.GetInstance().SetVipperID( vipperID );
			VipperManager.GetInstance().SetMaxGauge( isHard ? CurrentAudience.HardModeSatisfactionPoint : CurrentAudience.SatisfactionPoint );
			VipperManager.GetInstance().SetBonus( isHard ? CurrentAudience.HardModeBonus : CurrentAudience.Bonus );
			audienceID			= vipperID;
			audiencePoint		= 0;
			audienceSatisfiedState = 0;
			audienceAppeared	= false;

			// The invite is consumed, so the next round falls back to the other branches.
			GameManager.UnsetInvite();

		} else if ( isMasterAppear ) { //VIPが出る.
			int vipRate = Util.dice ( stage.AppearRate );
			int	vipperID = stage.ApeearAudience[vipRate];

			int honor = KumaStatus.GetHonor();
			// If the player's honor is below the picked slot's requirement, the stage's first
			// listed audience is used instead.
			if ( honor < stage.AppearLeastFireCount[vipRate] ) {
				vipperID = stage.ApeearAudience[0];
			}

			CurrentAudience = AudienceList.audience[vipperID];
			bool isHard = GameData.GetHardModeActive();
			VipperManager.GetInstance().SetVipperID( vipperID );
			VipperManager.GetInstance().SetMaxGauge( isHard ? CurrentAudience.HardModeSatisfactionPoint : CurrentAudience.SatisfactionPoint );
			VipperManager.GetInstance().SetBonus( isHard ? CurrentAudience.HardModeBonus : CurrentAudience.Bonus );
			audienceID			= vipperID;
			audiencePoint		= 0;
			audienceSatisfiedState = 0;
			audienceAppeared	= false;
			
		} else { //普通のお客
			VipperManager.GetInstance().SetVipperID ( -1 );
			CurrentAudience		= null;
			audienceID			= -1;
			audiencePoint		= 0;
			audienceSatisfiedState	= 0;
			audienceAppeared	= false;
		}
		// audienceAppeared starts false in every branch. Until SetAudienceAppeared turns it on,
		// special taps add nothing to the audience.
		GameScore.SetCurrentAudienceID( audienceID );
	}

	void Start () {
	}
	
	void Update () {
		//タッチ時はデータを保護するためにガードする.

		//タッチシーケンス+判定.
		if ( TouchId != -1 && !TouchGuard ) {
			// The guard is set first, so later frames skip this block until Clear. The cell comes
			// from fields written by SetTouchRequest.
			TouchGuard 	= true;
			
			int	x 		= TouchCellX;
			int y		= TouchCellY;
			int block	= Cell.Get( x, y );
			
			// Example: value 3 takes this plain branch and value 13 (3 + 10) takes the special
			// one; 0 is an empty cell and takes neither.
			if ( 0 < block && block <= SP_BLOCK_INDEX ) {
				
				int chain	= EraseMark(x, y, block);
				currentConnected = chain;
				// Scoring runs before the threshold check; CalculateScore itself resets the combo
				// when the chain is too short.
				CalculateScore( block, chain );
				
				if ( chain >= CONNECTED_BLOCK_ERASE ) {
					
					// When both thresholds are met, the touched cell is marked here first.
					// ExtendChangeMark skips marked cells, so it adds YAKU_CREATE_AT_FEVER - 1
					// others, for that total.
					if ( chain >= CONNECTED_YAKU_CHANGE ) {
						//演出上点灯する.
						Cell.SetMask( x, y , PuzzleCell.MASK_YAKU );
					}

					if ( chain >= CONNECTED_BLOCK_FEVER ) {
						//残りの場所の点灯.
						ExtendChangeMark( YAKU_CREATE_AT_FEVER - 1 );
					}
					
					// The higher threshold is checked first, so a chain that meets both gets grade
					// 2.
					int grade = 0;
					if ( chain >= CONNECTED_BLOCK_FEVER ) {
						grade = 2;
					} else if ( chain >= CONNECTED_BLOCK_GREAT ) {
						grade = 1;
					} else {
						grade = 0;
					}

					UI.SetGoodCutinRequest( grade, chain, x, y );

					SetEraseRequest();
				} else {
					Clear();
				}

			} else if ( block > SP_BLOCK_INDEX ) {

				// Unlike the plain path, scoring returns the firework index, which is kept in
				// currentHand for GetCurrentHand.
				int chain	= EraseMarkSpecial( x, y, block );
				int handNum	= CalculateScoreSpecial( block, chain );
				currentConnected = chain;
				currentHand		= handNum;
				//現在の手をポップする
				if ( handNum != -1 ) {
					string key = Parameters.Fireworks.GetFire ( handNum ).LocalizeKey;

					string fireworksName = GameString.GetString( key );
					UI.SetFireworksNameCutinRequest( fireworksName, x, y );
				}

				if ( chain >= CONNECTED_YAKU_ERASE ) {
					SetEraseRequestSpecial();
				} else {
					Clear();
				}
			}
		}
		
		if ( isEraseRequested ) {
			isEraseRequested = false;
			Erase();
			UI.SetEraseRequest();
		}
		// Both erase flags run the same Erase. A special tap sets no MASK_YAKU, so its whole group
		// becomes 0.
		if ( isEraseRequestedSpecial ) {
			isEraseRequestedSpecial = false;
			Erase();
			UI.SetEraseRequest();
		}

		// Move reads MASK_SEARCHED left by the erase, so it must run before Clear; this order
		// keeps that when both flags are set in one frame.
		if ( isMoveRequested ) {
			isMoveRequested = false;
			Move();
			UI.SetMoveRequest();
		}
		if ( isClearRequested ) {
			isClearRequested = false;
			Clear();
		}
	}

	public	void	SetTouchRequest( int tid, int x, int y ) {
		TouchId	= tid;
		TouchCellX = x;
		TouchCellY = y;
	}

	public	void	SetEraseRequest() {
		isEraseRequested = true;
	}
	public	void	SetMoveRequest() {
		isMoveRequested = true;
	}
	public	void	SetClearRequest() {
		isClearRequested = true;
	}
	public	void	SetEraseRequestSpecial() {
		isEraseRequestedSpecial = true;
	}

	//表示範囲のマスクのオン
	public	void	SetActiveGridMap( int xOffset, int yOffset ) {
		//一旦すべてのアクティブを無効にしてから
		Cell.UnsetMask( PuzzleCell.MASK_ACTIVE );
		// SetMask ignores columns and rows outside 0–5, so only the part of the 6×6 window inside
		// that area becomes active; e.g. yOffset 2 activates rows 2–5.
		for ( int x = xOffset; x < xOffset + PuzzleCell.STAGE_DISP_X; x ++ ) {
			for ( int y = yOffset; y < yOffset + PuzzleCell.STAGE_DISP_Y; y ++ ) {
				Cell.SetMask( x, y, PuzzleCell.MASK_ACTIVE );
			}
		}
	}

	public	void	SetLineSwap(int xOffset, int yOffset, int touchId,
		int moveCount , bool isVertival) {

		// Rotates one shown row or column by moveCount positions, with wrap-around. touchId % 6
		// picks the column for vertical moves and touchId / 6 the row for horizontal ones; e.g.
		// touchId 8 gives column 2 and row 1.
		int moveLength = isVertival ? PuzzleCell.STAGE_DISP_Y : PuzzleCell.STAGE_DISP_X;
		int touchPoint = touchId % PuzzleCell.STAGE_DISP_X;
		int touchLine  = touchId / PuzzleCell.STAGE_DISP_Y;
		
		int[]	tmpBuffer	= new int[moveLength];
		int[]	rearrange	= new int[moveLength];
		//移動を平行にして考える.
		for ( int i = 0; i < moveLength; i ++ ) {
			//決められたのがタッチとなるラインで.
			tmpBuffer[i] = isVertival ?
				Cell.Get( touchPoint + xOffset, yOffset + i ) :
					Cell.Get( xOffset + i, touchLine + yOffset );
		}

		int validStartOffset = isVertival ? 
			( touchLine  + moveCount ) % PuzzleCell.STAGE_DISP_Y:
				( touchPoint + moveCount ) % PuzzleCell.STAGE_DISP_X;
		
		// The value at index (line + i) mod 6 lands at (line + moveCount + i) mod 6. Example:
		// vertical, touchLine 0, moveCount -1 gives validStartOffset -1, so rearrange[5] =
		// tmpBuffer[0] and every other value moves one index lower.
		for ( int i = 0; i < moveLength; i ++ ) {
			//ずらされたのがバッファーへ.
			
			int	rearrangeOffset = ( validStartOffset + i ) % moveLength;
			//値がマイナスのとき.
			if ( rearrangeOffset < 0 ) {
				// C# % keeps the dividend's sign, so -1 % 6 is -1 and adding 6 gives 5. One
				// addition suffices because the remainder is at least -5.
				rearrangeOffset = moveLength + rearrangeOffset;
			}
			rearrange[ rearrangeOffset ] = tmpBuffer[ 
				( ( isVertival ? touchLine : touchPoint ) + i ) % moveLength ];
		}
		
		for ( int i = 0; i < moveLength; i ++ ) {
			if ( isVertival ) {
				Cell.Set( touchPoint + xOffset, yOffset + i , rearrange[ i ] );
			} else {
				Cell.Set( xOffset + i, touchLine + yOffset, rearrange[ i ] );
			}
		}
	}

	//再帰することの設計に注意.
	private	int	EraseMark( int x, int y, int block) {
		// Counts and marks the 4-connected group equal to block, starting at (x, y), inside rows
		// 0–5 and the active window. MASK_SEARCHED stops a cell from being counted twice, so the
		// marks must be cleared between taps. Recursion depth is bounded by the 36 shown cells.
		if ( x >= PuzzleCell.STAGE_SIZE_X || x < 0 ) {
			return 0;
		} 
		if ( y >= PuzzleCell.STAGE_SIZE_Y || y < 0 ) {
			return 0;
		}
		if ( ( Cell.GetMask( x, y ) & PuzzleCell.MASK_SEARCHED ) == PuzzleCell.MASK_SEARCHED ) {
			return 0;
		}
		//NOTE: 棚以外の場所はカット.
		if ( ( Cell.GetMask( x, y ) & PuzzleCell.MASK_ACTIVE ) != PuzzleCell.MASK_ACTIVE ) {
			return 0;
		}
		if ( Cell.Get( x, y ) == block ) {
			Cell.SetMask( x, y , PuzzleCell.MASK_SEARCHED );

			// Example: three equal cells in a row, tapped in the middle, give 1 + 1 + 1 = 3;
			// neighbours already marked return 0.
			return 1 +
				EraseMark( x - 1, y, block ) + EraseMark( x + 1, y, block ) +
					EraseMark( x, y + 1, block ) + EraseMark( x, y - 1, block);
		}
		return 0;
	}

	private	void	ExtendChangeMark( int createCount ) {
		// A createCount below 1 returns at once, so a YAKU_CREATE_AT_FEVER of 1 or less adds no
		// extra cells.
		if ( createCount < 1 ) {
			return;
		}
		int	requestCreateCount = createCount;
		//まず候補を決める.
		List<Vector2>	selectList =  new List<Vector2>();
		// Candidates are cells of the current group that are not already yaku-marked. Each pick is
		// removed from the list, so no cell is chosen twice.
		for ( int i = 0; i < PuzzleCell.STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < PuzzleCell.STAGE_SIZE_Y; j ++ ) {
				//すでに決定されているかYAKUのダブりの禁止.
				if ( ( Cell.GetMask( i, j ) & PuzzleCell.MASK_SEARCHED ) == PuzzleCell.MASK_SEARCHED 
				    && ( Cell.GetMask( i, j ) & PuzzleCell.MASK_YAKU ) != PuzzleCell.MASK_YAKU ) {
					selectList.Add ( new Vector2( i, j ) );
				}
			}
		}
		do {
			// The int overload excludes the upper bound, so any candidate can be chosen.
			int selectIndex = Random.Range( 0, selectList.Count );
			Vector2 refPos	= selectList[selectIndex];
			int x			= (int)refPos.x;
			int y			= (int)refPos.y;
			Cell.SetMask( x, y , PuzzleCell.MASK_YAKU );
			selectList.RemoveAt( selectIndex );
			requestCreateCount --;
		} while( requestCreateCount > 0 && selectList.Count > 0 );
	}

	/// <summary>
	/// Promotes yaku-marked cells to special (value + 10) and clears their MASK_SEARCHED, so Move
	/// does not count them as removed; every other searched cell becomes 0. Only rows 0–5 are
	/// scanned, because only they can be marked. MASK_YAKU stays until Clear.
	/// </summary>
	private void Erase() {
		for ( int i = 0; i < PuzzleCell.STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < PuzzleCell.STAGE_SIZE_Y; j ++ ) {
				if ( ( Cell.GetMask( i, j ) & PuzzleCell.MASK_YAKU ) == PuzzleCell.MASK_YAKU ) {
					Cell.Set ( i, j, Cell.Get(i, j) + SP_BLOCK_INDEX);
					Cell.UnsetMask( i, j , PuzzleCell.MASK_SEARCHED );
				} else {
					if ( ( Cell.GetMask( i, j ) & PuzzleCell.MASK_SEARCHED ) == PuzzleCell.MASK_SEARCHED ) {
						Cell.Set ( i, j, 0 );
					}
				}
			}
		}
	}

	//初めは通常と一緒、対象は特殊ブロックだけ.
	private	int	EraseMarkSpecial( int x, int y, int block) {
		if ( x >= PuzzleCell.STAGE_SIZE_X || x < 0 ) {
			return 0;
		} 
		if ( y >= PuzzleCell.STAGE_SIZE_Y || y < 0 ) {
			return 0;
		}
		if ( ( Cell.GetMask( x, y ) & PuzzleCell.MASK_SEARCHED ) == PuzzleCell.MASK_SEARCHED ) {
			return 0;
		}
		if ( ( Cell.GetMask( x, y ) & PuzzleCell.MASK_ACTIVE ) != PuzzleCell.MASK_ACTIVE ) {
			return 0;
		}
		if ( Cell.Get( x, y ) > SP_BLOCK_INDEX && Cell.Get(x, y) == block ) {
			Cell.SetMask( x, y , PuzzleCell.MASK_SEARCHED );
			
			return 1 +
				EraseMarkSpecial( x - 1, y, block ) + EraseMarkSpecial( x + 1, y, block ) +
					EraseMarkSpecial( x, y + 1, block ) + EraseMarkSpecial( x, y - 1, block);
		}
		return 0;
	}
	
	private void EraseSpecial() {
		for ( int i = 0; i < PuzzleCell.STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < PuzzleCell.STAGE_SIZE_Y; j ++ ) {
				if ( ( Cell.GetMask( i, j ) & PuzzleCell.MASK_SEARCHED ) == PuzzleCell.MASK_SEARCHED ) {
					Cell.Set ( i, j, 0 );
				}
			}
		}
	}

	//上方向にブロックが入りながらスタック
	//　　として動く.落とすブロックは乱数によって決める.
	private void Move() {
		for ( int i = 0; i < PuzzleCell.STAGE_SIZE_X; i ++ ) {
			int		moveCount = 0;
			//すべてが開いている状態の場合こちら.
			for ( int j = 0; j < PuzzleCell.STAGE_STOCK_Y - 1; j ++ ) {
				// Example: rows 0–3 holding 5, 0, 0, 7, with nothing above, become 5, 7, 0, 0. Row
				// 1 pulls the 7 from row 3, and row 2 then finds nothing to pull.
				if ( Cell.Get( i, j ) == 0) {
					for ( int k = j + 1; k < PuzzleCell.STAGE_STOCK_Y; k ++ ){
						int val = Cell.Get( i, k );
						//見つからなかったら考えない.
						if ( val == 0) {
							continue;
						}
						Cell.Set ( i, j, val );
						Cell.Set ( i, k, 0);
						break;
					}
				}
			}

			int		count = 0;
			//消された個数を数えて移動量にする.
			for ( int j = 0; j < PuzzleCell.STAGE_STOCK_Y; j ++ ) {
				// GetMask returns 0 above row 5, so only shown rows add to count. Example:
				// searched rows 1 and 3 give MoveMap 0 for row 0, 1 for row 2 and 2 for rows 4–11.
				if ( ( Cell.GetMask( i, j ) & PuzzleCell.MASK_SEARCHED ) == PuzzleCell.MASK_SEARCHED ) {
					count ++;
				} else {
					MoveMap[i, j] = count;
				}
			}
			moveCount = count;

			// Refills the moveCount cells emptied at the top of the stock.
			for ( int j = PuzzleCell.STAGE_STOCK_Y - 1; j > PuzzleCell.STAGE_STOCK_Y - 1 - moveCount; j -- ) {
				// Example: a moveCount of 2 refills rows 11 and 10 with values from 1 to
				// BlockTypes - 1.
				Cell.Set ( i, j, Random.Range( 1, BlockTypes ) );
			}
		}
	}
	
	/// <summary>
	/// Returns the board to idle after a tap: drops search and yaku marks, MoveMap and the touch,
	/// and releases TouchGuard so Update accepts the next touch. MASK_ACTIVE is kept.
	/// </summary>
	public	void	Clear() {
		Cell.UnsetMask( PuzzleCell.MASK_SEARCHED );
		Cell.UnsetMask( PuzzleCell.MASK_YAKU );
		ClearMoveMap ();
		TouchId	= -1;
		TouchCellX	= -1;
		TouchCellY	= -1;
		isEraseRequested = false;
		isMoveRequested	= false;
		isClearRequested = false;
		TouchGuard		= false;

		UI.SetFinishRequest();
	}


	//二点間間のUI上の一連の移動量を表したもの.
	public	int		GetMoveMap( int x, int y ) {
		// No bounds check: x must be 0–5 and y 0–11.
		return MoveMap[x, y];
	}
	
	private	void		ClearMoveMap() {
		for ( int i = 0; i < PuzzleCell.STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < PuzzleCell.STAGE_STOCK_Y; j ++ ) {
				MoveMap[i, j]	=	0;
			}
		}
	}

	public void CalculateScore(int type, int chain) {
		if ( chain < CONNECTED_BLOCK_ERASE ) {
			sameTypeChain = 1;
			tapCombo = 0;
			ComboController.GetInstance().SetCombo( tapCombo );
			return;
		}
		tapCombo++;
		ComboController.GetInstance().SetCombo( tapCombo );
		// ResetScoreParameter sets lastTapType to 0, which no block value equals, so a round's
		// first scoring tap sets sameTypeChain to 1; -1 appears only before that reset.
		if ( lastTapType == type || lastTapType == -1 ) {
			sameTypeChain++;
		} else {
			sameTypeChain = 1;
		}
		lastTapType = type;
		
		GameScore.SetMaxSameTypeChain( sameTypeChain );
		GameScore.SetMaxChain( chain );
		GameScore.SetMaxTapCombo( tapCombo );
		GameScore.AddEraseCount( type, chain );

		int oldScore = GameScore.GetScore ();

		// Example: chain 5 gives 5 + 2 * 4 = 13 base points. With tapCombo 4 the gain is 13 * 1.2
		// = 15.6, truncated to 15.
		float basePoint = chain + ( chain - 3 ) * 4;

		Pleasure.AddPleasureScore ( basePoint );

		float additionalScore = basePoint * ( 1f + ( tapCombo * 0.05f ) );

		GameScore.AddScore( (int)( additionalScore ) );

		int newScore = GameScore.GetScore();

		// iTween runs from the old score to the new one over 0.7 s. It calls ScoreUpdate with each
		// value and CompleteScoreUpdate at the end, so the label settles on the exact total.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 
		                                        oldScore, "to", newScore, "time", 0.7f,
		                                        "easetype", iTween.EaseType.easeOutExpo, "onupdate", "ScoreUpdate",
		                                        "oncomplete", "CompleteScoreUpdate" ) );

		Mission.State	state	= new Mission.State();
		state.BlockType			= type;
		state.Chain				= chain;

		if ( chain < CONNECTED_YAKU_CHANGE ) {
			SoundPool.PlaySE( "SE_ERASE1" );
		} else {
			SoundPool.PlaySE( "SE_ERASE2" );
		}
	}

	public	void ScoreUpdate( float val ) {
		// Floors the tweened value so the label shows whole points while the tween runs.
		UI.Score.text = Mathf.FloorToInt( val ).ToString();
	}

	public	void CompleteScoreUpdate() {
		UI.Score.text = GameScore.GetScore ().ToString();
	}

	/// <summary>
	/// Returns the firework index from PuzzleHandChecker, or -1 when the chain is too short or no
	/// unlocked hand matches.
	/// </summary>
	private	int CalculateScoreSpecial(int type, int chain) {
		if ( chain < CONNECTED_YAKU_ERASE ) {
			return -1;
		}

		tapCombo++;

		//役を満足している場合のみ、マスクされた要素を登録するキューを作る.
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		// Collects the plain value of each searched cell in rows 0–5 by subtracting 10; e.g. a
		// group of three 12s becomes {2, 2, 2}.
		for ( int i = 0; i < PuzzleCell.STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < PuzzleCell.STAGE_SIZE_Y; j ++ ) {
				if ( ( Cell.GetMask(i , j ) & PuzzleCell.MASK_SEARCHED) == PuzzleCell.MASK_SEARCHED ) {
					arrayList.Add ( Cell.Get( i, j ) - SP_BLOCK_INDEX);
				}
			}
		}
		int[]	erasedBlocks = (arrayList.ToArray( typeof( int ) )) as int[];
		
		int	fireHandNum = HandChecher.CheckHand ( erasedBlocks );

		float	additionalScoreByFires = 0;
		Fire	fire = null;
		if ( fireHandNum != -1 ) {
			SoundPool.PlaySE( "SE_ERASE3" );

			fire = Parameters.Fireworks.GetFire ( fireHandNum );
			// Example: AudiencePoint 30 and chain 4 give 30 + 20 = 50 before the favorite bonus.
			additionalScoreByFires = fire.AudiencePoint + ( chain * 5 );
			VipperManager.GetInstance().JumpVipper();
			//演出アンロックチェック状態.
			bool isUnlocked = FireworksStatus.IsUnlocked ( fireHandNum );

			if ( CurrentAudience != null && audienceAppeared ) {
				int apply		= ( fire.AudiencePoint + ( chain * 5 ) );
				bool isFavorite = CurrentAudience.FavoriteFireID == fire.ID;
				if ( isFavorite ) {
					//火に力を込めて. 
					apply *= 3;
					additionalScoreByFires *= 3;
					VipperManager.GetInstance().ShowKiraKiraParticle();
				}
				audiencePoint	+= apply;
				
				// Hard mode is measured against its own satisfaction total; a zero total is
				// replaced by 1 before dividing.
				int safeDivider = GameData.GetHardModeActive() ? CurrentAudience.HardModeSatisfactionPoint : CurrentAudience.SatisfactionPoint;
				if ( safeDivider == 0 ) {
					safeDivider = 1;
				}
				float satisfactionRate = (float)audiencePoint / safeDivider;
				
				// Example: total 200 and audiencePoint 120 give a rate of 0.6, state 1; 200 or
				// more gives state 2.
				if ( satisfactionRate < 0.5f ) {
					//明らかに、この時点で不適合状態
					audienceSatisfiedState = 0;
				} else if ( satisfactionRate < 1.00f ) {
					audienceSatisfiedState = 1;
				} else {
					audienceSatisfiedState = 2;
				}

				VipperManager.GetInstance().SetVipperState( audienceSatisfiedState );
				// Only the first audience to reach state 2 in a round is recorded, because a
				// stored ID other than -1 is never overwritten.
				if ( audienceSatisfiedState == 2 && GameScore.GetUnlockAudienceID() == -1 ) {
					GameScore.SetUnlockAudienceID( CurrentAudience.ID );
				}
			}
		} else {
			SoundPool.PlaySE( "SE_ERASE2" );
			additionalScoreByFires = chain * 5;
		}

		//お客のゲージへの加算.

		if ( CurrentAudience != null && audienceAppeared ) {
			VipperManager.GetInstance().AddGauge( additionalScoreByFires );
		}

		// Pleasure and the gauge above take the amount before the combo multiplier and the
		// ignition score.
		Pleasure.AddPleasureScore ( additionalScoreByFires );
		
		// Special groups use a base multiplier of 2 instead of 1; e.g. 50 points at tapCombo 2
		// give 50 * 2.1 = 105, plus the fire's IgnitionScore.
		float additionalScore = additionalScoreByFires * ( 2f + ( tapCombo * 0.05f ) );

		if ( fire != null ) {
			additionalScore += fire.IgnitionScore;
		}

		int oldScore = GameScore.GetScore ();
		GameScore.AddScore( (int)( additionalScore ) );
		int newScore = GameScore.GetScore();
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 
		                                        oldScore, "to", newScore, "time", 0.7f,
		                                        "easetype", iTween.EaseType.easeOutExpo, "onupdate", "ScoreUpdate",
		                                        "oncomplete", "CompleteScoreUpdate" ) );
		return fireHandNum;
	}
	
	//*リセットするもの
	//lastTapType
	//sameTypeChain
	//tapCombo
	private	void	ResetScoreParameter() {
		lastTapType	= 0;
		sameTypeChain = 0;
		tapCombo = 0;
		ComboController.GetInstance().SetCombo( tapCombo );
	}

	public	int		GetCurrentConnectedCount() {
		return currentConnected;
	}
	public	int		GetCurrentHand() {
		return currentHand;
	}

	public	bool	GetAudienceAppeared() {
		return audienceAppeared;
	}

	public	void	SetAudienceAppeared() {
		// Has an effect only once per round, and only when an audience was chosen.
		if ( audienceID != -1 && !audienceAppeared ) {
			//演出が可能ならVipperは見える.
			audienceAppeared = true;
			VipperManager.GetInstance().AppearVipper();
		}
	}

	//満足したお客のIDを得る
	public	int		GetAudienceSatisfied() {
		int satisfiedAudienceID = -1;

		if ( !audienceAppeared ) {
			return satisfiedAudienceID;
		}

		if ( CurrentAudience == null ) {
			return satisfiedAudienceID;
		}

		// This is integer division, so it reaches 1 only once audiencePoint is at least the total:
		// 199 / 200 is 0 and 200 / 200 is 1.
		if ( ( audiencePoint / CurrentAudience.SatisfactionPoint ) >= 1.0f ) {
			satisfiedAudienceID = CurrentAudience.ID;
		}
		return satisfiedAudienceID;
	}

	public	void dumpMoveMap( ) {
		Debug.LogWarning( "MOVE MAP" );
		for ( int j = 0; j < PuzzleCell.STAGE_STOCK_Y; j ++ ) {
			// Row 5, the last shown row, is logged as a warning, which marks where the stock rows
			// begin.
			if ( j == 5 ) {
				Debug.LogWarning( MoveMap[0,j] + " " + MoveMap[1,j] + " " + MoveMap[2,j] + " " + 
				     MoveMap[3,j] + " " + MoveMap[4,j]  + " " + MoveMap[5,j] + " " );
			} else {
				
				Debug.Log ( MoveMap[0,j] + " " + MoveMap[1,j] + " " + MoveMap[2,j] + " " + 
				           MoveMap[3,j] + " " + MoveMap[4,j]  + " " + MoveMap[5,j] + " " );
			}
		}
	}
}
