/*
 * Parses one filter line of the form filter-part:type-list into a raw Filter string and a list of
 * integer Types. Parse resets both first, so an empty line, or one without exactly one colon,
 * leaves them empty.
 */
using System.Collections.Generic;

namespace V2Data
{
    public class CardFilter
    {
        public string Filter;
        public List<int> Types;


        // Constructor
        public CardFilter()
        {
            // Types must exist before Refresh runs, because Refresh clears it.
            Types = new List<int>();
            Refresh();
        }

        // Refresh
        public void Refresh()
        {
            Filter = string.Empty;
            Types.Clear();
        }

        public void Parse(string Line)
        {
            int temp = -1;
            Refresh();
            // if line is empty, ignore it and continue
            if (string.IsNullOrEmpty(Line)) return;

            // split
            string[] splits = Line.Split(':');   // 5,6,12,13:10,9,10,16
            if (splits.Length != 2) return;

            // split
            Filter = splits[0];   // "5,6,12,13"
            splits = splits[1].Split(',');  // "10","9","10","16"

            for (int i = 0; i < splits.Length; i++)
            {
                // Entries that are not integers are skipped without error: 1:2,x,3 gives Types 2
                // and 3.
                if (int.TryParse(splits[i], out temp))
                {
                    Types.Add(temp);
                }
            }
        }
    }
}
