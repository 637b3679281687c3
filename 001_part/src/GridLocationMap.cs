/*
 * Sizes a location icon on a background map as a square that covers GridCount of MaxGridCount
 * cells, and places it by grid coordinates. Start derives the cell width from the background
 * sprite's width. SetGridLocation moves the icon by whole cells. In debug mode, Update reapplies
 * debugX and debugY every frame.
 */
using UnityEngine;

public class GridLocationMap : MonoBehaviour {
	public GameObject Background;
	public GameObject LocationIcon;
	public GameObject ScrollModeFrame;
	
	private exSprite backSprite;
	private exSprite locationSprite;
	private exSprite mapScrollSprite;
    private exSpriteAnimation mapAnimation;
	
	public int GridCount;
	public int MaxGridCount;
	
	private int movementRange;
	private float maxWidth;
	private float unitWidth;
	
	public bool debug;
	public int debugX;
	public int debugY;

	private bool isBlink;
	public Color spriteBlinkColor;
	private Color defaultColor = Color.white;
	
	void Start ()
	{
		// For example, MaxGridCount 10 and GridCount 3 give a range of 7, so x and y each accept 0
		// to 7.
		movementRange = MaxGridCount - GridCount;
		
		backSprite = Background.GetComponent< exSprite >();
		locationSprite = LocationIcon.GetComponent< exSprite >();
		mapScrollSprite = ScrollModeFrame.GetComponent< exSprite >();
        mapAnimation = ScrollModeFrame.GetComponent<exSpriteAnimation>();
		
		maxWidth = backSprite.width;
		unitWidth = maxWidth / MaxGridCount;
		
		locationSprite.width = unitWidth * GridCount;
		locationSprite.height = unitWidth * GridCount;

		isBlink = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( debug )
		{
			SetGridLocation( debugX, debugY );
		}
	}
	
	public void SetGridLocation( int x, int y )
	{
		// Out-of-range coordinates are ignored, and the icon stays where it was.
		if ( x > movementRange || x < 0 )
		{
			return;
		}
		
		if ( y > movementRange || y < 0 )
		{
			return;
		}
		
		LocationIcon.transform.localPosition = new Vector3( x * unitWidth, y * unitWidth, 0 );
	}

	/// <summary>
	/// Clearing the blink resets the background color to white. Setting it only stores the flag.
	/// </summary>
	public void SetBlinker ( bool blink )
	{
		isBlink = blink;
		if ( blink == false ) {
			backSprite.color = defaultColor;
		}
	}
	
	public void SetFrameVisible ( bool visible )
	{
		if ( visible == true ) {
            mapAnimation.Play("MapScrollIconAnimation");
		}
		else {
            mapAnimation.Stop();
		}
	}
}
