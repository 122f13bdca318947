/// <summary>
/// Lets VoicePlayer.Play take a SND_IN_CORE, which the stages pass.
/// </summary>
public static class VoicePlayerExtensions
{
	public static void Play(this VoicePlayer voicePlayer, SND_IN_CORE voice)
	{
		voicePlayer.Play((uint)voice);
	}
}
