/*
 * Builds name-keyed lookups of the menu and popup GUI controllers from the inspector lists, and
 * offers static calls that open and close them by GameObject name. Open first closes every other
 * listed menu that is opened or opening, then opens the named one. Popups open and close
 * independently of each other. GameMain is shown or hidden by activating its whole object tree.
 * When Property.release is set, the debugger object is destroyed during Initialize, so the
 * debugger calls then do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : EL_Singleton< GUIManager > {
    public	Vector2		BasedResolution;
	public	GameObject[] MenuList;
	public	GameObject[] PopupList;
	public	GameObject	 CommonMenu;
	public  GameObject	 GameMain;
	public	GameObject	 Debugger;

	Dictionary< string, EX2D_GUIController > mMenuDict;
	Dictionary< string, EX2D_GUIController > mPopupDict;

	ExMenu_Common		mCommonController;
	
	/// <summary>
	/// Null slots are skipped. A controller enters the dictionary only when its object has a
	/// nonempty name and an EX2D_GUIController. Add throws if two listed objects share a name.
	/// </summary>
	protected override void Initialize()
	{
		//menu
		mMenuDict = new Dictionary< string, EX2D_GUIController >();
		for( int i = 0; i < MenuList.Length; ++i )
		{
			if ( MenuList[i] == null )
				continue;

			string key = MenuList[ i ].name;
			EX2D_GUIController value = MenuList[ i ].GetComponent< EX2D_GUIController >();
			if ( key != string.Empty && value != null )
            {
                mMenuDict.Add( key, value );
            }
            
			// Every controller found is disabled here, even one left out of the dictionary because
			// its name is empty.
			if ( value != null )
				value.ControllerEnabled = false;
        }

		//popup
		mPopupDict = new Dictionary< string, EX2D_GUIController >();
		for( int i = 0; i < PopupList.Length; ++i )
		{
			if ( PopupList[i] == null )
				continue;

			string key = PopupList[ i ].name;
			EX2D_GUIController value = PopupList[ i ].GetComponent< EX2D_GUIController >();
			if ( key != string.Empty && value != null )
            {
                mPopupDict.Add( key, value );
            }
            
			if ( value != null )
				value.ControllerEnabled = false;
        }

		//common menu set
		mCommonController = CommonMenu.GetComponent< ExMenu_Common >();

		// In release the debugger object is destroyed and the reference is cleared, so
		// OpenDebugger and CloseDebugger return early.
		if( Property.release ) {
			if( Debugger != null ) {
				Object.Destroy( Debugger );
			}
			Debugger = null;
		}
	}
	
	/// <summary>
	/// Unknown names are only logged. For a known name, every other menu whose state is Opened or
	/// Opening is closed with the same animation flag. The named menu itself is skipped, so it is
	/// not closed and then reopened.
	/// </summary>
	public static void Open( string name, bool isAnimation )
	{
		GUIManager mInstance = GetInstance();

		if ( !mInstance.mMenuDict.ContainsKey( name ) )
		{
			Debug.Log( "[OPEN] Menu " + name + " is not found in list" );
			return;
		}

		foreach ( KeyValuePair< string, EX2D_GUIController > kv in mInstance.mMenuDict )
		{
			if ( kv.Key == name )
				continue;
			if ( kv.Value.GetState() == EX2D_GUIController.State.Opened || kv.Value.GetState() == EX2D_GUIController.State.Opening )
				kv.Value.Close( isAnimation );
		}

		mInstance.mMenuDict[ name ].Open( isAnimation );
	}

	/// <summary>
	/// Closes only the named menu and leaves the other menus as they are.
	/// </summary>
	public static void Close( string name, bool isAnimation )
	{
		GUIManager mInstance = GetInstance();

        if ( !mInstance.mMenuDict.ContainsKey( name ) )
		{
			Debug.Log( "[CLOSE] Menu " + name + " is not found in list" );
			return;
		}

        mInstance.mMenuDict[ name ].Close( isAnimation );
    }

	public static void OpenGameUI()
	{
		GetInstance().GameMain.SetActiveRecursively( true );
	}

	public static void CloseGameUI()
	{
		GetInstance().GameMain.SetActiveRecursively( false );
	}

	/// <summary>
	/// Unknown popup names are ignored without a log, unlike menus, and other popups are not
	/// touched.
	/// </summary>
	public static void OpenPopup( string popupName, bool isAnimation )
	{
		GUIManager mInstance = GetInstance();
		
		if ( !mInstance.mPopupDict.ContainsKey( popupName ) )
		{
			return;
		}
		
		mInstance.mPopupDict[ popupName ].Open( isAnimation );
	}

	/// <summary>
	/// Works like the two-argument overload but passes payload through to the controller's Open.
	/// </summary>
	public static void OpenPopup( string popupName, bool isAnimation, UnityEngine.Object payload )
	{
		GUIManager mInstance = GetInstance();
		
		if ( !mInstance.mPopupDict.ContainsKey( popupName ) )
		{
			return;
		}
		
		mInstance.mPopupDict[ popupName ].Open( isAnimation, payload );
	}

	public static void ClosePopup( string popupName, bool isAnimation )
	{
		GUIManager mInstance = GetInstance();

        if ( !mInstance.mPopupDict.ContainsKey( popupName ) )
		{
			return;
		}

        mInstance.mPopupDict[ popupName ].Close( isAnimation );
    }

	/// <summary>
	/// The common-menu calls always animate. They need CommonMenu to have carried an ExMenu_Common
	/// when Initialize ran; otherwise the stored controller is null.
	/// </summary>
	public static void OpenCommonMenu()
	{
		GUIManager mInstance = GetInstance();
		mInstance.mCommonController.Open( true );
	}

	public static void CloseCommonMenu()
	{
		GUIManager mInstance = GetInstance();
		mInstance.mCommonController.Close( true );
	}


	public static void OpenCommonDefaultMenu()
	{
		GUIManager mInstance = GetInstance();
		mInstance.mCommonController.OpenDefaultMenu();
	}

	/// <summary>
	/// Enables the debugger's controller, activates its tree and moves it to local z 450. Nothing
	/// happens in release, when Debugger is null, or when it has no EX2D_GUIController.
	/// </summary>
	public static void OpenDebugger()
	{
		if ( Property.release ) {
			return;
		}

		GUIManager mInstance = GetInstance();

		if( mInstance.Debugger == null ) {
			return;
		}

		EX2D_GUIController controller = mInstance.Debugger.GetComponent< EX2D_GUIController >();
		if( controller != null ) {
			controller.ControllerEnabled = true;
			controller.gameObject.SetActiveRecursively( true );
			controller.gameObject.transform.localPosition = new Vector3( 0, 0, 450 );
		}
	}

	/// <summary>
	/// There is no release check here. In release it returns because Initialize already cleared
	/// Debugger.
	/// </summary>
	public static void CloseDebugger()
	{
		GUIManager mInstance = GetInstance();

		if( mInstance.Debugger == null ) {
			return;
		}

		EX2D_GUIController controller = mInstance.Debugger.GetComponent< EX2D_GUIController >();
		if( controller != null ) {
			controller.ControllerEnabled = false;
			controller.gameObject.SetActiveRecursively( false );
		}
	}
	
	public static ExMenu_Common GetCommonMenu()
	{
		GUIManager mInstance = GetInstance();
		return mInstance.mCommonController;
	}
	
	/// <summary>
	/// Passes both names straight to the common menu's SwapTitleBarPosition.
	/// </summary>
	public static void SwapCommonMenuTitleBar( string fromName, string toName )
	{
		GUIManager mInstance = GetInstance();
		mInstance.mCommonController.SwapTitleBarPosition( fromName, toName );
	}

}
