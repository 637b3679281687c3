/*
 * Runs the end-of-stage result screen. Open computes the score breakdown, awards points, stores
 * the high score and unlock progress, and spawns the logo overlays. Update then steps through a
 * timed sequence kept in mode: after five seconds the finish logo and result board appear, and the
 * score rows slide in from the right. OnCompleteSlideIn then counts the numbers up through
 * ValueUpdate until OnCompleteValueUpdate writes the exact values. Taps then either drive the SNS
 * and reward dialogs or end the stage. Close removes the dialogs, the logo instances and unused
 * assets.
 */
using UnityEngine;
using System;
using System.Collections;

public class Main_Result : EX2D_GUIController
{
    // ResultBoardに表示する情報
    // スコア情報
    public GameScores	Score;				// スコアとかの情報を得る
    public exSpriteFont	resultScore;

    public GameObject		bg;

    // Result全体
    public GameObject		Result;
    
    // End System
    private GameObject		Cong;
    private GameObject		TimeUp;
    private GameObject		HighScore;
    private GameObject		finish;
    /// <summary>
    /// Prefabs loaded by LoadLogoAnimation; the four logo instances above are made from them, and
    /// UnloadLogoAnimation clears both sets.
    /// </summary>
    private UnityEngine.Object		CongRes;
    private UnityEngine.Object		TimeUpRes;
    private UnityEngine.Object		HighScoreRes;
    private UnityEngine.Object		finishRes;

    // スコア項目
	public exSpriteFont		mGameScore;
    public exSpriteFont		VIP;
    public exSpriteFont		time;
    public exSpriteFont		Combo;
    public exSpriteFont		Total;
    public exSpriteFont		Point;

    // Locator
    public GameObject		LocatorGameScoreGroup;
    public GameObject		LocatorMaxHitBonusGroup;
    public GameObject		LocatorTurnBonusGroup;
    public GameObject		LocatorVipBonusGroup;
    public GameObject		LocatorTotalScoreGroup;
    public GameObject		LocatorResultPointGroup;

    // GUIExitemptで作成したオブジェクトの登録
    public GameObject		GameScoreGroup;
    public GameObject		MaxHitBonusGroup;
    public GameObject		TurnBonusGroup;
    public GameObject		VipBonusGroup;
    public GameObject		TotalScoreGroup;
    public GameObject		ResultPointGroup;

    // 豆知識
    public GameObject	TipsBoard;
    public exSpriteFont	TipsText;

    // 以下はインスペクタの対象ではない

    // 計算した数値を数値変化(カウント)する
    private int				tmp_score;
    private int				tmp_vip;
    private int				tmp_time;
    private int				tmp_combo;
    private int				tmp_total;
    private int				tmp_point;
    /// <summary>
    /// Step of the Update sequence: 0 stamps the start time, 1 waits for the result board, 2
    /// handles the high-score logo and taps; any other value does nothing.
    /// </summary>
    int						mode;
    /// <summary>
    /// Time.time mark that modes 1 and 2 measure their delays from.
    /// </summary>
    float					time_bk;
    /// <summary>
    /// Set only when the audience was not satisfied; the tips board opens after the count-up only
    /// in that case.
    /// </summary>
    bool					isTimeUp;
    /// <summary>
    /// True while a new high score still waits for its logo; mode 2 ignores taps until it has shown
    /// the logo and cleared this flag.
    /// </summary>
    bool					hiscore;

    public exSprite		    Back;

    // SNS
    public GameObject		FaceBookButton;
    public GameObject		TwitterButton;

    // 完了ダイアログ
    public GameObject		TwitterDialog;
    public GameObject		TwitterDialogYes;
    public GameObject		TwitterDialogNo;
    public exSpriteFont		TwitterDialogText;
    public exSpriteFont		SnsPostText;

    public GameObject		RewardDialog;
    public GameObject		RewardDialogOk;
    public exSpriteFont		RewardDialogText;

    public GameObject		DialogGuard;

    /// <summary>
    /// Once set, the two feed buttons no longer post; a tap on either falls through to the branch
    /// that ends the stage.
    /// </summary>
    private bool			isReceivedReward;

    private bool			isShowSNS;
    /// <summary>
    /// isShowSNS shows the feed buttons after the slide-in. snsFeedVipperID stays -1 unless the
    /// audience was satisfied, and while it is -1 every button hit ends the stage.
    /// </summary>
    private int				snsFeedVipperID;

    private bool			isEndingDetect;		// エンディング演出を再生するか

    // Open
    public override void Open( bool isAnimation )
    {
        // Both sides come from the screen width, so Back stays square; a 640-wide screen gives 832
        // by 832.
        Back.width  = Screen.width * 1.3f;
        Back.height = Screen.width * 1.3f;

        // The logo instances must exist before the HighScore, finish, Cong and TimeUp calls
        // further down in Open.
        LoadLogoAnimation();

        isEndingDetect  = false;
        isReceivedReward = false;

        isShowSNS       = false;
        snsFeedVipperID = -1;

        // 現在のUIの親要素から実行される
        base.Open( isAnimation );

        // 所定の値を生成する
        PrepareScoreString();
        // 完全にセットする前に位置を微調整する
        PreparePosition();

        resultScore.text    = "TOTAL";

        // The feed buttons, dialogs, guard, background and tips board start hidden; Update and the
        // tween callbacks show them later.
        FaceBookButton.SetActiveRecursively(false);
        TwitterButton.SetActiveRecursively(false);

        // Dialog
        TwitterDialog.SetActiveRecursively(false);
        RewardDialog.SetActiveRecursively(false);
        DialogGuard.SetActiveRecursively(false);

        bg.SetActiveRecursively(false);

        // TipsBoard
        TipsBoard.SetActiveRecursively(false);

        // ハイスコア表示
        HighScore.SetActiveRecursively(false);

        // 現時点での保有スコア
        tmp_score = Score.GetScore();

        // VipBonus
        tmp_vip = 0;
        // The VIP bonus counts only for a satisfied audience; otherwise it stays 0.
        if( EL_Singleton<VipperManager>.GetInstance().IsSatisfied() )
        {
            tmp_vip = EL_Singleton<VipperManager>.GetInstance().GetBonus();
        }

        // 時間ボーナス
        if( EL_Singleton<GameManager>.GetInstance().PuzzleController.GetPlayTimeLeft() < 1 )
        {
            // With less than one unit of play time left, there is no time bonus.
            tmp_time = 0;
        }
        else
        {
            // The time bonus is score times time left, divided by 100 and truncated to int: a
            // score of 1000 with 30 left gives 300.
            tmp_time = (int)( (Score.GetScore() * EL_Singleton<GameManager>.GetInstance().PuzzleController.GetPlayTimeLeft())/100 );
        }

        // The combo bonus uses integer division: a score of 1000 with a max combo of 12 gives 120.
        tmp_combo = ( (Score.GetScore() * Score.GetMaxTapCombo())/100 );

        // 合計
        tmp_total = tmp_score + tmp_vip + tmp_time + tmp_combo;

        // ポイント
        tmp_point = tmp_total / 10;

        Result.SetActiveRecursively(false);

        // Points are a tenth of the total, truncated. With a VIP bonus of 500 the example gives
        // 1000 + 500 + 300 + 120 = 1920 and 192 points, which are added and saved here before any
        // animation runs.
        KumaStatus.AddPoint(tmp_point);
        KumaStatus.Save();
        
        // Only a total strictly above the stored best for the current map counts as a new high
        // score.
        hiscore = false;
        // ハイスコア更新
        if( tmp_total > MapStatus.GetHiScore( MapStatus.GetCurrentMap() ) )
        {
            MapStatus.SetHiScore( MapStatus.GetCurrentMap(), tmp_total );
            hiscore = true;
        }
        
        finish.SetActiveRecursively(false);
        finish.animation.Play();
        
        // A satisfied audience shows the congratulation logo and enables sharing. Otherwise the
        // time-up logo shows, and isTimeUp arranges for the tips board to open.
        if( EL_Singleton<VipperManager>.GetInstance().IsSatisfied() )
        {
            Cong.SetActiveRecursively(true);
            Cong.animation.Play();
            TimeUp.SetActiveRecursively(false);
            isTimeUp = false;

            // SNS連動
            isShowSNS       = true;
            snsFeedVipperID = EL_Singleton<VipperManager>.GetInstance().GetVipperID();
            
            // お客様が満足したら難問を開放
            if( GameData.GetHardModeActive() )
            {
                // In hard mode, a satisfied audience also marks its own hard-mode state as true.
                SpecialAudienceStatus.SetHardModeState( snsFeedVipperID, true );
            }
        }
        else
        {
            TimeUp.SetActiveRecursively(true);
            TimeUp.animation.Play();
            Cong.SetActiveRecursively(false);
            isTimeUp = true;
        }

        // Unlock- 特別客と特別客情報(スコアから)
        if( Score.GetUnlockAudienceID() != -1 )
        {
            // 特別客の初回情報を
            if( SpecialAudienceStatus.GetState( Score.GetUnlockAudienceID() ) != SpecialAudienceStatus.State.Satisfied )
            {
                // UnlockされたVipIDをセットする
                MessageManager.SetNewVip( true );
                // The new-VIP message and the page view fire only while the audience is not yet
                // Satisfied. The state is then set to Satisfied every time this ID is reported.
                MessageManager.SetNewVipID( Score.GetUnlockAudienceID() );
                
                // 写真見た計測を送る
                Native.TrackPageView( "PhotoAlbumOpen/" + Score.GetUnlockAudienceID() );
            }

            // 初回以後
            // Unlock- 特別客
            SpecialAudienceStatus.SetState
            (
                Score.GetUnlockAudienceID(),
                SpecialAudienceStatus.State.Satisfied
            );

            // Honor only moves up: the rank from CheckHonorRankUp replaces the current one only
            // when it is greater, and the message records the new rank.
            int currentHonor = KumaStatus.GetHonor();
            int rankUpHonor  = KumaStatus.CheckHonorRankUp();
            if( currentHonor < rankUpHonor )
            {
                // 称号ランクアップ
                KumaStatus.SetHonor( rankUpHonor );
                // 称号ランクアップをセット
                MessageManager.SetNewHonor( rankUpHonor );
            }

            // エンディング条件
            if( FireworksStatus.IsUnlockCompleted() &&
                SpecialAudienceStatus.IsUnlockCompleted() &&
                !GameData.GetEndingPlayed() )
            {
                // エンディング演出をONにする
                isEndingDetect = true;
                
                // The ending is flagged once. EndingPlayed is set here, so later results skip this
                // block, and isEndingDetect makes Update call EndStageWithEnding.
                GameData.SetEndingPlayed( true );

                // 難易度上昇の開放
                GameData.SetHardModeUnlocked( true );

                // ゲーム内通知を出す
                MessageManager.SetNotifyHardMode( true );
            }
        }

        {
            // スコア取得に失敗ならば特別客を未開放状態にしておく
            int currentVipID = Score.GetCurrentAudienceID();
            // An audience that appeared but was not won moves from Locked to NotSatisfied. An ID
            // of -1, or any unlock this round, leaves the state unchanged.
            SpecialAudienceStatus.State state = SpecialAudienceStatus.GetState( currentVipID );
            if( (currentVipID != -1) && (state == SpecialAudienceStatus.State.Locked) && (Score.GetUnlockAudienceID() == -1) )
            {
                SpecialAudienceStatus.SetState( currentVipID, SpecialAudienceStatus.State.NotSatisfied );
            }
        }

        // ショウレビュアが満足した場合
        if( (Score.GetCurrentAudienceID() == 4) &&
            (SpecialAudienceStatus.GetState( Score.GetCurrentAudienceID() ) == SpecialAudienceStatus.State.Satisfied) )
        {
            // The review flag is set whenever audience 4 is in the Satisfied state, whether it was
            // won this round or earlier.
            MessageManager.SetShowReview( true );
        }

        // Unlock- 難易度ステージ
        int currentStage = MapStatus.GetCurrentMap();
        // A stage with no entry skips the map unlock entirely.
        Stage current = Parameters.Stages.GetStage( currentStage );
        if( current != null )
        {
            int nextStage = current.NextMapID;
            // Only a real next map (not -1) that is still locked is checked.
            if( (nextStage != -1) && (!MapStatus.IsUnlocked( nextStage )) )
            {
                int[]  needVipIDList = current.ApeearAudience;
                bool[] needVipSatisfied = current.NextMapAppear;
                bool allSatisfied = true;
                // Each true flag in NextMapAppear requires the audience at the same index of
                // ApeearAudience to be Satisfied, so flags [true,false,true] with IDs [3,5,7] need
                // 3 and 7. The ID array must be at least as long as the flags, and no true flag at
                // all unlocks the map.
                for( int i=0; i<needVipSatisfied.Length; i++ )
                {
                    if( needVipSatisfied[i] )
                    {
                        if ( SpecialAudienceStatus.GetState( needVipIDList[i] ) != SpecialAudienceStatus.State.Satisfied )
                        {
                            allSatisfied = false;
                        }
                    }
                }

                if( allSatisfied )
                {
                    MapStatus.SetUnlocked( nextStage, true );

                    // 解放MAPIDをセットする
                    MessageManager.SetNewMap( nextStage );

                    // マップ開放最計測を送る
                    Native.TrackPageView( "UnlockMap/" + nextStage );
                }
            }
        }

        // Restarts the Update sequence so its timers count from this Open.
        mode = 0;

        GameManager.SetCurrentGameMode( GameManager.GameMode.Status );

        // The save comes last, after every status change made in Open.
        GameData.Save();
    }

    void Update()
    {
        switch( mode )
        {
        case 0:
            // Mode 0 only stamps the time, so the five-second wait counts from the first frame
            // after Open.
            time_bk = Time.time;
            mode++;
            break;
        case 1:
            // After five seconds the finish logo replaces whichever of Cong or TimeUp is showing,
            // and the board appears as the rows begin sliding in. time_bk is reset here for the
            // high-score delay.
            if( Time.time - time_bk > 5 ){
                mode++;
                finish.SetActiveRecursively(true);
                finish.animation.Play();
                SoundPool.PlaySE("SE_FINISH");
                if( Cong.active ) {
                    Cong.SetActiveRecursively(false);
                } else {
                    TimeUp.SetActiveRecursively(false);
                }
                bg.SetActiveRecursively(true);
                Result.SetActiveRecursively(true);
                TipsBoard.SetActiveRecursively(false);
                StartResultSpriteAnimation();
                time_bk = Time.time;
            }
            break;
        case 2:

            // Two seconds into mode 2 the high-score logo plays once, and clearing hiscore lets
            // later frames reach the tap handling.
            if( hiscore )
            {
                if( Time.time - time_bk > 2 ){
                    HighScore.SetActiveRecursively(true);
                    HighScore.animation.Play();
                    SoundPool.PlaySE("SE_HAPPY");
                    hiscore = false;
                }
                break;
            }
            else
            {

            // Touch takes priority: with any touch down, only the release of finger 0 counts, and
            // the mouse button is read only when there are no touches.
            int touchCount   = Input.touchCount;
            TouchPhase phase = TouchPhase.Canceled;
            Vector3 position = Vector3.zero;
            
            if( touchCount > 0 )
            {
                if( Input.GetTouch( 0 ).phase == TouchPhase.Ended )
                {
                    phase    = TouchPhase.Ended;
                    position = Input.GetTouch( 0 ).position;
                }
            }
            else
            {
                if( Input.GetMouseButtonUp( 0 ) )
                {
                    phase    = TouchPhase.Ended;
                    position = Input.mousePosition;
                }
            }

            if( phase == TouchPhase.Ended )
            {
                // The ray hits only Menu-layer colliders within 1000 units; a tap that hits
                // nothing ends the stage.
                Ray ray = GUICamera.ScreenPointToRay( position );
                RaycastHit hit;
                
                if( Physics.Raycast(ray, out hit, 1000f, 1<<LayerMask.NameToLayer("Menu") ) )
                {
                    EX2D_Button iButton = hit.collider.gameObject.GetComponent<EX2D_Button>();

                    // Named buttons are handled only while sharing is enabled; otherwise any hit
                    // ends the stage.
                    if( (iButton != null) && (snsFeedVipperID != -1) )
                    {
                        // These strings fill the SNS templates by position: {0} stage, {1}
                        // audience, {2} total score, {3} honor.
                        string appName   = GameString.GetString( "APP_NAME" );
                        string stageName = GameString.GetString( Parameters.Stages.GetStage( MapStatus.GetCurrentMap() ).LocalizeKey );
                        string vipName   = GameString.GetString( Parameters.Audiences.GetAudience( snsFeedVipperID ).LocalizeKey );
                        string score     = tmp_total.ToString();
                        string honor     = GameString.GetString( Parameters.Honors.GetHonor( KumaStatus.GetHonor() ).LocalizeKey );

                        if( iButton.gameObject.name == "FeedFaceBook" && (!isReceivedReward) )
                        {
                            Debug.Log( "FB Dialog Open" );
                            string format   = GameString.GetString( "SNS_FORMAT_FACEBOOK" );
                            string message  = String.Format( format, stageName, vipName, score, honor );
                            // Facebook posting goes straight to SocialManager, with no confirm
                            // dialog and no reward here.
                            SocialManager.PostFeedFaceBook( appName, message, snsFeedVipperID );
                        }
                        else if( iButton.gameObject.name == "FeedTwitter" && (!isReceivedReward) )
                        {
                            Debug.Log( "TW Dialog Open" );
                            OpenDialog( "DialogTwitter" );
                        }
                        else if( iButton.gameObject.name == "TwitterDialogYes" )
                        {
                            Debug.Log( "TW Dialog Post" );

                            // TWのポスト
                            string format   = GameString.GetString( "SNS_FORMAT_TWITTER" );
                            // The message gets a fixed suffix, is escaped with
                            // Uri.EscapeDataString, and goes into the tweet intent address, which
                            // Application.OpenURL opens.
                            string message  = String.Format( format, stageName, vipName, score, honor ) + " http://goo.gl/hfIAl #KumaTheBear";

                            string url = "https://twitter.com/intent/tweet?text={0}";
                            string tweetURL = String.Format(url, Uri.EscapeDataString(message));
                            Application.OpenURL(tweetURL);

                            CloseDialog( "DialogTwitter" );

                            // ガード(全画面アクティブタップガード)-- 必ずガードを業とか表示する順序を考えて消すこと
                            DialogGuard.SetActiveRecursively(true);

                            // The reward dialog, its 3000 points and isReceivedReward follow as
                            // soon as the post page has been opened.
                            OpenRewardDialog( true );
                        }
                        else if( iButton.gameObject.name == "TwitterDialogNo" )
                        {
                            CloseDialog( "DialogTwitter" );
                        }
                        else if( iButton.gameObject.name == "RewardDialogOk" )
                        {
                            CloseDialog( "DialogReward" );

                            // ガード(全画面アクティブタップガード)-- 必ずガードを業とか表示する順序を考えて消すこと
                            if( DialogGuard.active )
                            {
                                // The guard is cleared only here or in Close, so it swallows other
                                // taps until the reward is acknowledged.
                                DialogGuard.SetActiveRecursively(false);
                            }
                        }
                        // ダイアログ表示以外は制御を行わない
                        else if( iButton.gameObject.name == "DialogGuard" )
                        {
                        }
                        else
                        {
                            // Any other button ends the stage. Close runs first, then EndStage or
                            // EndStageWithEnding according to isEndingDetect.
                            SoundPool.PlaySE("SE_SELECT");
                            bg.SetActiveRecursively(false);
                            Close( true );
                            // ゲームの終了処理, ステージ終了
                            if( isEndingDetect )
                            {
                                GameManager.EndStageWithEnding();
                            }
                            else
                            {
                                GameManager.EndStage();
                            }
                        }
                    }
                    else
                    {
                        SoundPool.PlaySE("SE_SELECT");
                        bg.SetActiveRecursively(false);
                        Close( true );
                        if( isEndingDetect )
                        {
                            GameManager.EndStageWithEnding();
                        }
                        else
                        {
                            GameManager.EndStage();
                        }
                    }
                }
                else
                {
                    SoundPool.PlaySE("SE_SELECT");
                    bg.SetActiveRecursively(false);
                    Close( true );

                    // ゲームの終了処理, ステージ終了
                    if( isEndingDetect )
                    {
                        GameManager.EndStageWithEnding();
                    }
                    else
                    {
                        GameManager.EndStage();
                    }
                }
            }

            }
            break;
        default:
            break;
        }
    }

    private void PrepareScoreString()
    {
        mGameScore.text	= "0";
        VIP.text		= "0";
        time.text		= "0";
        Combo.text		= "0";
        Total.text		= "0";
        Point.text		= "0";
    }

    private void PreparePosition()
    {
        // 初期位置をずらす
        GameScoreGroup.transform.position	= LocatorGameScoreGroup.transform.position + ( Vector3.right * 550 );
        // Each row starts 550 units to the right of its locator, and StartResultSpriteAnimation
        // moves it back onto the locator.
        MaxHitBonusGroup.transform.position	= LocatorMaxHitBonusGroup.transform.position + ( Vector3.right * 550 );
        TurnBonusGroup.transform.position	= LocatorTurnBonusGroup.transform.position + ( Vector3.right * 550 );
        VipBonusGroup.transform.position	= LocatorVipBonusGroup.transform.position + ( Vector3.right * 550 );
        TotalScoreGroup.transform.position	= LocatorTotalScoreGroup.transform.position + ( Vector3.right * 550 );
        ResultPointGroup.transform.position	= LocatorResultPointGroup.transform.position + ( Vector3.right * 550 );
    }

    public void StartResultSpriteAnimation()
    {
        // GameScore
        Hashtable tableGameScore	= new Hashtable();
        // Each row slides for 0.7 s with delays from 0 to 0.5 s in steps of 0.1, so the last row
        // lands at 1.2 s.
        tableGameScore.Add( "position", LocatorGameScoreGroup.transform.position );
        tableGameScore.Add( "time",		0.7f );
        tableGameScore.Add( "loopType",	iTween.LoopType.none );

        // Max Hit Bonus
        Hashtable tableMaxHitBonus	= new Hashtable();
        tableMaxHitBonus.Add( "position", LocatorMaxHitBonusGroup.transform.position );
        tableMaxHitBonus.Add( "time",	0.7f );
        tableMaxHitBonus.Add( "delay",	0.1f );
        tableMaxHitBonus.Add( "loopType", iTween.LoopType.none );

        // Turn Bonus
        Hashtable tableTurnBonus	= new Hashtable(  );
        tableTurnBonus.Add( "position",	LocatorTurnBonusGroup.transform.position );
        tableTurnBonus.Add( "time",		0.7f );
        tableTurnBonus.Add( "delay",	0.2f );
        tableTurnBonus.Add( "loopType",	iTween.LoopType.none );

        // VIP Bonus
        Hashtable tableVipBonus		= new Hashtable(  );
        tableVipBonus.Add( "position",	LocatorVipBonusGroup.transform.position );
        tableVipBonus.Add( "time",		0.7f );
        tableVipBonus.Add( "delay",		0.3f );
        tableVipBonus.Add( "loopType",	iTween.LoopType.none );

        // Score
        Hashtable tableTotalScore	= new Hashtable(  );
        tableTotalScore.Add( "position",LocatorTotalScoreGroup.transform.position );
        tableTotalScore.Add( "time",	0.7f );
        tableTotalScore.Add( "delay",	0.4f );
        tableTotalScore.Add( "loopType",iTween.LoopType.none );

        // Reward
        Hashtable tableResultPoint	= new Hashtable(  );
        tableResultPoint.Add( "position",		LocatorResultPointGroup.transform.position );
        tableResultPoint.Add( "time",			0.7f );
        tableResultPoint.Add( "delay",			0.5f );
        tableResultPoint.Add( "loopType",		iTween.LoopType.none );
        // Only the last row has a completion callback, so the count-up starts once every row is in
        // place.
        tableResultPoint.Add( "oncompletetarget",	gameObject );
        tableResultPoint.Add( "oncomplete",		"OnCompleteSlideIn" );

        // すべての文字が入りきったら、数値をカウントアップさせる
        iTween.MoveTo( GameScoreGroup,	tableGameScore );
        iTween.MoveTo( MaxHitBonusGroup,tableMaxHitBonus );
        iTween.MoveTo( TurnBonusGroup,	tableTurnBonus );
        iTween.MoveTo( VipBonusGroup,	tableVipBonus );
        iTween.MoveTo( TotalScoreGroup,	tableTotalScore );
        iTween.MoveTo( ResultPointGroup,tableResultPoint );
    }

    public void OnCompleteSlideIn()
    {
        // Tweens a value from 0 to 100 over 1.5 s. Each step calls ValueUpdate with the
        // percentage, and the end calls OnCompleteValueUpdate.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",	0f,
                "to",	100f,
                "time", 1.5f,
                "easetype",iTween.EaseType.easeInOutExpo,
                "onupdate", "ValueUpdate",
                "oncomplete","OnCompleteValueUpdate"
            )
        );

        // The feed buttons appear as counting starts, and only for a satisfied audience.
        if( isShowSNS )
        {
            FaceBookButton.SetActiveRecursively(true);
            TwitterButton.SetActiveRecursively(true);
        }
    }

    public void ValueUpdate( float val )
    {
        // Each counter shows its final value scaled by val percent and floored: a total of 1920 at
        // val 50 shows 960.
        mGameScore.text	= "" + Mathf.FloorToInt( tmp_score * (val/100) );
        VIP.text		= "" + Mathf.FloorToInt( tmp_vip * (val/100) );
        time.text		= "" + Mathf.FloorToInt( tmp_time * (val/100) );
        Combo.text		= "" + Mathf.FloorToInt( tmp_combo * (val/100) );
        Total.text		= "" + Mathf.FloorToInt( tmp_total * (val/100) );
        Point.text		= "" + Mathf.FloorToInt( tmp_point * (val/100) );
    }
    
    // 最終スコアを描く
    public void OnCompleteValueUpdate()
    {
        // Writing the exact values here makes the shown numbers end on the computed ones, whatever
        // the last step the tween reported.
        mGameScore.text	= "" + tmp_score;
        VIP.text		= "" + tmp_vip;
        time.text		= "" + tmp_time;
        Combo.text		= "" + tmp_combo;
        Total.text		= "" + tmp_total;
        Point.text		= "" + tmp_point;

        // タイムオーバーしたら豆知識を出し、タップしたら終了する
        if( isTimeUp )
        {
            OpenTips();
        }
    }

    private void OpenTips()
    {
        // The board grows from zero height to full scale over 0.35 s, after a 0.3 s delay.
        TipsBoard.transform.localScale = new Vector3( 1f, 0f, 1f );

        // The int form of Random.Range excludes its upper bound, so the key is one of TIPS_TXT00
        // to TIPS_TXT07.
        int tipsNumber	= UnityEngine.Random.Range(0, 8);
        string key		= String.Format("TIPS_TXT{0:D2}", tipsNumber );
        TipsText.text	= GameString.GetString( key );

        TipsBoard.SetActiveRecursively(true);

        // スケールをアニメーションさせる
        Hashtable tableParam	= new Hashtable( );
        tableParam.Add( "scale", new Vector3( 1f, 1f, 1f ) );
        tableParam.Add( "time", 0.35f );
        tableParam.Add( "delay", 0.3f );
        tableParam.Add( "easetype", iTween.EaseType.easeOutExpo );
        iTween.ScaleTo( TipsBoard, tableParam );
    }
    
    // Close
    public override void Close( bool isAnimation )
    {
        base.Close( isAnimation );

        // The guard and any open dialog are cleared even when Close comes while a dialog is up.
        DialogGuard.SetActiveRecursively( false );

        if( TwitterDialog.active )
        {
            CloseDialog( "DialogTwitter" );
        }
        if( RewardDialog.active )
        {
            CloseDialog( "DialogReward" );
        }

        // The VipperManager instance is disposed on every close. The logos are destroyed and their
        // prefab references dropped before UnloadUnusedAssets, so this screen holds none of them.
        EL_Singleton<VipperManager>.GetInstance().Dispose();

        // UI以外で生成したもの
        UnloadLogoAnimation();

        // アンロードする
        Resources.UnloadUnusedAssets();
    }

    protected override void AssignLocalizedStrings()
    {
        // SNSダイアログ共通テキスト
        SnsPostText.text = GameString.GetString( "SNS_TO_FRIEND" );
    }
    
    public void OpenRewardDialog( bool success )
    {
        // Only a successful post opens the reward dialog, plays the sound, sets isReceivedReward
        // and adds 3000 points; false only clears the guard.
        if( success )
        {
            OpenDialog( "DialogReward" );
			isReceivedReward = true;
            SoundPool.PlaySE("SE_HAPPY");

            // KumaPointを追加(3000+P)
            KumaStatus.AddPoint( 3000 );
        }

        // ガード(全画面アクティブタップガード)-- 必ずガードを業とか表示する順序を考えて消すこと
        // The guard stays behind the reward dialog until its OK closes both.
        DialogGuard.SetActiveRecursively(success);
    }
    
    // 完了ダイアログ
    private void OpenDialog( string name )
    {
        // Names other than DialogTwitter and DialogReward are ignored. Either dialog grows from
        // zero height to full size over 0.35 s, ignoring the time scale.
        switch( name )
        {
        case "DialogTwitter":
            TwitterDialogText.text = GameString.GetString( "SNS_FORMAT_POST_TWITTER" );

            TwitterDialog.transform.localScale	= new Vector3( 1f, 0f, 1f );
            TwitterDialog.SetActiveRecursively(	true );

            // スケールをアニメーションさせる
            iTween.ScaleTo( TwitterDialog,
                iTween.Hash
                (
                    "scale",     new Vector3( 1f, 1f, 1f ),
                    "time",      0.35f,
                    "easetype",  iTween.EaseType.easeOutExpo,
                    "ignoretimescale", true
                )
            );

            break;
        case "DialogReward":
            RewardDialogText.text = GameString.GetString( "SNS_FORMAT_GET_REWARD" );
            RewardDialog.transform.localScale	= new Vector3( 1f, 0f, 1f );
            RewardDialog.SetActiveRecursively(	true );

            // スケールをアニメーションさせる
            iTween.ScaleTo( RewardDialog,
                iTween.Hash
                (
                    "scale",     new Vector3( 1f, 1f, 1f ),
                    "time",      0.35f,
                    "easetype",  iTween.EaseType.easeOutExpo,
                    "ignoretimescale", true
                )
            );

            break;
        }
    }

    private void CloseDialog( string name )
    {
        // The dialog shrinks to zero height in 0.25 s, and only then does OnDialogClosed
        // deactivate it, getting the dialog name through oncompleteparams.
        switch( name )
        {
        case "DialogTwitter":
            iTween.ScaleTo( TwitterDialog,
                iTween.Hash(
                    "scale",     new Vector3( 1f, 0f, 1f ),
                    "time",      0.25f,
                    "easetype",  iTween.EaseType.easeOutExpo,
                    "oncompletetarget",	gameObject,
                    "oncomplete",   "OnDialogClosed",
                    "oncompleteparams", "DialogTwitter",
                    "ignoretimescale", true
                )
            );
            break;
        case "DialogReward":
            iTween.ScaleTo( RewardDialog,
                iTween.Hash(
                    "scale",     new Vector3( 1f, 0f, 1f ),
                    "time",      0.25f,
                    "easetype",  iTween.EaseType.easeOutExpo,
                    "oncompletetarget",	gameObject,
                    "oncomplete",   "OnDialogClosed",
                    "oncompleteparams", "DialogReward",
                    "ignoretimescale", true
                )
            );
            break;
        }
    }

    /// <summary>
    /// Called by iTween when a CloseDialog tween ends; unknown names are ignored.
    /// </summary>
    private void OnDialogClosed( string name )
    {
        switch( name )
        {
        case "DialogTwitter":
            TwitterDialog.SetActiveRecursively( false );
            break;
        case "DialogReward":
            RewardDialog.SetActiveRecursively( false );
            break;
        }
    }


    // Logo
    private void LoadLogoAnimation()
    {
        // The four logo prefabs are loaded and instantiated fresh on each Open, then parented to
        // this object at fixed local offsets with z -100.
        CongRes     = Resources.Load("EffectPrefab/logo_cong");
        TimeUpRes   = Resources.Load("EffectPrefab/logo_turnover");
        HighScoreRes= Resources.Load("EffectPrefab/logo_highscore");
        finishRes   = Resources.Load("EffectPrefab/logo_finish");
        
        Cong        = Instantiate( CongRes   ) as GameObject;
        TimeUp      = Instantiate( TimeUpRes ) as GameObject;
        HighScore   = Instantiate( HighScoreRes ) as GameObject;
        finish      = Instantiate( finishRes ) as GameObject;
        
        Cong.transform.parent   = gameObject.transform;
        Cong.transform.localPosition = new Vector3(0, 210, -100);
        TimeUp.transform.parent = gameObject.transform;
        TimeUp.transform.localPosition = new Vector3(0, 200, -100);
        HighScore.transform.parent = gameObject.transform;
        HighScore.transform.localPosition = new Vector3(0, 10, -100);
        finish.transform.parent = gameObject.transform;
        finish.transform.localPosition = new Vector3(0, 350, -100);
    }

    private void UnloadLogoAnimation()
    {
        // Each logo is destroyed only if present and then nulled, so a second call has nothing
        // left to destroy.
        if( Cong != null )
        {
            Destroy( Cong );
            Cong = null;
        }
        if( TimeUp != null )
        {
            Destroy( TimeUp );
            TimeUp = null;
        }
        if( HighScore != null )
        {
            Destroy( HighScore );
            HighScore = null;
        }
        if( finish != null )
        {
            Destroy( finish );
            finish = null;
        }

        CongRes      = null;
        TimeUpRes    = null;
        HighScoreRes = null;
        finishRes    = null;
    }
}
