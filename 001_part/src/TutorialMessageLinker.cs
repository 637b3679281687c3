/*
 * Fills a text with the localized string for LocalizeKey at start, and opens or closes a message
 * board by tweening its y scale. Open activates the board at zero height and grows it over 0.35 s.
 * Close shrinks it over 0.25 s, and iTween then calls OnClosed, which deactivates the board.
 */
using UnityEngine;

public class TutorialMessageLinker : MonoBehaviour {
	public string			LocalizeKey;
	public exSpriteFont		Text;
	public GameObject		MessageBoard;
	
	void Start () {
		Text.text = GameString.GetString( LocalizeKey );
	}
	
	public void Open()
	{
		MessageBoard.transform.localScale = new Vector3( 1, 0, 1 );
		MessageBoard.SetActiveRecursively( true );
		iTween.ScaleTo( MessageBoard.gameObject, iTween.Hash( "scale", new Vector3( 1, 1, 1 ), "time", 0.35f, "easetype", iTween.EaseType.easeOutExpo ) );
	}
	
	public void Close()
	{
		iTween.ScaleTo( MessageBoard.gameObject, iTween.Hash( "scale", new Vector3( 1, 0, 1 ), "time", 0.25f, "easetype", iTween.EaseType.easeOutExpo, "oncompletetarget", gameObject, "oncomplete", "OnClosed" ) );
	}
	
	public void OnClosed()
	{
		MessageBoard.SetActiveRecursively( false );
	}
}
