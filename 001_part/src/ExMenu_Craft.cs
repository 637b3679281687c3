/*
 * Runs the craft menu: opening shows the player's point total and keeps the confirm dialog and
 * list area hidden, and once the menu has opened the area grows by tweening its height from 0 to
 * 600 over 0.7 seconds. ViewAreaUpdate receives each tweened value, and the scroll list is filled
 * only when the grow tween completes. Back tweens the area from 600 down to 20, unloads the list,
 * then closes and opens the default menu. While either tween runs, isAnimation is true and button
 * presses are ignored.
 */
using UnityEngine;

public class ExMenu_Craft : EX2D_GUIController
{
	public Craft_ScrollController scrollController;
	public exSoftClip viewableClip;
	public exSprite viewableBack;
	public exSprite viewableLineBottom;
	public exSpriteFont CurrentPoint;
	public GameObject ConfirmDialog;
	private bool isAnimation;

	public override void Open(bool isAnimation)
	{
		LocalizeTextureLoader.LoadTexture("GUI_Fires");
		this.isAnimation = false;
		CurrentPoint.text = KumaStatus.GetPoint().ToString();
		ConfirmDialog.SetActiveRecursively(false);
		// The clip, back and bottom line stay disabled until OnOpened, so none of the list area is
		// drawn while the menu itself opens.
		viewableClip.enabled = false;
		viewableBack.enabled = false;
		viewableLineBottom.enabled = false;

		base.Open(isAnimation);
	}

	public override void Close(bool isAnimation)
	{
		ConfirmDialog.SetActiveRecursively(false);
		base.Close(isAnimation);
	}

	public override void OnOpened()
	{
		viewableClip.enabled = true;
		viewableLineBottom.enabled = true;
		viewableClip.UpdateClipList();
		viewableBack.enabled = true;
		ConfirmDialog.SetActiveRecursively(false);
		
		isAnimation = true;
		// iTween calls ViewAreaUpdate on this GameObject with every interpolated value, then calls
		// CompleteViewAreaUpdate.
		iTween.ValueTo(
			base.gameObject,
			iTween.Hash(
				"from", 0.0f,
				"to", 600.0f,
				"time", 0.7f,
				"easetype", iTween.EaseType.easeInOutExpo,
				"onupdate", "ViewAreaUpdate",
				"oncomplete", "CompleteViewAreaUpdate"
				));

		CheckTutorial();
	}

	void CheckTutorial()
	{
		if (TutorialManager.IsTutorial() == true)
		{
			switch (TutorialManager.GetCurrentPhase())
			{
				case TutorialManager.Phase.Craft_Tap_Create:
					TutorialManager.Show(TutorialManager.Phase.Craft_Tap_Create);
					break;
				default:
					break;
			}
		}
	}

	public void ViewAreaUpdate(float val)
	{
		viewableClip.height = val;
		Vector3 l_tr = viewableLineBottom.transform.localPosition;
		// The bottom line follows the lower edge of the clip, so at val 300 it sits at y -300.
		l_tr.y = -val;
		viewableLineBottom.transform.localPosition = l_tr;
	}

	public void CompleteViewAreaUpdate()
	{
		isAnimation = false;
		scrollController.LoadElements();
	}

	public void CompleteCloseViewArea()
	{
		isAnimation = false;
		Close(false);
		Resources.UnloadUnusedAssets();
		GUIManager.OpenCommonDefaultMenu();
	}

	public override void OnClosed()
	{
		LocalizeTextureLoader.UnloadTexture("GUI_Fires");
	}

	protected override void AssignLocalizedStrings()
	{

	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		if(isAnimation == true)
		{
			return;
		}
		switch(iButton.name)
		{
		case "Back":
			// During the tutorial, Back works only in the Craft_Tap_Back phase, which then
			// advances and hides its overlay.
			if (TutorialManager.IsTutorial() == true)
			{
				if (TutorialManager.GetCurrentPhase() != TutorialManager.Phase.Craft_Tap_Back)
				{
					return;
				}
				TutorialManager.SetNextPhase(TutorialManager.Phase.Craft_Tap_Back);
				TutorialManager.Hide();
			}
			isAnimation = true;
			iTween.ValueTo(
				base.gameObject, 
				iTween.Hash(
					"from", 600.0f, 
					"to", 20.0f, 
					"time", 0.5f, 
					"easetype", iTween.EaseType.easeOutExpo, 
					"onupdate", "ViewAreaUpdate",
					"oncomplete", "CompleteCloseViewArea"
				));
			// The list is unloaded as soon as the shrink starts, not when it ends.
			scrollController.UnloadElements();
			break;
		default:
			break;
		}
	}

	private void Update()
	{
		// Touches are checked only while the controller is enabled.
		if (ControllerEnabled == false)
		{
			return;
		}
		CheckTouch();
	}

}
