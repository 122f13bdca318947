/// <summary>
/// Frames of the "eter_effect" clip on the repair button: frame 1 is idle, frame 2 plays the
/// ether effect.
/// </summary>
public enum EtherEffectState
{
	ON = 2,
}
