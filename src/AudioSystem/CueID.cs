namespace AudioSystem
{
    /// <summary>
    /// Voice type codes that AudioManager.GetVoiceFileName takes by name.
    /// </summary>
    public static class CueID
    {
        /// <summary>
        /// The idol's basic call when an audition match starts (the audition voices are 5xx:
        /// 510 link skill, 520 skill, 540 win, 541 lose, 550 perfect).
        /// </summary>
        public const int Audition = 500;
    }
}
