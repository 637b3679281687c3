/*
 * Evaluates points on parametric curves. Bezier blends any number of control points using
 * Bernstein weights built from the binomial helper combi. Ferguson evaluates a cubic Hermite
 * segment from two endpoints and their two tangent vectors.
 */
using UnityEngine;

public static class Curve
{
	public static Vector3 Bezier(Vector3[] pt, float t) {
		Vector3 ret = Vector3.zero;
		
		int degree = pt.Length - 1;
		
		for(int i=0; i<pt.Length; ++i) {
			ret += pt[i] * combi(degree, i) * Mathf.Pow(t, i) * Mathf.Pow(1-t, degree - i);
		}
		
		return ret;
	}
	
	/// <summary>
	/// Computes the binomial coefficient C(m, n) by multiplying and dividing at each step. For
	/// example, C(3, 2): j = 1·3/1 = 3, then 3·2/2 = 3. Each integer division is exact at the step
	/// where it happens.
	/// </summary>
	private static float combi(int m,int n){
		int i, j;
		int k;
   
		j = 1;
		i = m;  
     
		for( k = 1; k <= n; k++ ){
			j = j * i / k;
			i = i - 1;
		}
	 
		return j;
	}

	public static Vector3 Ferguson(Vector3 sPos, Vector3 dPos, Vector3 sVel, Vector3 dVel, float time) {
		Vector3 ret = Vector3.zero;
		
		float t3 = Mathf.Pow(time, 3);
		float t2 = Mathf.Pow(time, 2);
		float t1 = time;
		float t0 = 1;
		
		// Hermite basis weights. At time 0 only p0t is 1, which gives sPos; at time 1 only p1t is
		// 1, which gives dPos.
		float p0t = t3 *  2 + t2 * -3 + t1 *  0 + t0 *  1;
		float p1t = t3 * -2 + t2 *  3 + t1 *  0 + t0 *  0;
		float v0t = t3 *  1 + t2 * -2 + t1 *  1 + t0 *  0;
		float v1t = t3 *  1 + t2 * -1 + t1 *  0 + t0 *  0;
		
		ret.x = p0t * sPos.x + p1t * dPos.x + v0t * sVel.x + v1t * dVel.x;
		ret.y = p0t * sPos.y + p1t * dPos.y + v0t * sVel.y + v1t * dVel.y;
		ret.z = p0t * sPos.z + p1t * dPos.z + v0t * sVel.z + v1t * dVel.z;
		
		return ret;
	}
	
}
