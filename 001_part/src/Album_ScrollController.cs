/*
 * Builds a scrolling album of special audiences, one row per group of three IDs, and handles touch
 * scrolling and taps on it. LoadElements creates each row under the soft clip and fills each slot.
 * A slot gets a frame and icon chosen by the audience's state, lock overlay and rank text, a
 * hard-mode badge, and a button that reports back to OnButtonPressed; input is enabled afterwards.
 * Update runs CheckTouch only while enabled, turning touch or mouse input into per-frame drags of
 * all rows within fixed limits and quick flicks into a decaying inertial scroll. Taps open an info
 * popup for audiences whose state is NotSatisfied or higher, unless the touch that just ended was
 * a drag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Album_ScrollController : MonoBehaviour {
	public LayerMask ScrollLayer;
    public Camera UICamera;	
    public GameObject ScrollElementPrefab;
	public exSoftClip Clip;

	public GameObject NewIconPrefab;
	private GameObject newIconRef;
	/// <summary>
	/// ID that carries the new-marker icon, or -1 when none was placed; set together with
	/// newIconRef so a tap on that slot can remove both.
	/// </summary>
	private int newVipID = -1;

	/// <summary>
	/// Gates Update, so CheckTouch, which reads the first and last rows, never runs before
	/// LoadElements has built them or after UnloadElements cleared them.
	/// </summary>
	private bool controllerEnabled;
	
	private List<Album_ScrollElement> scrollElements = new List<Album_ScrollElement>();
	private UnityEngine.Object hatenaIconPrefab;

	private bool isScrollStarted;
	private Vector3 scrollStartPos = Vector2.zero;
	/// <summary>
	/// Set when a touch that moved more than 5 pixels ends and cleared on the next Began, so
	/// OnButtonPressed ignores taps for a drag's release.
	/// </summary>
	private bool isScrollEnded;

	private bool isTouched;
	private Vector3 prevInputPosition;
	private Vector3 flickStartPos;
	private float inertialY;
	private bool isInertialScroll;
	/// <summary>
	/// Accumulates only over Moved frames since the last Began, so pauses with the finger held
	/// still do not count towards the flick window.
	/// </summary>
	private float dragTime;

	public void LoadElements() {
		int numElems = GameData.AUDIENCE_NUM;
        int elemIdx = 0;
        hatenaIconPrefab = Resources.Load("Fire/FireIcon_Lock");
		// i advances by three audience IDs per row while elemIdx counts rows. For example, i = 6
		// gives elemIdx 2, a row at y = -320, stage 2 and slots for IDs 6, 7 and 8.
		for (int i=0; i<numElems; i+=3) {
            GameObject iElem = (GameObject)Instantiate(ScrollElementPrefab);
            iElem.transform.parent = Clip.gameObject.transform;
			Vector3 iPos = new Vector3(0, -160 * elemIdx, 0);
			iElem.transform.localPosition = iPos;

			SpecialAudience iAudience = Parameters.Audiences.GetAudience(i);
			Stage iStage = Parameters.Stages.GetStage(i/3);

			Album_ScrollElement elem = iElem.GetComponent<Album_ScrollElement>();
			if (elem != null) {
				for (int j=0; j<3; j++) {
					int iId = i + j;
					SpecialAudienceStatus.State iState = SpecialAudienceStatus.GetState(iId);
					string pfName = string.Empty;
					// The frame prefab reflects progress: Frame0 for Locked, Frame1 for
					// NotSatisfied, Frame2 for Satisfied.
					switch (iState) {
	                case SpecialAudienceStatus.State.Locked:
	                    pfName = "IconFrame/Frame0";
						break;
	                case SpecialAudienceStatus.State.NotSatisfied:
	                    pfName = "IconFrame/Frame1";
	                    break;
	                case SpecialAudienceStatus.State.Satisfied:
	                    pfName = "IconFrame/Frame2";
	                    break;
					}
					GameObject iFrame = Instantiate(Resources.Load(pfName)) as GameObject;
					iFrame.transform.parent = elem.IconLocator[j].transform;
					iFrame.transform.localPosition = new Vector3(0, 0, 0);

					// The state's integer value picks the folder and the ID is padded to two
					// digits. For example, ID 7 in a state with value n loads Audience/n/Icon_07.
					string prefabName = "Audience/" + (int)iState + string.Format("/Icon_{0:D2}", iId);
                    GameObject iBG = (GameObject)Instantiate(Resources.Load(prefabName));
                    iBG.transform.parent = elem.Buttons[j].transform;
                    iBG.transform.localPosition = new Vector3(0, 0, 1);

					// Only the slot matching the pending new-VIP ID gets the marker; its reference
					// and ID are kept for OnButtonPressed.
					if (MessageManager.HasNewVip() && MessageManager.GetNewVipID() == iId) {
						newIconRef = (GameObject)Instantiate(NewIconPrefab);
						newIconRef.transform.parent = iBG.transform;
						newIconRef.transform.localPosition = new Vector3(-20, 50, -50);
						newVipID = iId;
					}

                    // Locked icons are drawn as black silhouettes with the lock prefab placed in
                    // front of them at z -1.
                    bool bLocked = iState == SpecialAudienceStatus.State.Locked;
                    if (bLocked) {
                        exSprite bgSprite = iBG.GetComponent<exSprite>();
                        if (bgSprite != null) {
                        	bgSprite.color = Color.black;
                        }

                        GameObject hatenaIcon = (GameObject)Instantiate(hatenaIconPrefab);
                        hatenaIcon.transform.parent = iBG.transform;
						hatenaIcon.transform.localPosition = new Vector3(0, 0, -1);
                    }

                    // Locked slots show the stage's AppearLeastFireCount for that column as the
                    // requirement; other slots blank and hide the text.
                    if (bLocked) {
                        int iCondition = iStage.AppearLeastFireCount[j];
                        elem.RankTexts[j].text = "Rank " + iCondition.ToString();
                    } else {
						elem.RankTexts[j].text = string.Empty;
						elem.RankTexts[j].gameObject.SetActiveRecursively(false);
                    }

                    // The ID is encoded in the button name so OnButtonPressed can parse it back
                    // after stripping the prefix.
                    elem.Buttons[j].Name = "ELEM_" + (i+j).ToString();
                    elem.Buttons[j].CallBackClass = gameObject;
                    elem.Buttons[j].MethodToInvoke = "OnButtonPressed";

					// A badge appears only when hard mode is active and that audience's hard-mode
					// state is true.
					if ( GameData.GetHardModeActive() ) {
						elem.HardBadge[j].gameObject.SetActiveRecursively( SpecialAudienceStatus.GetHardModeState(iId) );
					} else {
						elem.HardBadge[j].gameObject.SetActiveRecursively( false );
					}
				}
			}

			scrollElements.Add(elem);
			elemIdx++;
		}

		// Runs after every row has been parented under the clip object.
		Clip.UpdateClipList();
		controllerEnabled = true;
	}

	/// <summary>
	/// Disables input before destroying rows, then drops the lock prefab reference so
	/// UnloadUnusedAssets can release assets no longer referenced.
	/// </summary>
	public void UnloadElements() {
		controllerEnabled = false;

		foreach (Album_ScrollElement iElem in scrollElements) {
			Destroy(iElem.gameObject);
		}
		if ( hatenaIconPrefab != null ) {
			hatenaIconPrefab = null;
		}
		scrollElements.Clear();
		Resources.UnloadUnusedAssets();
	}

	void Start () {
	}
	
	void Update() {
		if (!controllerEnabled) return;
		
		CheckTouch();
	}

	/// <summary>
	/// Reads the first touch, or emulates phases from the left mouse button. Moved is reported
	/// while the button is held and the pointer differs from prevInputPosition; if press and
	/// release fall in the same frame, Ended wins.
	/// </summary>
	private void CheckTouch() {
        Vector3 eventPos;
        TouchPhase eventType = TouchPhase.Stationary;
        if (Input.touchCount > 0) {
            eventPos = Input.GetTouch(0).position;
            eventType = Input.GetTouch(0).phase;
        } else {
            if (Input.GetMouseButtonDown(0)) {
                eventType = TouchPhase.Began;
                prevInputPosition = Input.mousePosition;
                isTouched = true;
            }
            if (Input.GetMouseButtonUp(0)) {
                eventType = TouchPhase.Ended;
                isTouched = false;
            }
            if (isTouched && prevInputPosition != Input.mousePosition) {
                eventType = TouchPhase.Moved;
            }
            eventPos = Input.mousePosition;
        }

        RaycastHit hit;
        Ray ray;
        if (eventType == TouchPhase.Began) {
            ray = UICamera.ScreenPointToRay(eventPos);
            // Drag tracking starts only when the press lands within 1000 units on ScrollLayer, on
            // the ScrollArea collider or on a button.
            if (Physics.Raycast(ray, out hit, 1000, ScrollLayer.value)) {
                EX2D_Button button = hit.collider.gameObject.GetComponent<EX2D_Button>();
                if (hit.collider.gameObject.name=="ScrollArea" || button != null) {
					isScrollStarted = false;
                    scrollStartPos = eventPos;

                    flickStartPos = eventPos;
                }
            }

			// Runs on every press, even one that misses the scroll area, so any new touch
			// re-enables taps and stops inertia.
			isScrollEnded = false;
			prevInputPosition = eventPos;

            isInertialScroll = false;
            dragTime = 0;
        }
        else if (eventType == TouchPhase.Moved) {
            dragTime += Time.deltaTime;
            ray = UICamera.ScreenPointToRay(eventPos);
            if (Physics.Raycast(ray, out hit, 1000, ScrollLayer.value)) {
                EX2D_Button button = hit.collider.gameObject.GetComponent<EX2D_Button>();
                if (hit.collider.gameObject.name == "ScrollArea" || button != null) {
                    // dy is the screen-space y change since the last processed move. Moving the
                    // finger up makes dy negative, and subtracting it raises the rows.
                    Vector3 diff = scrollStartPos - eventPos;
					float dy = diff.y;

                    // A 5-pixel threshold separates a drag from a tap; once crossed, the release
                    // will block OnButtonPressed.
                    if (Mathf.Abs(dy)>5 && !isScrollStarted) {
						isScrollStarted = true;
                    }

					Album_ScrollElement topElem = scrollElements[0];
					Album_ScrollElement botElem = scrollElements[scrollElements.Count-1];
					Vector3 topPos = topElem.gameObject.transform.localPosition;
					Vector3 botPos = botElem.gameObject.transform.localPosition;
					float clampTop = topPos.y - dy;
					float clampBot = botPos.y - dy;
					// The whole step is cancelled if the top row would go below 0 or the bottom
					// row above -400. For example, with the top row at 0, dragging down 8 pixels
					// gives clampTop -8, so nothing moves.
					if (clampTop<0 || clampBot > -400)  {
						dy = 0;
					}

                    foreach (Album_ScrollElement iElem in scrollElements) {
						Vector3 iPos = iElem.gameObject.transform.localPosition;
						iPos.y -= dy;
						iElem.transform.localPosition = iPos;
                    }

					// Re-basing each frame makes the next dy a per-frame delta rather than a
					// distance from the press.
					scrollStartPos = eventPos;
                    prevInputPosition = eventPos;
                }
            }
        } else if (eventType == TouchPhase.Ended) {
            if (isScrollStarted && !isScrollEnded) {
                isScrollEnded = true;
            }
				
			// A flick needs more than 10 pixels between press and last move within under 0.15 s of
			// moving; the total y displacement becomes the initial per-frame inertia.
			Vector3 diffScroll = flickStartPos-prevInputPosition;
			if (diffScroll.magnitude>10 && dragTime < 0.15f) {
				isInertialScroll = true;
				inertialY = diffScroll.y;
			}
			isScrollStarted = false;
			scrollStartPos = Vector2.zero;
        }

        if (isInertialScroll) {
            // Decays by deltaTime times 9 per frame. At 60 fps that keeps 85 percent, so 100
            // becomes 85 and then 72.25. With deltaTime of at least about 0.11 s, Lerp clamps and
            // inertia drops to 0 at once.
            inertialY = Mathf.Lerp(inertialY, 0, Time.deltaTime * 9);
            	Album_ScrollElement topElem = scrollElements[0];
				Album_ScrollElement botElem = scrollElements[scrollElements.Count-1];
				Vector3 topPos = topElem.gameObject.transform.localPosition;
				Vector3 botPos = botElem.gameObject.transform.localPosition;
				float clampTop = topPos.y - inertialY;
				float clampBot = botPos.y - inertialY;
				// Hitting a limit zeroes inertia before the move loop, so that frame moves
				// nothing. Apart from a new Began, this is the only place isInertialScroll is
				// cleared.
				if (clampTop<0 || clampBot > -400)  {
					inertialY = 0;
					isInertialScroll = false;
				}

				foreach (Album_ScrollElement iElem in scrollElements) {
					Vector3 iPos = iElem.gameObject.transform.localPosition;
					iPos.y -= inertialY;
					iElem.transform.localPosition = iPos;
				}
        }
    }
                
    public void OnButtonPressed(EX2D_Button iButton) {
		// Ignores the tap when it is the release of a drag; see isScrollEnded.
		if (isScrollEnded) return;			

        string btnName = iButton.Name.Replace("ELEM_", string.Empty);
		int vipID;
        if (int.TryParse(btnName, out vipID)) {
			if (vipID >= 0) {
				// The enum comparison accepts NotSatisfied and any state with a higher underlying
				// value, so Locked slots open nothing.
				if (SpecialAudienceStatus.GetState(vipID) >= SpecialAudienceStatus.State.NotSatisfied ) {
					if (newVipID == vipID && newIconRef != null) {
						Destroy(newIconRef);
						newIconRef = null;
						newVipID = -1;
						MessageManager.SetNewVip(false);
					}
					var payload = new Popup_AudienceInfo.AudienceInfoPayload(Parameters.Audiences.GetAudience(vipID));
					GUIManager.OpenPopup("Popup_AudienceInfo", false, payload);
				}
			}
        }
    }
}
