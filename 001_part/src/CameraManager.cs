/*
 * Keeps the camera turned toward a stored point every frame. The first time GameManager reports a
 * stage, it sends the camera looping linearly along the first named iTween path over 90 seconds.
 * SetLookAtPoint sets that point, and OnPause and OnResume call iTween's parameterless Pause and
 * Resume.
 */
using UnityEngine;

public class CameraManager : EL_Singleton< CameraManager > {
	
	public	string[]	mPathName;

	private bool		isAttached;

	Vector3				lookAtPoint;
	
	// Use this for initialization
	protected override void Initialize () {
		isAttached = false;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt( lookAtPoint );
		if( GameManager.IsStage() && !isAttached ) {
			isAttached = true;
			AttachCameraWork( 0, 90 );
		}
	}

	//	カメラワーク開始
	public void AttachCameraWork( int index, float time )
	{
		transform.position = iTweenPath.GetPath( mPathName[ index ] )[ 0 ];

		iTween.MoveTo( gameObject,  iTween.Hash(    "path"
													,iTweenPath.GetPath( mPathName[ index ] ), "time" 
													,time
													,"easetype"
													,iTween.EaseType.linear
													,"looptype"
													,iTween.LoopType.loop ) );
	}

	public void SetLookAtPoint( Vector3 vec )
	{
		lookAtPoint = vec;
	}

	public void OnPause()
	{
		iTween.Pause();
	}

	public void OnResume()
	{
		iTween.Resume();
	}

}
