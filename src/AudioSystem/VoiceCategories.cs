namespace AudioSystem
{
    /// <summary>
    /// Voice type codes that AudioManager.GetVoiceFileName takes by name (the menu's voices are 30x: 300
    /// profile, 301 items, 302 background, 304 help).
    /// </summary>
    public static class VoiceCategories
    {
        public const int MENU_SHOP = 303;
    }
}
