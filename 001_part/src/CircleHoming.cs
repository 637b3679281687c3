/*
 * Moves its object in a straight line, adding initVelocity each frame, until homingStartDuration
 * seconds pass. It then spirals around the destination captured by Setup, where each frame adds
 * omega to theta and vr to the radius, floored at 0. Homing stops within 5 units of that point or
 * after homingLimitTime seconds. From then on the object snaps to destPos's current position every
 * frame. Setup must run first, since Update uses the radius and destination it stores.
 */
using UnityEngine;

public class CircleHoming : MonoBehaviour {
    public float homingStartDuration = 0.0f;
    private float elapsedTime;
    private bool isStopped;

    public Transform currPos;
    public Transform destPos;
    private Vector3 mCurr;
    private Vector3 mDest;

    /// <summary>
    /// Tangential velocity of the circular part only; the radial change vr is not included.
    /// </summary>
    public Vector3 currVelocity;
    public Vector3 initVelocity;

    private float r;
    public float vr;
    public float theta;
    public float omega;

    public float homingLimitTime = 4.0f;

    public void Setup() {
        mCurr = currPos.transform.position;
        mDest = destPos.transform.position;
        currVelocity = Vector3.zero;

        Vector3 diff = mCurr - mDest;
        r = diff.magnitude;
        // Angle of the start as seen from the target, so the spiral begins where the object is.
        theta = Mathf.Atan2(diff.y, diff.x);
        Debug.Log( "CUR" + mCurr + "  DST" + mDest + "   r" + r );

        elapsedTime = 0;
        isStopped = false;
    }

	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // mCurr is reread from currPos each frame, so the inertial step starts from currPos and z
        // always comes from it.
        mCurr = currPos.transform.position;
        if (isStopped) {
            gameObject.transform.position = destPos.transform.position;
            return;
        }

        if (elapsedTime > homingStartDuration) {
            theta += omega;
            r = Mathf.Max(0, r + vr);

            mCurr.x = mDest.x + r * Mathf.Cos(theta);
            mCurr.y = mDest.y + r * Mathf.Sin(theta);

            currVelocity.x = -r * omega * Mathf.Sin(theta);
            currVelocity.y = r * omega * Mathf.Cos(theta);

            gameObject.transform.position = mCurr;
            Debug.Log("CUR" + mCurr + "  DST" + mDest + "   r" + r);

            // Squared distance below 25 means within 5 units of the destination captured by Setup.
            if ((mDest - mCurr).sqrMagnitude < 25 || elapsedTime > homingLimitTime) {
                isStopped = true;
            }
        } else {            //For inertial movint
            mCurr.x += initVelocity.x;
            mCurr.y += initVelocity.y;

            gameObject.transform.position = mCurr;
        }

        elapsedTime += Time.deltaTime;
	}
}
