using UnityEngine;

public class PuzzlePiece : MonoBehaviour {

	private	int			pieceID = -1;

	// Use this for initialization
	void Start () {
		// The object name must be an integer; if it isn't, TryParse sets pieceID to 0, not -1.
		int.TryParse ( gameObject.name, out pieceID );
	}

	public	int		GetID() {
		return pieceID;
	}
}
