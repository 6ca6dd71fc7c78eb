/*
 * A base for pooled story units: Flag_Used starts at 0 and returns to 0 on every Refresh.
 */
using UnityEngine;

namespace Story
{
    public class V3StoryBaseUIUnit
    {
        public V3StoryBaseUIUnit()
        {
            this.Flag_Used = 0;
            return;
        }

        public int Flag_Used;

        public virtual void Refresh()
        {
            this.Flag_Used = 0;
            return;
        }
    }
}
