/// <summary>
/// One line of a character's dialogue that KyaraOverSceneDialogueController shows: the portrait
/// sprite, the voice clip (empty for none) and the text. A value type: the callers fill one
/// variable, add it to their list, then fill it again for the next line, and each entry keeps the
/// values it had when added.
/// </summary>
public record struct KyaraDialogueInfo
{
    public string kyara_img_name;
    public string kyara_audio_name;
    public string kyara_serifu;
}
