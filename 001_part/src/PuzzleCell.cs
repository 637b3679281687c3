/*
 * Holds the puzzle board as three parallel 6×12 grids indexed [column, row]: block values, the
 * value each cell held before its latest Set, and per-cell bit flags. Rows 0–5 are the shown area
 * and rows 6–11 are stock. Block reads and writes accept rows 0–11, but the single-cell mask
 * methods accept only rows 0–5, so for stock rows they return 0 or do nothing; the whole-board
 * mask methods and both initializers cover all 12 rows. Out-of-range coordinates do not throw
 * here: getters return 0, the empty value, and setters return without effect.
 */
using UnityEngine;

public class PuzzleCell : MonoBehaviour {

	private int	BlockTypes = PuzzleLogic.BLOCK_TYPES;

	public	const int STAGE_SIZE_X			= 6;
	public	const int STAGE_SIZE_Y			= 6;
	public	const int STAGE_STOCK_Y			= 12;
	public	const int STAGE_DISP_X			= 6;
	public	const int STAGE_DISP_Y			= 6;

	/// <summary>
	/// Bit flags combined in mask with SetMask (OR) and removed with UnsetMask (AND NOT), so one
	/// cell can carry several at once, e.g. 1 | 4 | 16 = 21.
	/// </summary>
	public	const int MASK_SEARCHED			= 1;
	public	const int MASK_RECHARGE			= 2;
	public	const int MASK_ACTIVE			= 4;
	public	const int MASK_YAKU				= 16;

	public	int[,]	cell = new int[STAGE_SIZE_X, STAGE_STOCK_Y];
	public	int[,]	mask = new int[STAGE_SIZE_X, STAGE_STOCK_Y];
	public	int[,]	last = new int[STAGE_SIZE_X, STAGE_STOCK_Y];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public	void	InitializeCell(int blocks) {
		BlockTypes = blocks;
		for ( int i = 0; i < STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < STAGE_STOCK_Y; j ++ ) {
				// Random.Range with int arguments excludes the upper bound, so with 5 block types
				// this fills values 1 to 4 and never 0, the empty value.
				cell[i,j] = Random.Range ( 1, BlockTypes );
				last[i,j] = cell[i,j];
				mask[i,j] = 0;
			}
		}
	}

	public void InitializeTutorialCell() {
		for ( int i = 0; i < STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < STAGE_STOCK_Y; j ++ ) {
				// The tutorial table is read as [row, column], the transpose of cell.
				cell[i,j] = TutorialManager.tutorialCell[j,i];
				last[i,j] = cell[i,j];
				mask[i,j] = 0;
			}
		}
	}

	public	int		Get ( int x, int y ) {
		if ( x >= STAGE_SIZE_X || x < 0 ) {
			return 0;
		}
		if ( y >= STAGE_STOCK_Y || y < 0 ) {
			return 0;
		}
		return cell[x, y];
	}

	public	int		GetLast ( int x, int y ) {
		if ( x >= STAGE_SIZE_X || x < 0 ) {
			return 0;
		}
		if ( y >= STAGE_STOCK_Y || y < 0 ) {
			return 0;
		}
		return last[x, y];
	}

	public	void	Set ( int x, int y, int val ) {
		if ( x >= STAGE_SIZE_X || x < 0 ) {
			return;
		}
		if ( y >= STAGE_STOCK_Y || y < 0 ) {
			return;
		}
		last[x, y] = cell[x, y];
		cell[x, y] = val;
	}

	public int	GetMask ( int x, int y ) {
		if ( x >= STAGE_SIZE_X || x < 0 ) {
			return 0;
		}
		if ( y >= STAGE_SIZE_Y || y < 0 ) {
			return 0;
		}
		return mask[x,y];
	}

	public void SetMask( int x, int y, int val ) {
		if ( x >= STAGE_SIZE_X || x < 0 ) {
			return;
		}
		if ( y >= STAGE_SIZE_Y || y < 0 ) {
			return;
		}
		mask[x, y] |= val;
	}

	public void UnsetMask( int x, int y, int val ) {
		if ( x >= STAGE_SIZE_X || x < 0 ) {
			return;
		}
		if ( y >= STAGE_SIZE_Y || y < 0 ) {
			return;
		}
		mask[x, y] &= ~val;
	}

	public void UnsetMask( int val ) {
		for ( int i = 0; i < STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < STAGE_STOCK_Y; j ++ ) {
				mask[i,j] &= ~val;
			}
		}
	}

	public void ResetMask() {
		for ( int i = 0; i < STAGE_SIZE_X; i ++ ) {
			for ( int j = 0; j < STAGE_STOCK_Y; j ++ ) {
				mask[i,j] = 0;
			}
		}
	}

	public	void dumpCell() {
		for ( int j = 0; j < STAGE_DISP_Y; j ++ ) {
			Debug.Log( cell[0,j] + " " + cell[1,j] + " " + cell[2,j] + " " + cell[3,j] + " " + cell[4,j] + " " + cell[5,j] );
		}
	}

	public	void dumpAllCell() {
		Debug.LogWarning("DUMP ALL CELL");
		for ( int j = 0; j < STAGE_STOCK_Y; j ++ ) {
			Debug.Log( cell[0,j] + " " + cell[1,j] + " " + cell[2,j] + " " + cell[3,j] + " " + cell[4,j] + " " + cell[5,j] );
		}
	}

	public	void	dumpMask() {
		Debug.LogWarning( "DUMP MASK" );
		for ( int j = 0; j < STAGE_SIZE_Y; j ++ ) {
			Debug.Log( mask[0,j] + " " + mask[1,j] + " " + mask[2,j] + " " + mask[3,j] + " " + mask[4,j] + " " + mask[5,j] );
		}
	}
}
