/*
 * Polls the snap scroller's current page every frame. When it changes, it hides every etude and
 * audition button and shows only the pair for the new page. The start position of a drag is read
 * from the scroller's child container.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class EpisodeChangeController :MonoBehaviour
{
    public ScrollSnapDeck SliderBannerObject;
    /// <summary>
    /// Last page handled. It starts at 0, so page 0 triggers no refresh until the page changes.
    /// </summary>
    private int x;
    public GameObject[] SelectedPiont = new GameObject[6];
    public GameObject NormalEtude;
    public GameObject NormalAudition;
    public GameObject[] NormalEtudeButton = new GameObject[6];
    public GameObject[] NormalAuditionButton = new GameObject[6];
    private Vector2 StartPosition;
   
    void Update()
    {
        SelectChange();
    }
    public void SelectChange()
    {
        if (x != SliderBannerObject.CurrentPage)
        {
            x = SliderBannerObject.CurrentPage;
            // Indexes both button arrays up to the length of SelectedPiont, so those arrays must
            // be at least as long.
            for (int i = 0; i < SelectedPiont.Length; i++)
            {
                NormalEtude.SetActive(false);
                NormalAudition.SetActive(false);
                NormalEtudeButton[i].SetActive(false);
                NormalAuditionButton[i].SetActive(false);
            }
            NormalEtude.SetActive(true);
            NormalAudition.SetActive(true);
            NormalEtudeButton[x].SetActive(true);
            NormalAuditionButton[x].SetActive(true);
        }     
    }
    public void SelectImpro()
    {
    }
    public void EpisodeBeginDrag()
    {
        // Reaches the content through the child path Image then Container, and records its
        // anchored position.
        StartPosition = SliderBannerObject.transform.Find("Image").Find("Container").GetComponent<RectTransform>().anchoredPosition;
        Debug.Log("StartPosition : " + StartPosition);
    }
    public void EpisodeEndDrag()
    {
    }
}
