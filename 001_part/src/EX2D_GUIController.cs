/*
 * Base class for screen-space menus. Each frame it turns the first touch, or the mouse, into a
 * press phase, and on release it raycasts from the GUI camera to find an EX2D_Button to fire. Open
 * activates the hierarchy and either plays the open animation or jumps straight to idle. Close
 * either plays the close animation or hides the menu at once. LateUpdate polls the animation so
 * that Opening becomes Opened, and Closing becomes Closed, when the clip stops. Subclasses hook in
 * through OnUpdateSub, the touch callbacks, OnOpened, OnClosed and AssignLocalizedStrings.
 */
using UnityEngine;
using System;

public class EX2D_GUIController : MonoBehaviour {

	public Camera GUICamera;
	public LayerMask GUILayerMask;

	public string OpenAnimationName;
	public string CloseAnimationName;
	public string IdleAnimationName;

	public bool ControllerEnabled = true;
	public GameManager.GameMode enabledMode = GameManager.GameMode.Status;

	protected UnityEngine.Object payloadObject;
	private Vector3 mBeginInputPosition;
	private Vector3 mPrevInputPosition;

	public enum State
	{
		Idle,
		Opening,
		Opened,
		Closing,
		Closed,
	}

	private State currentState = State.Closed;
	public State GetState()
	{
		return currentState;
	}

	void Start () {
		// The menu starts hidden and becomes visible only through Open, which reactivates the
		// whole hierarchy.
		gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	void Update () {

		if( !ControllerEnabled ) return; // Check Enable per child

		CheckTouch();
		OnUpdateSub();
	}

	protected virtual void OnUpdateSub() {
	}

	void LateUpdate ()
	{
		CheckTransition();
	}

	protected void CheckTouch() {

		// Only the menu whose enabledMode matches the current game mode reacts to input.
		if( GameManager.GetCurrentGameMode() != enabledMode ) return;

		Vector3 inputPosition;
		TouchPhase touchPhase = TouchPhase.Stationary;

		if( Input.touchCount > 0 )
		{
			inputPosition = Input.GetTouch(0).position;
			touchPhase = Input.GetTouch(0).phase;
		}
		else
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
				touchPhase = TouchPhase.Began;
				mPrevInputPosition = Input.mousePosition;
			}
			// On the frame the mouse button goes down, mPrevInputPosition equals the pointer, so
			// that frame reports Began rather than Moved.
			if( Input.GetMouseButtonUp( 0 ) )
			{
				touchPhase = TouchPhase.Ended;
			}
			// Pointer movement outside a release is reported as Moved.
			else if( mPrevInputPosition != Input.mousePosition )
			{
				touchPhase = TouchPhase.Moved;
			}

			inputPosition = Input.mousePosition;
		}


		if( touchPhase == TouchPhase.Began )
		{
			OnTouchBegan();
		}
		else if( touchPhase == TouchPhase.Moved )
		{
			OnTouchMoved();
			mPrevInputPosition = inputPosition;
		}
		else if( touchPhase == TouchPhase.Ended )
		{
			bool route = OnTouchEnded();

			// Buttons fire only on release, and only when OnTouchEnded allows it; the return
			// values of OnTouchBegan and OnTouchMoved are not used.
			if( route )
			{
				Ray ray = GUICamera.ScreenPointToRay(inputPosition);
				RaycastHit hit;
				if( Physics.Raycast( ray, out hit, 1000.0f, GUILayerMask.value ) )
				{
					EX2D_Button button = hit.collider.gameObject.GetComponent<EX2D_Button>();
					if( button != null )
						button.InvokeCallBack();
				}	
			}
		}
	}

	// プレス開始。
	protected virtual bool OnTouchBegan()
	{
		return true;
	}

	// プレス中。
	protected virtual bool OnTouchMoved()
	{
		return true;
	}

	// プレス終了。
	protected virtual bool OnTouchEnded()
	{
		return true;
	}

	/// <summary>
	/// This runs in LateUpdate even while ControllerEnabled is false, so an animated transition
	/// completes and re-enables input once its clip stops playing.
	/// </summary>
	private void CheckTransition()
	{
		switch( currentState )
		{
			case State.Opening:
				if( gameObject.animation.IsPlaying( OpenAnimationName ) == false )
				{
					currentState = State.Opened;
					ControllerEnabled = true;
					gameObject.animation.Play( IdleAnimationName );

					OnOpened();
				}
			break;
			case State.Closing:
				if( gameObject.animation.IsPlaying( CloseAnimationName ) == false )
				{
					currentState = State.Closed;
					ControllerEnabled = false;
					OnClosed();
					gameObject.SetActiveRecursively(false);
				}
			break;
			default: // Idle, Opened, Closed
			break;
		}
	}

	public virtual void Open( bool isAnimation ) {

		gameObject.SetActiveRecursively(true);
		AssignLocalizedStrings();

		if( isAnimation )
		{
			gameObject.animation.Play( OpenAnimationName );
			currentState = State.Opening;
			ControllerEnabled = false;
		}
		else
		{
			gameObject.animation.Play( IdleAnimationName );
			currentState = State.Opened;
			ControllerEnabled = true;
			OnOpened();
		}
	}
	public virtual void Open( bool isAnimation, UnityEngine.Object payload ) {
		payloadObject = payload;
		Open( isAnimation );
	}

	public virtual void Close( bool isAnimation ) {

		// The menu owns the payload passed to Open and destroys it on every Close.
		if( payloadObject != null )
		{
			Destroy( payloadObject );
			payloadObject = null;
		}

		if( isAnimation )
		{
			gameObject.animation.Play( CloseAnimationName );
			currentState = State.Closing;
			ControllerEnabled = false;
		}
		else
		{
			currentState = State.Closed;
			ControllerEnabled = false;
			OnClosed();
			gameObject.SetActiveRecursively(false);
		}
	}

	protected virtual void AssignLocalizedStrings() {
	}

	public virtual void OnButtonPressed( EX2D_Button iButton ) {
	}

	public virtual void OnOpened() {
	}

	public virtual void OnClosed() {
	}
}
