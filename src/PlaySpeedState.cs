/// <summary>
/// Frames of the "Play_speed" clip: the frame number is the speed it shows.
/// </summary>
public enum PlaySpeedState
{
	TIMES1 = 1,
	TIMES2 = 2,
}
