/// <summary>
/// Battle voices, by their "Voice/VoiceNN" number. In-game message ids of 400 and below are cast
/// to it as they are.
/// </summary>
public enum SND_IN_CORE
{
	Com_SE_NC_CORE_HP_Low = 7,
	Com_SE_NC_CORE_0_Protect = 9,
	Com_SE_NC_CORE_0_Destroy = 10
}
