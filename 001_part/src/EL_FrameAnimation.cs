using UnityEngine;

/// <summary>
/// Frame animations share one time step, set from the game's frame rate (0 while paused).
/// </summary>
public class EL_FrameAnimation : MonoBehaviour
{
	private static float sTimeStep;

	public static void SetTimeStep(float step)
	{
		sTimeStep = step;
	}
}
