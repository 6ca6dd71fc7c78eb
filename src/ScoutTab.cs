/*
 * A scout-screen tab that shows a sprite and a "new" badge, sends its id and index to
 * ScoutSceneManager when tapped, and shrinks itself and the badge when it is not the flashy one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutTab : MonoBehaviour
{
    private int ID;

    [SerializeField]
    private GameObject img_New;
    [SerializeField]
    private Image image;

    private int Index;

    private readonly Vector2 normal_size = new Vector2(352, 152);
    private readonly Vector3 new_normal_pos = new Vector3(-129.5f, 30.5f);

    private readonly Vector3 new_resize_pos = new Vector3(-108,23.3f);

    public void Initialize(ScoutSceneManager.GachaTabInfo info, int index,bool isFlashy)
    {
        ID = info.id;
        image.sprite = info.tab_spr;

        img_New.SetActive(info.isNew);
        Index = index;
        ChangeFlashy(isFlashy);
    }

    public void OnBtnTap()
    {
        ScoutSceneManager.Instance.TapScoutTab(ID,Index);
    }


    public void ChangeFlashy(bool isFlashy)
    {
        // Non-flashy tabs shrink to 80%, so 352x152 becomes 281.6x121.6. The badge drops to 0.7
        // scale and moves to a preset spot so it stays on the smaller image.
        image.rectTransform.sizeDelta = isFlashy ? normal_size : normal_size * 0.8f;
        img_New.transform.localScale = isFlashy ? Vector3.one : Vector3.one*0.7f;
        img_New.GetComponent<RectTransform>().anchoredPosition = isFlashy ? new_normal_pos : new_resize_pos;
       
    }
}
