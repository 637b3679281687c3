/*
 * Easing functions in (t, b, c, d) form: t is the elapsed time, b the start value, c the total
 * change and d the duration. The Cubic and Quadratic curves return b at t = 0 and b + c at t = d.
 * The Exponential curves stop c/1024 short of one end: EaseIn starts at b + c/1024, and EaseOut
 * ends at b + c - c/1024. Each shape group offers in, out and in-out variants.
 */
using UnityEngine;

public static class Easing
{
	public static class Cubic {
	
		public static float EaseIn(float t, float b, float c, float d) {
	        t /= d;
	        return c*t*t*t + b;
		}
		
		/// <summary>
		/// With noOverShoot, the result is clamped to lie between the start b and the end b + c.
		/// </summary>
		public static float EaseIn(float t, float b, float c, float d, bool noOverShoot) {
			float ret = EaseIn(t, b, c, d);
			if(!noOverShoot) return ret;
			
			if(0 < c) {
				// With c > 0, for example b = 0 and c = 10, the result is held between 0 and 10.
				ret = Mathf.Min(Mathf.Max(ret, b), b + c);
			}
			else {
				ret = Mathf.Min(Mathf.Max(ret, b + c), b);
			}
			return ret;
		}
		
		public static float EaseOut(float t, float b, float c, float d) {
	        t /= d;
	        t--;
	        return c*(t*t*t + 1) + b;
		}
		
		public static float EaseInOut(float t, float b, float c, float d) {
	        // Time is measured in half-durations, so t < 1 is the first half. For example, d = 2
	        // and t = 0.5 gives c/2·0.125 + b.
	        t /= d/2;
	        if (t < 1) return c/2*t*t*t + b;
	        t -= 2;
	        return c/2*(t*t*t + 2) + b;
		}
	}

	public static class Quadratic {
	
	    public static float EaseIn(float t, float b, float c, float d) {
	        t /= d;
	        return c*t*t + b;
	    }
	    
		public static float EaseOut(float t, float b, float c, float d) {
	        t /= d;
	        return -c*t*(t-2) + b;
	    }
	    
		public static float EaseInOut(float t, float b, float c, float d) {
	        t /= d/2;
	        if (t < 1) return c/2*t*t + b;
	        t--;
	        return -c/2*(t*(t-2) - 1) + b;
	    }
	}

	public static class Exponential {
	
		public static float EaseIn(float t, float b, float c, float d) {
			// At t = d the exponent is 0, which gives exactly b + c.
			return c * Mathf.Pow( 2, 10 * (t/d - 1) ) + b;
		}
		
		public static float EaseOut(float t, float b, float c, float d) {
			return c * (-Mathf.Pow( 2, -10 * t/d ) + 1) + b;
		}
		
		/// <summary>
		/// Applies the same sign-dependent clamp as the Cubic overload. For example, c = -10 and b
		/// = 5 keeps the result within [-5, 5].
		/// </summary>
		public static float EaseOut(float t, float b, float c, float d, bool noOverShoot) {
			float ret = EaseOut(t, b, c, d);
			if(!noOverShoot) return ret;
			
			if(0 < c) {
				ret = Mathf.Min(Mathf.Max(ret, b), b + c);
			}
			else {
				ret = Mathf.Min(Mathf.Max(ret, b + c), b);
			}
			return ret;
		}
		
		public static float EaseInOut(float t, float b, float c, float d) {
	        t /= d/2;
	        // In the first half, t is in half-durations, so t = 1 yields the midpoint b + c/2.
	        if (t < 1) return c/2 * Mathf.Pow( 2, 10 * (t - 1) ) + b;
	        t--;
	        return c/2 * (-Mathf.Pow( 2, -10 * t ) + 2) + b;
	    }
    
    }
}
