/*
 * Decides which firework, if any, a group of erased special blocks forms. Start copies each fire's
 * hand from the parameters into fixed tables, padding unused slots with -1, then passes every
 * non-empty hand through CheckHand once. CheckHand matches on the input's smallest value and its
 * count, then chooses the matching unlocked fire with the highest priority. InitVerifyTable has to
 * run before CheckHand, and running it again picks up changed parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleHandChecker : EL_Singleton<PuzzleHandChecker> {
	//最大火の手数.NULLCを含む.
	private const int FIRE_NUM = GameData.FIREWORKS_SPECIAL_NUM;
	//最大手数長.
	private const int MAX_LEN = 10;

	//火のアンロック状態.
	private bool[]	unlockStates		= new bool[FIRE_NUM];

	//手を保持する. pair[10, 4] =  緑, 青, 青, 橙
	private	int[,]	verifyTable			= new int[FIRE_NUM, MAX_LEN];
	//橙を除く手数を保持する: pair[10, 3]
	private	int[]	verifyLength		= new int[FIRE_NUM];
	//手を比較するとき優先度に使う: pair[10, 4]
	private int[]	verifyPriority		= new int[FIRE_NUM];

	
	protected override void Initialize() {
	}

	void Start() {
		InitVerifyTable();
		InitUnlockState();

		DebugChecker ();
	}

	public	void	InitVerifyTable() {
		for ( int i = 0; i < FIRE_NUM; i ++ ) {
			Fire fire = Parameters.Fireworks.GetFire( i );
			int	length = fire.HandLength;

			verifyLength[i] = length;
			for ( int j = 0; j < MAX_LEN; j ++ ) {
				// Hands longer than MAX_LEN keep only their first ten entries here, but
				// verifyLength still records the full length.
				if ( j < length ) {
					verifyTable[i, j]	=	fire.Hand[j];
				} else {
					verifyTable[i, j]	=	-1;
				}
			}
			verifyPriority[i] = fire.HandLength;
		}
	}

	public	void	InitUnlockState() {
		for ( int i = 0; i < FIRE_NUM; i ++ ) {
			unlockStates[i] = FireworksStatus.IsUnlocked( i );
		}
	}

	/* 一手を判定する */
	public	int		CheckHand( int[] input ) {

		// input needs at least one element because sortedInput[0] is read; the sort works on a
		// copy, so the caller's array keeps its order.
		int len = input.Length;
		int[] sortedInput = new int[len];
		for ( int i = 0; i < len; i ++ ) {
			sortedInput[i] = input[i];
		}
		//パズル処理は毎フレームやるので安全なソート.
		System.Array.Sort( sortedInput );

		List<int> suitableHands = new List<int>();

		for ( int i = 0; i < FIRE_NUM; i ++ ) {
			bool matched = true;

			if ( verifyLength[i] <= 0 ) {
				continue;
			}
			int fireCompareLen = verifyLength[i];
			//一番強い手で比較する.
			int	fireSmallest = verifyTable[i,0];
			int inputSmallest	= sortedInput[0];
			// Example: input {3,1,1} sorts to {1,1,3}. A hand whose first stored entry is 1
			// matches if its length is 3, but not if it is 4. No other entries are compared.
			if ( inputSmallest == fireSmallest && len >= fireCompareLen ) {
				matched =  true;
			} else {
				matched = false;
			}

			if ( matched ) {
				suitableHands.Add ( i );
			}
		}

		if ( suitableHands.Count == 0 ) {
		   return -1;
		}

		int	fireIndex = -1;
		int refPriority = 0;
		for ( int i = 0; i < suitableHands.Count; i ++ ) {
			// Priority is the hand length. Because the test is <=, a later index with equal
			// priority replaces an earlier one. Locked fires are skipped, so -1 is returned when
			// every match is locked.
			if ( refPriority <= verifyPriority[suitableHands[i]] ) {
				if ( FireworksStatus.IsUnlocked( suitableHands[i] ) ) {
					refPriority = verifyPriority[suitableHands[i]];
					fireIndex = suitableHands[i];
				}
			}
		}
		suitableHands.Clear();
		return fireIndex;
	}

	public	void	DebugChecker() {
		for ( int i = 0; i < FIRE_NUM; i ++ ) {
			int compareLength = Parameters.Fireworks.GetFire(i).HandLength;
			if ( compareLength == 0 ) {
				Debug.Log( "DebugChecker: " + i + " zero length" );
				continue;
			}
			int[]	testHand = new int[compareLength];
			System.Array.Copy(Parameters.Fireworks.GetFire(i).Hand, 
			                  testHand, compareLength );
			CheckHand ( testHand );
		}
	}
}
