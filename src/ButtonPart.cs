/*
 * Gives a button a squash-and-stretch hover effect. On click it hides one set of objects and shows
 * another.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonPart : MonoBehaviour
{
    public GameObject[] disappear;
    public GameObject[] appear;

    public Button button;

    Vector3 smallScale;
    Vector3 largeScale;
    Vector3 initScale;

    private Sequence seq;
    void OnClick()
    {
        int disappearNum = disappear.Length;
        int appearNum = appear.Length;
        // Null entries are skipped. Hiding runs before showing, so an object in both arrays ends
        // active.
        for (int i = 0; i < disappearNum; i++)
        {
            if (disappear[i] != null)
            {
                disappear[i].SetActive(false);
            }
        }
        for (int i = 0; i < appearNum; i++)
        {
            if (appear[i] != null)
            {
                appear[i].SetActive(true);
            }
        }
    }

    private void Start()
    {
        // The click listener is added in code rather than in the inspector, and the scales are set
        // here before any pointer event uses them.
        Button btn = button.GetComponent<Button>();
        btn.onClick.AddListener(OnClick);

        smallScale = new Vector3(0.95f,1.05f,1f);
        largeScale = new Vector3(1.05f, 1f, 1f);
        initScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Two 0.07 s steps: narrower and taller, then wider. PointerExit eases back to normal size
    /// over 0.15 s.
    /// </summary>
    public void PointerEnter(){
        seq = DOTween.Sequence();
        seq.Append(button.transform.DOScale(smallScale, 0.07f));
        seq.Append(button.transform.DOScale(largeScale, 0.07f));
    }

    public void PointerExit()
    {
        button.transform.DOScale(initScale, 0.15f);
    }
}
