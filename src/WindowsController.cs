/*
 * Opens a window on enable by fading the dark backdrop to about half opacity while scaling the
 * frame up from zero. CloseWindow reverses both over 0.3 seconds, then deactivates the object, so
 * enabling it again replays the opening.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WindowsController : MonoBehaviour
{
    [SerializeField] Image PanelBG;
    [SerializeField] Image Frame;

    void OnEnable()
    {
        OpenWindow();
    }

    public void OpenWindow()
    {
        Frame.transform.localScale = Vector3.zero;
        PanelBG.GetComponent<Image>().color = new Vector4(22 / 255f, 45 / 255f, 56 / 255f, 0);
        PanelBG.GetComponent<Image>().DOFade(127 / 255f, 0.3f);

        Frame.transform.DOScale(Vector3.one, 0.3f);
    }

    public void CloseWindow()
    {
        PanelBG.GetComponent<Image>().DOFade(0,0.3f);
        Frame.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
