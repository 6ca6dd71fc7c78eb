namespace V2Data
{
    public static class EnumDef
    {
        /// <summary>
        /// A party's type code, as the party API sends it (UnitEditor sends its tab + 1).
        /// </summary>
        public enum LessonType
        {
            Etude = 1,
            Audition = 2,
            Favorite = 3,
        }
    }
}
