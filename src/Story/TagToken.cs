/*
 * Describes one markup tag in a text run: its name and token, whether it opens or closes, whether
 * it is a color or size tag, and where it sits in the text.
 */
namespace Story
{
    public struct TagToken
    {
        /// <summary>
        /// Every field is set to null or -1 whatever the argument is. A default-constructed
        /// TagToken has zeros instead.
        /// </summary>
        public TagToken(bool reset)
        {
            this.TagName    = null;
            this.Token      = null;
            this.IsStart    = (-1);
            this.IsColor    = (-1);
            this.IsSize     = (-1);
            this.Start_Index= (-1);
            this.Length     = (-1);
        }
        public string TagName;
        public string Token;               // Tag Order
        public int IsStart;                // 1 : is Start // 0 : is End // -1 : Fin
        public int IsColor, IsSize, Start_Index, Length;           // is color(1) // is size(1)
    }
}
