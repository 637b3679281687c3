/*
 * Builds the craft list, one row per special firework, and lets the player spend points to unlock
 * entries. LoadElements fills each row with name, icons, hand icons and unlock cost, picks the
 * locked or unlocked look, and enables the unlock button only when points cover the cost.
 * Scrolling works like the album but reacts only to the ScrollArea collider, stops the bottom row
 * at -300 and allows flicks under 0.2 s. An unlock button press stores the chosen ID and cost and
 * opens a confirm dialog. DialogYes spends the points, unlocks, checks for an honor rank-up, saves
 * and refreshes every row. Both answers close the dialog, and tutorial phases are advanced along
 * the way.
 */
using UnityEngine;
using System.Collections.Generic;

public class Craft_ScrollController : MonoBehaviour {
    public LayerMask ScrollLayer;
    public Camera UICamera;
    public GameObject ScrollElementPrefab;
    public GameObject[] HandIconPrefabs;
    public exSoftClip Clip;
    public exSpriteFont CurrentPoint;

    private bool controllerEnabled;

    private List<Craft_ScrollElement> scrollElements = new List<Craft_ScrollElement>();

    public GameObject ConfirmDialog;
    public exSpriteFont DialogFireName;
    public exSpriteFont DialogFireDesc;

    private bool isScrollStarted;
    private Vector3 scrollStartPos = Vector2.zero;
    
    private bool isTouched;
    private Vector3 prevInputPosition;
    private Vector3 flickStartPos;
    private float inertialY;
    private bool isInertialScroll;
    private float dragTime;

    /// <summary>
    /// Pending selection for the confirm dialog; -1 means none. DialogYes requires both to be set,
    /// and both are reset after every answer and when the close tween ends.
    /// </summary>
    private int createId = -1;
    private int createPt = -1;

    public void LoadElements() {
        // Keeps the dialog hidden while rows are rebuilt.
        ConfirmDialog.SetActiveRecursively(false);

        CurrentPoint.text = KumaStatus.GetPoint().ToString();

        int numElems = GameData.FIREWORKS_SPECIAL_NUM;
        for (int i = 0; i < numElems; i++) {
            Fire fObj = Parameters.Fireworks.GetFire(i);
            string fName = GameString.GetString(fObj.LocalizeKey);
            int fHandLen = fObj.HandLength;

            GameObject eSet = (GameObject)Instantiate(ScrollElementPrefab);
            eSet.transform.parent = Clip.gameObject.transform;
            // Rows are 165 units apart, so row 3 sits at -495.
            Vector3 ePos = new Vector3(0, -165 * i, 0);
            eSet.transform.localPosition = ePos;
			// In the Craft_Tap_Create tutorial phase every row is raised by 495, three rows'
			// spacing, so row 3 starts at the top.
			if ( TutorialManager.IsTutorial() && TutorialManager.GetCurrentPhase() == TutorialManager.Phase.Craft_Tap_Create ) {
				Vector3 ePos2 = new Vector3(0, -165 * i + 495, 0);
				eSet.transform.localPosition = ePos2;
			}
            Craft_ScrollElement elem = eSet.GetComponent<Craft_ScrollElement>();

            elem.ID = fObj.ID;
            elem.Name.text = fName;
            // SetDisplayMode below rewrites SubText, so the label shown comes from there;
            // PointNumText keeps the cost for unlocked rows.
            if (FireworksStatus.IsUnlocked(i)) {
                elem.SubText.text = GameString.GetString("TERM_YAKU");
                elem.PointNumText.text = fObj.UnlockPoint.ToString();
            } else {
                elem.SubText.text = GameString.GetString("GUI_CRAFT_REQPOINT");
            }

            string prefabName = "Fire/FireIcon_Lock";
            GameObject hatenaIcon = (GameObject)Instantiate(Resources.Load(prefabName));
            hatenaIcon.transform.parent = elem.lockIconLocator.transform;
            hatenaIcon.transform.localPosition = Vector3.zero;

            // The icon is chosen by loop index and padded to two digits. For example, i = 4 loads
            // Fire/FireIcon_04.
            prefabName = string.Format("Fire/FireIcon_{0:D2}", i);
            GameObject iIcon = (GameObject)Instantiate(Resources.Load(prefabName));
            iIcon.transform.parent = elem.iconLocator.transform;
            iIcon.transform.localPosition = Vector3.zero;

            // Hands of up to six entries get one icon per slot; 0 leaves a slot empty and value n
            // uses HandIconPrefabs[n - 1], so 2 picks index 1. Longer hands show only the first
            // icon plus a count, for example x8.
            if (fHandLen <= 6) {
                for (int j = 0; j < fHandLen; j++) {
                    int hVal = fObj.Hand[j];
                    if (hVal > 0) {
                        GameObject iHand = (GameObject)Instantiate(HandIconPrefabs[hVal - 1]);
                        iHand.transform.parent = elem.handLocator[j].transform;
                        Vector3 nePos = new Vector3(0, 0, -10);
                        iHand.transform.localPosition = nePos;
                        iHand.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                    }
                }
            } else {
                int hVal = fObj.Hand[0];
                GameObject iHand = (GameObject)Instantiate(HandIconPrefabs[hVal - 1]);
                iHand.transform.parent = elem.handLocator[0].transform;
                Vector3 nePos = new Vector3(0, 0, -10);
                iHand.transform.localPosition = nePos;
                iHand.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);

                elem.YakuNumber.text = "x" + fObj.HandLength.ToString();
            }

            elem.SetDisplayMode(false);

            elem.UnlockPointText.text = fObj.UnlockPoint.ToString();
            elem.UnlockPoint = fObj.UnlockPoint;

            // The row object travels as payload so OnButtonPressed can read its ID and cost.
            elem.UnlockButton.CallBackClass = gameObject;
            elem.UnlockButton.MethodToInvoke = "OnButtonPressed";
            elem.UnlockButton.PayloadObject = elem.gameObject;
            elem.UnlockButton.Name = "ULBTN_" + i.ToString();

            if (FireworksStatus.IsUnlocked(i)) {
                elem.SetDisplayMode(true);
            } else {
                elem.SetDisplayMode(false);
                // Compares current points with the cost. For example, 120 points against a cost of
                // 150 shows the disabled button.
                bool hasUnlockPoint = KumaStatus.GetPoint() >= fObj.UnlockPoint;
                elem.EnableUnlockButton.SetActiveRecursively(hasUnlockPoint);
                elem.DisableUnlockButton.SetActiveRecursively(!hasUnlockPoint);
            }

            scrollElements.Add(eSet.GetComponent<Craft_ScrollElement>());
        }

        Clip.UpdateClipList();
        controllerEnabled = true;
    }

    /// <summary>
    /// Disables input before destroying rows so CheckTouch never indexes an empty list.
    /// </summary>
    public void UnloadElements() {
        controllerEnabled = false;

        foreach (Craft_ScrollElement iElem in scrollElements) {
            Destroy(iElem.gameObject);
        }
        scrollElements.Clear();
        Resources.UnloadUnusedAssets();
    }

    void Start() {
        ConfirmDialog.SetActiveRecursively(false);
    }

    void Update() {
        if (!controllerEnabled) return;

        CheckTouch();
    }

    /// <summary>
    /// Same touch and mouse-emulation scheme as the album list. Here any move over ScrollArea marks
    /// a drag, and a release counts as a flick only after such a drag.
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
            if (Physics.Raycast(ray, out hit, 1000, ScrollLayer.value)) {
                if (hit.collider.gameObject.name == "ScrollArea") {
                    isScrollStarted = false;
                    scrollStartPos = eventPos;

                    flickStartPos = eventPos;                    
                }
            }

            isInertialScroll = false;
            dragTime = 0;
        } else if (eventType == TouchPhase.Moved) {
            dragTime += Time.deltaTime;

            ray = UICamera.ScreenPointToRay(eventPos);
            if (Physics.Raycast(ray, out hit, 1000, ScrollLayer.value)) {
                if (hit.collider.gameObject.name == "ScrollArea") {
                    isScrollStarted = true;
                    Vector3 diff = scrollStartPos - eventPos;
                    float dy = diff.y;
                    Craft_ScrollElement topElem = scrollElements[0];
                    Craft_ScrollElement botElem = scrollElements[scrollElements.Count - 1];
                    Vector3 topPos = topElem.gameObject.transform.localPosition;
                    Vector3 botPos = botElem.gameObject.transform.localPosition;
                    float clampTop = topPos.y - dy;
                    float clampBot = botPos.y - dy;
                    // The step is cancelled whole if the top row would drop below 0 or the bottom
                    // row rise above -300.
                    if (clampTop < 0 || clampBot > -300) {
                        dy = 0;
                    }

                    foreach (Craft_ScrollElement iElem in scrollElements) {
                        Vector3 iPos = iElem.gameObject.transform.localPosition;
                        iPos.y -= dy;
                        iElem.transform.localPosition = iPos;
                    }

                    scrollStartPos = eventPos;
                    prevInputPosition = eventPos;
                }
            }
        } else if (eventType == TouchPhase.Ended) {
            Vector3 diffScroll = flickStartPos - prevInputPosition;
            // A flick needs a drag, more than 10 pixels of travel and under 0.2 s of moving. For
            // example, 40 pixels in 0.1 s starts inertia equal to the y travel.
            if (isScrollStarted && diffScroll.magnitude > 10 && dragTime<0.2f) {
                isInertialScroll = true;
                inertialY = diffScroll.y;
            }
            isScrollStarted = false;
            scrollStartPos = Vector2.zero;
        }

        if (isInertialScroll) {
            // Same decay as a drag: each frame keeps 1 - deltaTime*9 of the speed, 85 percent at
            // 60 fps, until a limit stops it.
            inertialY = Mathf.Lerp(inertialY, 0, Time.deltaTime * 9);

            Craft_ScrollElement topElem = scrollElements[0];
            Craft_ScrollElement botElem = scrollElements[scrollElements.Count - 1];
            Vector3 topPos = topElem.gameObject.transform.localPosition;
            Vector3 botPos = botElem.gameObject.transform.localPosition;
            float clampTop = topPos.y - inertialY;
            float clampBot = botPos.y - inertialY;
            if (clampTop < 0 || clampBot > -300) {
                inertialY = 0;
                isInertialScroll = false;
            }

            foreach (Craft_ScrollElement iElem in scrollElements) {
                Vector3 iPos = iElem.gameObject.transform.localPosition;
                iPos.y -= inertialY;
                iElem.transform.localPosition = iPos;
            }
        }
    }

    /// <summary>
    /// Dialog buttons are told apart by GameObject name; every other button is treated as a row's
    /// unlock button and read through its payload.
    /// </summary>
    public void OnButtonPressed(EX2D_Button iButton) {
        if (iButton.name == "DialogYes") {
            // Also rechecks funds at confirm time. For example, 300 points and a cost of 250 leave
            // 50.
            if (createPt <= KumaStatus.GetPoint() && createPt != -1 && createId != -1) {
                SoundPool.PlaySE("SE_HAPPY");
                KumaStatus.AddPoint(-createPt);
                FireworksStatus.SetUnlocked(createId, true);
                
				// Honor is only ever raised: the new rank is stored and announced only when
				// CheckHonorRankUp returns more than the current one.
				int lastHonor = KumaStatus.GetHonor();
                int currHonor = KumaStatus.CheckHonorRankUp();
                if (lastHonor < currHonor) {
                    KumaStatus.SetHonor(currHonor);
                    MessageManager.SetNewHonor(currHonor);
                }
                // Saves after points, unlock and honor are all updated, then logs the firework's
                // ID.
                GameData.Save();
                Native.TrackPageView( "FireworkCreated/"+createId );                                
                // Every row is refreshed because spending points can disable other rows' unlock
                // buttons.
                foreach (Craft_ScrollElement iElem in scrollElements) {
                    iElem.UpdateState();
                }

                CurrentPoint.text = KumaStatus.GetPoint().ToString();
                GUIManager.GetCommonMenu().UpdateCurrentStatus();
            }
            // The selection is cleared even when the guard failed, so a stale choice cannot be
            // confirmed later.
            createPt = -1;
            createId = -1;
			if ( TutorialManager.IsTutorial() ) {
				TutorialManager.SetNextPhase( TutorialManager.Phase.Craft_Tap_Ok );
				TutorialManager.Show( TutorialManager.Phase.Craft_Tap_Back );
			}
            CloseDialog();
        } else if (iButton.name == "DialogNo") {
			// During the Craft_Tap_Ok tutorial phase, No is ignored and the dialog stays open.
			if ( TutorialManager.IsTutorial() && TutorialManager.GetCurrentPhase() == TutorialManager.Phase.Craft_Tap_Ok ) return;
            SoundPool.PlaySE("SE_CANCEL");
            CloseDialog();
        } else {
            Craft_ScrollElement elem = iButton.PayloadObject.GetComponent<Craft_ScrollElement>();
            if (elem != null) {
                createId = elem.ID;
                createPt = elem.UnlockPoint;
                OpenDialog();
				if ( TutorialManager.IsTutorial() ) {
					TutorialManager.SetNextPhase( TutorialManager.Phase.Craft_Tap_Create );
					TutorialManager.Show( TutorialManager.Phase.Craft_Tap_Ok );
				}
            }
        }
    }

    /// <summary>
    /// Shows the selected firework's name and grows the dialog from zero height over 0.35 s.
    /// </summary>
    private void OpenDialog() {
        DialogFireName.text = GameString.GetString(Parameters.Fireworks.GetFire(createId).LocalizeKey);
        ConfirmDialog.transform.localScale = new Vector3(1, 0, 1);
        ConfirmDialog.SetActiveRecursively(true);
        iTween.ScaleTo(ConfirmDialog.gameObject,
                       iTween.Hash("scale", new Vector3(1, 1, 1),
                                   "time", 0.35f,
                                   "easetype", iTween.EaseType.easeOutExpo));
        SoundPool.PlaySE("SE_SELECT");
    }

    /// <summary>
    /// Shrinks the dialog over 0.25 s. The dialog stays active during the tween; OnDialogClosed
    /// hides it and clears the selection when it ends.
    /// </summary>
    private void CloseDialog() {
        iTween.ScaleTo(ConfirmDialog.gameObject,
                       iTween.Hash("scale", new Vector3(1, 0, 1),
                                   "time", 0.25f,
                                   "easetype", iTween.EaseType.easeOutExpo,
                                   "oncompletetarget", gameObject,
                                   "oncomplete", "OnDialogClosed"));
    }

    private void OnDialogClosed() {
        ConfirmDialog.SetActiveRecursively(false);
        createId = -1;
        createPt = -1;
    }
}
