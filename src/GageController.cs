using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// A gauge (the lesson's fever gauge): setting Now fills the image to Now out of Max.
/// </summary>
public class GageController : MonoBehaviour
{
    public int Max = 100;
    public Image Fill;
    private int now;

    public int Now
    {
        get { return now; }
        set
        {
            now = value;
            if (Fill != null)
            {
                Fill.fillAmount = Max > 0 ? (float)now / Max : 0f;
            }
        }
    }
}
