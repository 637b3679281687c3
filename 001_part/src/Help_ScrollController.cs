/*
 * Loads three help page prefabs into a soft-clip area, stacked 400 units apart, and lets the user
 * drag them vertically with a touch or the mouse. Update does nothing until LoadElements has run.
 * UnloadElements destroys the pages and turns input off again. CheckTouch turns input into began,
 * moved and ended phases. A move that hits the collider named ScrollArea shifts every page by the
 * vertical drag delta, unless that would put the first page below 0 or the last page above -450.
 */
using UnityEngine;
using System.Collections.Generic;

public class Help_ScrollController : MonoBehaviour {
	const int			HELP_PREFAB_COUNT = 3;
	
	public				LayerMask ScrollLayer;
	public				Camera UICamera;
	public				exSoftClip	Clip;

	bool 				controllerEnabled;
	List<Help_ScrollElement>	scrollElements = new List<Help_ScrollElement>();
	bool				isScrollStarted = false;
	bool				isTouched = false;
	Vector3				scrollStartPos = Vector2.zero;
	Vector3				prevInputPosition;
	 
	public void LoadElements () {
		for ( int i = 0; i < HELP_PREFAB_COUNT; ++i ) {
			// Loads Prefab/Help/Help0 to Help2 and places them under the clip at y 0, -400 and
			// -800.
			GameObject page = Instantiate( Resources.Load( "Prefab/Help/Help" + i ) ) as GameObject;
			page.transform.parent = Clip.gameObject.transform;
			
			page.transform.localPosition = new Vector3( 0, -400 * i, 0 );

			scrollElements.Add( page.GetComponent< Help_ScrollElement >() );
		}
		
		Clip.UpdateClipList();
		
		controllerEnabled = true;
	}
	
	public void UnloadElements ()
	{
		controllerEnabled = false;
		
		foreach ( Help_ScrollElement element in scrollElements ) {
			Destroy( element.gameObject );
		}
		
		scrollElements.Clear();

		Resources.UnloadUnusedAssets();
	}
	
	void Start () {

	}
	
	void Update () {
		if ( controllerEnabled == false )
			return;
		
		CheckTouch();
	}

	/// <summary>
	/// The first touch has priority; with no touch the mouse acts as a touch, and only a held
	/// button moves.
	/// </summary>
	void CheckTouch()
	{
		Vector3 touchPos;
		// Stationary is the default, so a frame with no press, release or mouse motion does
		// nothing.
		TouchPhase phase = TouchPhase.Stationary;
		if( Input.touchCount > 0 ) {
			touchPos = Input.GetTouch( 0 ).position;		
			phase = Input.GetTouch( 0 ).phase;
		}
		else {
			if( Input.GetMouseButtonDown( 0 ) ) {
				phase = TouchPhase.Began;
				prevInputPosition = Input.mousePosition;
				isTouched = true;
			}
			if( Input.GetMouseButtonUp( 0 ) ) {
				phase = TouchPhase.Ended;
				isTouched = false;
			}
			if( isTouched ) {
				// prevInputPosition changes only on a press and after a scroll step. A held mouse
				// therefore counts as moving while it stays away from the last scrolled point.
				if( prevInputPosition != Input.mousePosition ) {
					phase = TouchPhase.Moved;
				}
			}
			touchPos = Input.mousePosition;
		}
		
		if ( phase == TouchPhase.Began ) {
			Ray ray = UICamera.ScreenPointToRay( touchPos );
			RaycastHit hit;
			
			if ( Physics.Raycast( ray, out hit, 1000.0f, ScrollLayer.value ) ) {
				if ( hit.collider.gameObject.name == "ScrollArea" ) {
					isScrollStarted = false;
					scrollStartPos = touchPos;
				}
			}
		}
		else if ( phase == TouchPhase.Moved ) {
			Ray ray = UICamera.ScreenPointToRay( touchPos );
			RaycastHit hit;
			
			if ( Physics.Raycast( ray, out hit, 1000.0f, ScrollLayer.value ) ) {
				if ( hit.collider.gameObject.name == "ScrollArea" ) {
					isScrollStarted = true;
					
					// The delta is measured from the last scrolled point, because scrollStartPos
					// is reset after each step. For example, dragging from y 500 to 530 gives
					// diffY -30, and every page moves up 30.
					Vector3 diffVec = scrollStartPos - touchPos;
					float diffY = diffVec.y;
					
					Help_ScrollElement firstElement = scrollElements[ 0 ];
					Help_ScrollElement lastElement = scrollElements[ scrollElements.Count - 1 ];
					
					Vector3 firstLocalPos = firstElement.gameObject.transform.localPosition;
					Vector3 lastLocalPos = lastElement.gameObject.transform.localPosition;
					
					float estimatedY = firstLocalPos.y - diffY;
					float estimatedLastY = lastLocalPos.y - diffY;
					
					// A step that would overrun is dropped, not clamped. With the first page at y
					// 10 and diffY 20 the estimate is -10, so nothing moves.
					if ( estimatedY < 0 || estimatedLastY > -450 )
						diffY = 0;

					foreach ( Help_ScrollElement element in scrollElements ) {
						Vector3 localPos = element.gameObject.transform.localPosition;
						localPos.y -= diffY;
						element.transform.localPosition = localPos;
					}

					scrollStartPos = touchPos;
					prevInputPosition = touchPos;
				}
			}
		}
		else if ( phase == TouchPhase.Ended ) {
			isScrollStarted = false;
			scrollStartPos = Vector2.zero;
		}
	}
}
