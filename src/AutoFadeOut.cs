using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AutoFadeOut : MonoBehaviour
{
    public Image WhiteCover;
    // Start is called before the first frame update
    void Start()
    {
        // Fades WhiteCover to transparent over one second when the object starts.
        WhiteCover.DOFade(0f, 1f);
    }
}
