/*
 * Moves its object along the curve from Curve.Ferguson, then destroys it after TimeToArrive
 * seconds. Start copies the two transforms' positions and both velocities once, so moving StartPos
 * or DestinationPos later does not change the path. Update feeds the normalized time to the curve
 * each frame.
 */
using UnityEngine;

public class FergusonHoming : MonoBehaviour
{
	// 予期した値が入らない場合でもクランプ値の補正を行う

	public Transform StartPos;
	public Transform DestinationPos;

	public Vector3 StartVelocity;
	public Vector3 DestinationVelocity;

    private Vector3 mStartPos;
    private Vector3 mDestPos;
    private Vector3 mStartVel;
    private Vector3 mDestVel;
    
	public float TimeToArrive;
	private float mElapsedTime;

	private bool isStarted;
    
	private void Start()
	{
        mStartPos = StartPos.position;
        mDestPos  = DestinationPos.position;
        mStartVel = StartVelocity;
        mDestVel  = DestinationVelocity;
		
		mElapsedTime = 0f;

		isStarted	= true;
	}

	private void Update()
	{
		if( isStarted )
		{
			mElapsedTime += Time.deltaTime;

			if( mElapsedTime > TimeToArrive )
			{
				// 削除するイベント
				Destroy( gameObject );
			}
			else
			{
				// t is elapsed time over the duration, so 0.5 s of a 2 s flight gives 0.25.
				float t = mElapsedTime / TimeToArrive;
				if( t > 1.0f )
				{
					t = 1.0f;
				}

				// 位置の更新処理
				gameObject.transform.position = Curve.Ferguson( mStartPos, mDestPos, mStartVel, mDestVel, t );
			}
		}
	}

	// 開始命令
	public void StartRequest()
	{
		isStarted = true;
	}
}
