/// <summary>
/// Voice type codes (the first number of a voice file name, AudioManager.GetVoiceFileName).
/// </summary>
public static class VoiceLabel
{
    /// <summary>
    /// The line a character says when the home background is set (Menu, backGroundSetup).
    /// </summary>
    public const int voice_302 = 302;
}
