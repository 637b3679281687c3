/*
 * Shows a chain-count label that rises from local y 0 to MoveY over MoveTime, then destroys its
 * own object. Start first sets the local position to (0, 0, -550). It then shifts the object left
 * if its sprite's right edge passes x 230.
 */
using UnityEngine;

public class GoodEffectTransition : MonoBehaviour {
	public exSpriteFont ChainText;
	public int			chainsNum;
	
	private float startY;
	public float MoveY;
	
	public float MoveTime;
	private float elapsedTime;
	
	public bool			autoDestroy = true;
	
	void Start ()
	{
		//見えない部分を打ち消すために一度、高い位置に持っていく
		gameObject.transform.localPosition = new Vector3( 0, 0, -550 );
		
		exSprite sprite = GetComponent< exSprite >();
		
		//画面端からはみ出ないように位置を調整
		float edge = (sprite.width / 2) + transform.position.x;
		
		// For example, width 100 at x 200 gives an edge of 250, so the object moves 20 to the
		// left.
		if ( edge > 230 ) {
			transform.position -= Vector3.right * ( edge - 230 );
		}
		
		ChainText.text = chainsNum + " Chain";
		startY = 0;
		
		elapsedTime = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		elapsedTime += Time.deltaTime;
		
		if ( elapsedTime >= MoveTime ) {
			Destroy( gameObject );
		}
		else {
			float y = Mathf.Lerp( startY, MoveY, elapsedTime / MoveTime );
			
			Vector3 vec = gameObject.transform.localPosition;
			vec.y = y;
			gameObject.transform.localPosition = vec;
		}
	}
}
