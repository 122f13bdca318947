/// <summary>
/// Frames of the HUD's effect clips: frame 1 is the still clip, frame 2 plays the effect.
/// </summary>
public enum EffectState
{
	DEACTIVE = 1,
	ACTICE = 2,
}
