/*
 * Highlights one stage button in a row and gives every button sprites loaded by name. On Awake it
 * asks the resource manager for an icon and a silhouette sprite per button, and the load callback
 * applies them. StageControll first returns every button to normal, then enlarges, raises and
 * locks the chosen one, so only one stays highlighted.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fentaNor;
using V2Load;

public class ButtonSelecController : MonoBehaviour
{
    /// <summary>
    /// StageIcon needs at least as many entries as StageButton, because the same loop indexes both.
    /// </summary>
    public GameObject[] StageButton = new GameObject[10];
    public GameObject[] StageIcon = new GameObject[10];
    private Vector3 StageScale = new Vector3(1.1f, 1.1f, 1.1f);

    private void Awake()
    {
        SetStageImage();
    }

    public void StageControll(int index)
    {
        for (int i = 0; i < StageButton.Length; i++)
        {
            StageButton[i].transform.localScale = Vector3.one;
            StageButton[i].GetComponent<RectTransform>().DOAnchorPosY(0, 0.2f);
            StageIcon[i].SetActive(false);
            StageButton[i].GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        // Runs after the reset loop so the chosen button ends raised by 15 and disabled; an index
        // outside the array throws.
        StageButton[index].transform.localScale = StageScale;
        StageButton[index].GetComponent<RectTransform>().DOAnchorPosY(15, 0.2f);
        StageIcon[index].SetActive(true);
        StageButton[index].GetComponent<UnityEngine.UI.Button>().interactable = false;
        Debug.Log("Stage Animation is Successful!!!!");
    }
    
    public void SetStageImage()
    {
        List<string> list = new List<string>();
        for (int no = 0; no < StageButton.Length; no++ )
        {
            // Names are one-based: button 0 maps to walk_stage_icon_1 and walk_stage_silhouelte_1,
            // which gives 20 names for 10 buttons.
            list.Add("walk_stage_icon_" + (no + 1));
            list.Add("walk_stage_silhouelte_" + (no + 1));
        }
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(
            V2ResourceManager.BundleKey.Common, list, endLoadSprites, true);
    }

    private void endLoadSprites()
    {
        for (int no = 0; no < StageButton.Length; no++)
        {
            StageButton[no].GetComponent<UnityEngine.UI.Image>().sprite = 
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("walk_stage_icon_" + (no + 1));
            // Each button needs a child named Lock with an Image, or Find returns null and this
            // line throws.
            StageButton[no].transform.Find("Lock").GetComponent<UnityEngine.UI.Image>().sprite =
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("walk_stage_silhouelte_" + (no + 1));
        }
    }
}
