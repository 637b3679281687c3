using UnityEngine;

public class PuzzlePiece : MonoBehaviour {

	private	int			pieceID = -1;

	// Use this for initialization
	void Start () {
		// The object name must be an integer; if it isn't, pieceID stays -1.
		if ( !int.TryParse ( gameObject.name, out pieceID ) ) pieceID = -1;
	}

	public	int		GetID() {
		return pieceID;
	}
}
