/*
 * Lets a GUI collider act as a button: InvokeCallBack can play the named click sound, then sends
 * the named method to the callback object, passing this button as the argument.
 */
using UnityEngine;

public class EX2D_Button : MonoBehaviour {

	public string Name;
	public GameObject CallBackClass;
	public string MethodToInvoke;
	public GameObject PayloadObject; // Optional

	public bool UseClickSound;
	public string ClickSoundName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InvokeCallBack()
	{
		if( UseClickSound )
		{
			SoundPool.PlaySE( ClickSoundName );
		}

		if( CallBackClass != null && MethodToInvoke != null
		 && MethodToInvoke != string.Empty )
		{
			CallBackClass.SendMessage( MethodToInvoke, this, SendMessageOptions.DontRequireReceiver );
		}
	}
}
