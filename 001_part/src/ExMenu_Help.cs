/*
 * Shows seven help pages as a looping carousel that keeps only three page prefabs alive: the
 * current page in the centre locator and its two neighbours on either side, each with text looked
 * up by page number. A Next or Prev button, or a horizontal drag of more than 30 pixels that began
 * on the SwipeDetector collider, changes the page index modulo 7. The change slides the centre
 * page and the incoming neighbour with a 0.3-second tween. When that tween ends, all three pages
 * are destroyed and rebuilt around the new index. Closing destroys the pages and unloads the help
 * textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExMenu_Help : EX2D_GUIController
{
	/// <summary>
	/// Page count; indices wrap, so page 0 follows page 6 and page 6 comes before page 0.
	/// </summary>
	private const int HELP_MAX = 7;
	public exSpriteFont MenuTitle;
	/// <summary>
	/// Slots from left to right: 0 holds the previous page, 1 the current page and 2 the next page.
	/// </summary>
	public GameObject[] ContentLocator = new GameObject[3];
	/// <summary>
	/// LoadContents always fills this in the order current, next, previous, and MoveNext and
	/// MovePrev rely on those indices.
	/// </summary>
	private List<GameObject> scrollElements = new List<GameObject>();
	private int currentContentID = 0;
	bool isSwipeDetectorBegan = false;
	bool isSwipeExecuted = false;
	private Vector3 detectBeganPos;

	public override void Open(bool isAnimation)
	{
		base.Open(isAnimation);
		LocalizeTextureLoader.LoadTexture("GUI_Help00");
		LocalizeTextureLoader.LoadTexture("GUI_Help01");
		currentContentID = 0;
		LoadContents();
	}

	public override void Close(bool isAnimation)
	{
		base.Close(isAnimation);
	}

	protected override void AssignLocalizedStrings()
	{
		MenuTitle.text = GameString.GetString("GUI_TITLE_HELP");
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case "Back":
			Close(false);
			GUIManager.OpenCommonDefaultMenu();
			break;

		case "ButtonNext":
			IncreaseID();
			break;

		case "ButtonPrev":
			DecreaseID();
			break;

		default:
			break;
		}
	}

	public override void OnClosed()
	{
		UnloadContents();
		LocalizeTextureLoader.UnloadTexture("GUI_Help01");
		LocalizeTextureLoader.UnloadTexture("GUI_Help00");
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// scrollElements[0] is the current page in the centre slot, [1] the next page on the right and
	/// [2] the previous page on the left. For id 0 that gives pages 0, 1 and 6.
	/// </summary>
	private void LoadContents()
	{
		int currentID = currentContentID;
		int nextID = (currentID + 1) % HELP_MAX;
		// For page 0, prevID is -1 and becomes 7 + -1 = 6.
		int prevID = currentID - 1;
		if (prevID < 0)
		{
			prevID = HELP_MAX + prevID;
		}

		GameObject l_contents;

		// The prefab path and the text key both come from the page number, for example
		// Prefab/Help/Help3 and GUI_HELP_DESC3.
		l_contents = Instantiate(Resources.Load("Prefab/Help/Help" + currentID)) as GameObject;
		l_contents.transform.parent = ContentLocator[1].gameObject.transform;
		l_contents.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		scrollElements.Add(l_contents);
		Help_ScrollElement l_instance = l_contents.GetComponent<Help_ScrollElement>();
		l_instance.ContentText.text = GameString.GetString("GUI_HELP_DESC"+currentID);

		l_contents = Instantiate(Resources.Load("Prefab/Help/Help" + nextID)) as GameObject;
		l_contents.transform.parent = ContentLocator[2].gameObject.transform;
		l_contents.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		scrollElements.Add(l_contents);
		l_instance = l_contents.GetComponent<Help_ScrollElement>();
		l_instance.ContentText.text = GameString.GetString("GUI_HELP_DESC"+nextID);

		l_contents = Instantiate(Resources.Load("Prefab/Help/Help" + prevID)) as GameObject;
		l_contents.transform.parent = ContentLocator[0].gameObject.transform;
		l_contents.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		scrollElements.Add(l_contents);
		l_instance = l_contents.GetComponent<Help_ScrollElement>();
		l_instance.ContentText.text = GameString.GetString("GUI_HELP_DESC"+prevID);
	}

	private void UnloadContents()
	{
		foreach (GameObject delitem in scrollElements)
		{
			GameObject.Destroy(delitem);
		}
		scrollElements.Clear();
	}

	private void ReloadContents()
	{
		UnloadContents();
		LoadContents();
	}

	private void DecreaseID()
	{
		currentContentID -= 1;
		if (currentContentID < 0)
		{
			// Same wrap as in LoadContents: stepping back from 0 gives 6.
			currentContentID = HELP_MAX + currentContentID;
		}
		MovePrev();
	}

	private void IncreaseID()
	{
		currentContentID = (currentContentID + 1) % HELP_MAX;
		MoveNext();
	}

	private void MovePrev()
	{
		// The centre page slides to the right slot while the previous page slides to the centre.
		// Only the first tween has the callback, so ReloadContents runs once.
		iTween.MoveTo(scrollElements[0],iTween.Hash("position",ContentLocator[2].transform.position,"time", 0.3f,"loopType",iTween.LoopType.none,"easetype",iTween.EaseType.easeOutExpo,
			"oncompletetarget",base.gameObject,
			"oncomplete","ReloadContents"));
		iTween.MoveTo(scrollElements[2],iTween.Hash("position",ContentLocator[1].transform.position,"time", 0.3f,"loopType",iTween.LoopType.none,"easetype",iTween.EaseType.easeOutExpo));
	}

	private void MoveNext()
	{
		// Mirror of MovePrev: the centre page leaves to the left and the next page comes to the
		// centre.
		iTween.MoveTo(scrollElements[0],iTween.Hash("position",ContentLocator[0].transform.position,"time", 0.3f,"loopType",iTween.LoopType.none,"easetype",iTween.EaseType.easeOutExpo,
			"oncompletetarget",base.gameObject,
			"oncomplete","ReloadContents"));
		iTween.MoveTo(scrollElements[1],iTween.Hash("position",ContentLocator[1].transform.position,"time", 0.3f,"loopType",iTween.LoopType.none,"easetype",iTween.EaseType.easeOutExpo));
	}

	protected override bool OnTouchBegan()
	{
		isSwipeDetectorBegan = false;
		isSwipeExecuted = false;

		Vector3 pos;
		if (Input.touchCount > 0)
		{
			pos = Input.GetTouch(0).position;

		}
		else
		{
			pos = Input.mousePosition;
		}

		Ray l_ray;
		l_ray = GUICamera.ScreenPointToRay(pos);

		RaycastHit l_hit;
		// The ray hits only GUILayerMask layers within 1000 units. A swipe is armed only when the
		// hit collider is the SwipeDetector object.
		if (Physics.Raycast(l_ray,out l_hit,1000,GUILayerMask.value))
		{
			GameObject l_gameObject = l_hit.collider.gameObject;
			if (l_gameObject != null && l_gameObject.name == "SwipeDetector")
			{
				isSwipeDetectorBegan = true;
				if (Input.touchCount > 0)
				{
					detectBeganPos = Input.GetTouch(0).position;
				}
				else
				{
					detectBeganPos = Input.mousePosition;
				}
			}
		}

		return true;
	}

	protected override bool OnTouchMoved()
	{
		if (isSwipeDetectorBegan == true && isSwipeExecuted == false)
		{
		
			Vector3 pos;
			if (Input.touchCount > 0)
			{
				pos = Input.GetTouch(0).position;

			}
			else
			{
				pos = Input.mousePosition;
			}
		
			// Start minus current, so a 40-pixel drag to the right gives x -40 and shows the
			// previous page, and a drag to the left shows the next page.
			Vector3 difPos = detectBeganPos - pos;
			if (difPos.x < - 30)
			{
				// Clearing the armed flag limits each drag to one page turn until a new touch
				// begins.
				isSwipeDetectorBegan = false;
				DecreaseID();
				isSwipeExecuted = true;
			}
			else  if (difPos.x > 30)
			{
				isSwipeDetectorBegan = false;
				isSwipeExecuted = true;
				IncreaseID();
			}
					
		}
		return true;
	}
	
	protected override bool OnTouchEnded()
	{
		if (isSwipeExecuted == true)
		{
			isSwipeDetectorBegan = false;
			isSwipeExecuted = false;
			// Returns false when this touch turned a page, and true otherwise.
			return false;
		}
		isSwipeDetectorBegan = false;
		isSwipeExecuted = false;
		return true;
	}
}
