/// <summary>
/// Voice type codes of the audition rounds, as AudioManager.GetVoiceFileName takes them
/// (the audition voices are 5xx: 510 link skill, 520 skill, 540 win, 541 lose, 550 perfect).
/// </summary>
public enum ButtleVoiceList
{
    friend = 530,   // フレンド（応援）のボイス
}
