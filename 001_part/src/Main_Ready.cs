/*
 * Ready screen that, on each Open, spawns the ready/start logo effect from Resources, places it
 * 200 units up, sets the game mode to Status and plays its animation and sound. Close switches the
 * mode to Stage and destroys the spawned effect.
 */
using UnityEngine;

public class Main_Ready : EX2D_GUIController {
	private GameObject ReadyStart;
    void Awake() {		
    }
	public override void Open( bool isAnimation ) {
		ReadyStart = Instantiate(Resources.Load("EffectPrefab/logo_ready_start")) as GameObject;
		
		ReadyStart.transform.parent = gameObject.transform;
		ReadyStart.transform.localPosition = new Vector3(0,200,0);
		// The effect stays hidden while base.Open runs and is shown right after it.
		ReadyStart.SetActiveRecursively(false);
		
		
		base.Open (isAnimation);
		ReadyStart.SetActiveRecursively(true);
		GameManager.SetCurrentGameMode(GameManager.GameMode.Status);
		ReadyStart.animation.Play();
		SoundPool.PlaySE("SE_READY");

	}
	
	public override void Close( bool isAnimation ) {
		base.Close( isAnimation );
		GameManager.SetCurrentGameMode(GameManager.GameMode.Stage);
		ReadyStart.SetActiveRecursively(false);
		if(ReadyStart != null)
		{
    		Destroy(ReadyStart);
   			ReadyStart = null;
		}
	}

	protected override void AssignLocalizedStrings() {
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		
	}
}
