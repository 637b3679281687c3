/// <summary>
/// Frame animations share one time step, set from the game's frame rate (0 while paused).
/// </summary>
public static class EL_FrameAnimation
{
	private static float sTimeStep;

	public static void SetTimeStep(float step)
	{
		sTimeStep = step;
	}
}
