/*
 * Plays the ending as a chain of iTween completion callbacks. Open hides the skip button and
 * starts a 1-second tween on the dummy object, whose completion calls ShowCity. ShowCity launches
 * fireworks in ending mode, then ShowCongraturation bounces the logo to the centre over 2 seconds
 * and finally shows the skip button. Skip switches to the title music, closes, and opens the
 * common menu. Close clears ending mode and unloads the fire resources, the texture and the
 * current map.
 */
using UnityEngine;

public class ExMenu_EndingAnimation : EX2D_GUIController
{
	public FireLauncher fireLauncher;
	public GameObject SkipButton;
	public exSprite ConguratulationLogo;
	public GameObject dummy;

	public override void Open(bool isAnimation)
	{
		LocalizeTextureLoader.LoadTexture("GUI_Ending");
		base.Open(isAnimation);
		SkipButton.SetActiveRecursively(false);
		FilmAnimation();
	}

	public void FilmAnimation()
	{
		ShowCityWait();
	}

	public void ShowCityWait()
	{
		iTween.MoveTo(dummy,iTween.Hash("time", 1.0f,"loopType",iTween.LoopType.none,"isLocal",true,
			"oncompletetarget",base.gameObject,
			"oncomplete","ShowCity"));
	}

	public void ShowCity()
	{
		fireLauncher.isEndingMode = true;
		fireLauncher.Launch4OpeningAnimation();
		// A time of 0 makes the next step follow at once, through the same callback route.
		iTween.MoveTo(dummy.gameObject,iTween.Hash("time", 0.0f,"loopType",iTween.LoopType.none,"isLocal",true,
			"oncompletetarget",base.gameObject,
			"oncomplete","ShowCongraturation"));
	}

	public void ShowCongraturation()
	{
		iTween.MoveTo(ConguratulationLogo.gameObject,iTween.Hash("position",new Vector3(0,0,-50),"time", 2.0f,"loopType",iTween.LoopType.none,"easetype",iTween.EaseType.easeOutBounce,"isLocal",true,
			"oncompletetarget",base.gameObject,
			"oncomplete","OnCompleteEndingFlow"));
	}

	public void OnCompleteEndingFlow()
	{
		SkipButton.SetActiveRecursively(true);
	}

	public override void Close(bool isAnimation)
	{
		fireLauncher.isEndingMode = false;
		base.Close(isAnimation);
		fireLauncher.UnloadAllFireResources();
		LocalizeTextureLoader.UnloadTexture("GUI_Ending");
		GameManager.UnloadCurrentMap();
	}

	protected override void AssignLocalizedStrings()
	{

	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case "SkipButton":
			SoundPool.StopBGM();
			SoundPool.PlayBGM("BGM_TITLE");
			Close(false);
			GUIManager.OpenCommonMenu();
			break;

		default:
			break;
		}
	}
}
