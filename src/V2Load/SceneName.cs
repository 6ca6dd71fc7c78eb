namespace V2Load
{
    /// <summary>
    /// Names that a scene passes as the first argument of V2ResourceManager.LoadAllSpritesbyList,
    /// the index that the loading starts at: each scene loads its list from the start.
    /// </summary>
    public static class SceneName
    {
        public const int Home = 0;
    }
}
