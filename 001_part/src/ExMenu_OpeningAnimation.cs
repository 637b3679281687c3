/*
 * Plays the opening sequence as a chain of iTween oncomplete callbacks. Open loads two localized
 * texture sets, builds the containers with LoadAll, starts the film strips and shows the first
 * sentence block. Each step then calls the next: three lines of sentence block 1, Kuma animation
 * 1, three lines of block 2, Kuma animation 2, a fire launch, and a Background zoom. The last
 * step, jump2TitleMenu, records the opening as played and opens "Menu_Opening". The slot arrays
 * have three entries, but every loop touches only index 1. Close releases the fire resources and
 * both texture sets.
 */
using UnityEngine;

public class ExMenu_OpeningAnimation : EX2D_GUIController {
	public FireLauncher fireLauncher;
	public GameObject Background;
	public exSpriteAnimation FilmLeft;
	public exSpriteAnimation FilmRight;
	
	public OpeningAnimationParts OpeningSentence1ContainerPrefab;
	public OpeningAnimationParts OpeningSentence2ContainerPrefab;
	public OpeningAnimationParts OpeningKumaAnimation1ContainerPrefab;
	public OpeningAnimationParts OpeningKumaAnimation2ContainerPrefab;
	
	private OpeningAnimationParts[] OpeningSentence1Container;
	private exSpriteFont[] OpeningScentence1_01;
	private exSpriteFont[] OpeningScentence1_02;
	private exSpriteFont[] OpeningScentence1_03;
	
	private OpeningAnimationParts[] OpeningSentence2Container;
	private exSpriteFont[] OpeningScentence2_01;
	private exSpriteFont[] OpeningScentence2_02;
	private exSpriteFont[] OpeningScentence2_03;
	
	private OpeningAnimationParts[] OpeningKumaAnimation1Container;
	private exSpriteAnimation[] kumaAnimation1;
	private OpeningAnimationParts[] OpeningKumaAnimation2Container;
	private exSpriteAnimation[] kumaAnimation2;
	
	/// <summary>
	/// Slot 0 and any slot past 1 sit at z 10, and the middle slot 1 sits at z 0. ANIMATION_TOP_POS
	/// and ANIMATION_BOTTOM_POS are the matching y values.
	/// </summary>
	private const int ANIMATION_Z_POS = 0;
	private const int ANIMATION_Z_POS_TB = 10;
	private const float ANIMATION_TOP_POS = 345.0f;
	private const float ANIMATION_BOTTOM_POS = -344.0f;
	
	/// <summary>
	/// The textures load and LoadAll builds the containers before base.Open runs, so
	/// AssignLocalizedStrings and the first step find their objects in place.
	/// </summary>
	public override void Open(bool isAnimation) {
		LocalizeTextureLoader.LoadTexture("GUI_Opening");
		LocalizeTextureLoader.LoadTexture("GUI_OpeningKuma");
		LoadAll();
		base.Open( isAnimation );
		FilmAnimation();
		ShowSentence1_01();
	}

	public void FilmAnimation(){
		FilmLeft.Play("FilmAnimation");
		FilmRight.Play("FilmAnimation");
	}
	public void ShowSentence1_01(){
		// Hides every container first, so only the first sentence block is visible when the
		// sequence starts.
		UnDisplayAll();
		for(int i = 1; i< 2; i++){
			OpeningSentence1Container[i].active = true;
			float y = getYPos(i); float z = getZPos(i);
			OpeningSentence1Container[i].transform.localPosition = new Vector3(0,y,z);
			OpeningScentence1_01[i].active = true;
			// The tween has no destination. Its 2-second time and oncomplete callback are what
			// move the sequence on to ShowSentence1_02, which adds the next line without hiding
			// this one.
			iTween.MoveTo(OpeningScentence1_01[i].gameObject,
						   iTween.Hash("time",2.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowSentence1_02"));
		}
	}

	public void ShowSentence1_02(){
		
		for(int i = 1; i< 2; i++){
			OpeningScentence1_02[i].active = true;
			
		
			iTween.MoveTo(OpeningScentence1_02[i].gameObject,
						   iTween.Hash("time",2.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowSentence1_03"));
	
		}
	}
	
	public void ShowSentence1_03(){
		for(int i = 1; i< 2; i++){
			OpeningScentence1_03[i].active = true;
			
			// After 3 seconds the third line hands over to ShowKumaAnimation1, which hides all
			// three sentence lines at once through UnDisplayAll.
			iTween.MoveTo(OpeningScentence1_03[i].gameObject,
						   iTween.Hash("time",3.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowKumaAnimation1"));
			
		}
	}
	/// <summary>
	/// Same pattern as ShowSentence1_01 for the second block. It is reached from ShowKumaAnimation1
	/// and ends in ShowKumaAnimation2.
	/// </summary>
	public void ShowSentence2_01(){
		UnDisplayAll();
		for(int i = 1; i< 2; i++){
			OpeningSentence2Container[i].active = true;
			float y = getYPos(i); float z = getZPos(i);
			OpeningSentence2Container[i].transform.localPosition = new Vector3(0,y,z);
			OpeningScentence2_01[i].active = true;
			iTween.MoveTo(OpeningScentence2_01[i].gameObject,
						   iTween.Hash("time",2.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowSentence2_02"));
		}
	}
	
	public void ShowSentence2_02(){
		
		for(int i = 1; i< 2; i++){
			OpeningScentence2_02[i].active = true;
			
			
			iTween.MoveTo(OpeningScentence2_02[i].gameObject,
						   iTween.Hash("time",2.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowSentence2_03"));
			
		}
	}
	
	public void ShowSentence2_03(){
		for(int i = 1; i< 2; i++){
			OpeningScentence2_03[i].active = true;
			
			iTween.MoveTo(OpeningScentence2_03[i].gameObject,
						   iTween.Hash("time",3.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowKumaAnimation2"));
			
		}
	}
	
	public void ShowKumaAnimation1(){
		UnDisplayAll();
		for(int i = 1; i< 2; i++){
			// SetActiveRecursively also enables the child sprite animation before Play is called
			// on it.
			OpeningKumaAnimation1Container[i].gameObject.SetActiveRecursively(true);
			float y = getYPos(i); float z = getZPos(i);
			OpeningKumaAnimation1Container[i].transform.localPosition = new Vector3(0,y,z);
			kumaAnimation1[i].Play("Kuma_Opening_Animation1");
			// The container tween has no destination, so its 3-second time sets how long the
			// animation stays on screen before ShowSentence2_01 runs.
			iTween.MoveTo(OpeningKumaAnimation1Container[i].gameObject,
						   iTween.Hash("time",3.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowSentence2_01"));
		}
	}
	public void ShowKumaAnimation2(){
		UnDisplayAll();
		for(int i = 1; i< 2; i++){
			OpeningKumaAnimation2Container[i].gameObject.SetActiveRecursively(true);
			float y = getYPos(i); float z = getZPos(i);
			OpeningKumaAnimation2Container[i].transform.localPosition = new Vector3(0,y,z);
			kumaAnimation2[i].Play("Kuma_Opening_Animation2");
			iTween.MoveTo(OpeningKumaAnimation2Container[i].gameObject,
						   iTween.Hash("time",4.0f,"loopType",iTween.LoopType.none,"isLocal",true,
													"oncompletetarget",gameObject,"oncomplete", "ShowCity"));
		}
	}
	
	public void ShowCity(){
		UnDisplayMiddle();
		fireLauncher.Launch4OpeningAnimation();
		// A zero-time tween on Background is used only to reach ShowZoom through its oncomplete
		// callback.
		iTween.MoveTo(this.Background.gameObject,iTween.Hash("time",0.0f, "loopType", iTween.LoopType.none, 
							"isLocal",true, "oncompletetarget", gameObject, "oncomplete","ShowZoom"));

		
	}

	public void ShowZoom(){
		// Background grows to three times its size in x and y over 5 seconds, with z scale set to
		// 0, before the menu switch.
		iTween.ScaleTo(Background,iTween.Hash("scale", new Vector3(3.0f,3.0f,0.0f),"time",5.0f,"loopType", iTween.LoopType.none,
                    "isLocal", true, "oncompletetarget", gameObject, "oncomplete",
                    "jump2TitleMenu"));		
	}
	
	/// <summary>
	/// Called by name from the ShowZoom tween. The played flag is set and saved before the menu
	/// changes, and that flag is what lets SkipButton work on later runs.
	/// </summary>
	protected void jump2TitleMenu()
    {
		GameData.SetOpeningPlayed(1);
		GameData.Save();
		Close(false);
		GUIManager.Open("Menu_Opening",false);
    }	

	
	private void LoadAll(){
		
		// Each array has three slots (getYPos maps 0 to top, 1 to middle, 2 to bottom), but the
		// loop below fills only slot 1. Slots 0 and 2 stay null, so every other loop here has to
		// keep the same 1-to-2 range.
		OpeningSentence1Container = new OpeningAnimationParts[3];
		OpeningScentence1_01 = new exSpriteFont[3];
		OpeningScentence1_02 = new exSpriteFont[3];
		OpeningScentence1_03 = new exSpriteFont[3];
	
		OpeningSentence2Container = new OpeningAnimationParts[3];
		OpeningScentence2_01 = new exSpriteFont[3];
		OpeningScentence2_02 = new exSpriteFont[3];
		OpeningScentence2_03 = new exSpriteFont[3];
		
		OpeningKumaAnimation1Container = new OpeningAnimationParts[3];
		kumaAnimation1 = new exSpriteAnimation[3];
		
		OpeningKumaAnimation2Container = new OpeningAnimationParts[3];
		kumaAnimation2 = new exSpriteAnimation[3];
		
		for(int i = 1; i < 2; i++){
			OpeningSentence1Container[i] = Instantiate(OpeningSentence1ContainerPrefab) as OpeningAnimationParts;
			// getParts indices 0, 1 and 2 become the first, second and third line of a sentence
			// block. The Kuma containers use only part 0.
			OpeningScentence1_01[i] = OpeningSentence1Container[i].getParts(0).GetComponent<exSpriteFont>();
			OpeningScentence1_02[i] = OpeningSentence1Container[i].getParts(1).GetComponent<exSpriteFont>();
			OpeningScentence1_03[i] = OpeningSentence1Container[i].getParts(2).GetComponent<exSpriteFont>();
			
			OpeningSentence2Container[i] = Instantiate(OpeningSentence2ContainerPrefab) as OpeningAnimationParts;
			OpeningScentence2_01[i] = OpeningSentence2Container[i].getParts(0).GetComponent<exSpriteFont>();
			OpeningScentence2_02[i] = OpeningSentence2Container[i].getParts(1).GetComponent<exSpriteFont>();
			OpeningScentence2_03[i] = OpeningSentence2Container[i].getParts(2).GetComponent<exSpriteFont>();
			
			OpeningKumaAnimation1Container[i] = Instantiate(OpeningKumaAnimation1ContainerPrefab) as OpeningAnimationParts;
			kumaAnimation1[i] = OpeningKumaAnimation1Container[i].getParts(0).GetComponent<exSpriteAnimation>();
			
			OpeningKumaAnimation2Container[i] = Instantiate(OpeningKumaAnimation2ContainerPrefab) as OpeningAnimationParts;
			kumaAnimation2[i] = OpeningKumaAnimation2Container[i].getParts(0).GetComponent<exSpriteAnimation>();
			
			if(i==1){
				// The middle slot is parented to this menu rather than to Background, so the
				// ShowZoom scaling of Background does not scale it.
				OpeningSentence1Container[i].transform.parent = transform;
				OpeningSentence2Container[i].transform.parent = transform;
				OpeningKumaAnimation1Container[i].transform.parent = transform;
				OpeningKumaAnimation2Container[i].transform.parent = transform;
			}
			else{
				OpeningSentence1Container[i].transform.parent = Background.transform;
				OpeningSentence2Container[i].transform.parent = Background.transform;
				OpeningKumaAnimation1Container[i].transform.parent = Background.transform;
				OpeningKumaAnimation2Container[i].transform.parent = Background.transform;
			}
		}
	}
	
	private void UnDisplayAll(){
		for(int i = 1; i< 2; i++){
			OpeningSentence1Container[i].gameObject.SetActiveRecursively(false);
			OpeningSentence2Container[i].gameObject.SetActiveRecursively(false);
			OpeningKumaAnimation1Container[i].gameObject.SetActiveRecursively(false);
			OpeningKumaAnimation2Container[i].gameObject.SetActiveRecursively(false);	
		}
	}
	
	/// <summary>
	/// Hides the slot 1 containers, the only ones LoadAll creates, before the city phase begins.
	/// </summary>
	private void UnDisplayMiddle(){
			OpeningSentence1Container[1].gameObject.SetActiveRecursively(false);
			OpeningSentence2Container[1].gameObject.SetActiveRecursively(false);
			OpeningKumaAnimation1Container[1].gameObject.SetActiveRecursively(false);
			OpeningKumaAnimation2Container[1].gameObject.SetActiveRecursively(false);	
	}
	
	/// <summary>
	/// Maps a slot to a local y: 0 gives 345, 1 gives 0, and anything else gives -344.
	/// </summary>
	private float getYPos(int animationPos){
		switch(animationPos){
			case 0:
				return ANIMATION_TOP_POS;
			case 1:
				return 0.0f;
			
			default:
				return ANIMATION_BOTTOM_POS;
		}
	}
	private float getZPos(int animationPos){
		switch(animationPos){
			case 0:
				return ANIMATION_Z_POS_TB;
			case 1:
				return ANIMATION_Z_POS;
			
			default:
				return ANIMATION_Z_POS_TB;
		}
	}
	
	/// <summary>
	/// base.Close runs first; then the fire resources and the two texture sets loaded in Open are
	/// released.
	/// </summary>
	public override void Close(bool isAnimation) {
		base.Close( isAnimation );
		fireLauncher.UnloadAllFireResources();
		LocalizeTextureLoader.UnloadTexture("GUI_OpeningKuma");
		LocalizeTextureLoader.UnloadTexture("GUI_Opening");
		
	}

	protected override void AssignLocalizedStrings() {
		// Needs the font arrays filled by LoadAll. Any index other than 1 would reach a null
		// entry.
		for(int i = 1; i<2;i++){
			OpeningScentence1_01[i].text = GameString.GetString("OPENING_SENTENCE1_01");
			OpeningScentence1_02[i].text = GameString.GetString("OPENING_SENTENCE1_02");
			OpeningScentence1_03[i].text = GameString.GetString("OPENING_SENTENCE1_03");
			OpeningScentence2_01[i].text = GameString.GetString("OPENING_SENTENCE2_01");
			OpeningScentence2_02[i].text = GameString.GetString("OPENING_SENTENCE2_02");
			OpeningScentence2_03[i].text = GameString.GetString("OPENING_SENTENCE2_03");
		}
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ) {
		switch( iButton.name ) {
		case "SkipButton":
			// Skipping works only after jump2TitleMenu has stored the played flag as 1. On a first
			// viewing the button does nothing.
			if(GameData.GetOpeningPlayed()==1){
				Close(false);
				GUIManager.Open("Menu_Opening",  false);
			}
			break;
		default:
			break;
		}
	}
}
