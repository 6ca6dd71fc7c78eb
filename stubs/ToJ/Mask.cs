// Stand-in for the ToJ alpha-mask UI plug-in: its mask components (ToJ.Mask, and ToJ2.Mask2 beside it) hold the
// texture that cuts out what they mask; nothing is drawn.
using UnityEngine;

namespace ToJ
{
    public class Mask : MonoBehaviour
    {
        public Texture2D MainTex;
    }
}

namespace ToJ2
{
    public class Mask2 : MonoBehaviour
    {
        public Texture2D MainTex;
    }
}
