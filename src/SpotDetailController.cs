/*
 * Holds the spot detail panel with its text and item image slots. CloseSpotDetail deactivates the
 * panel, and SetSpotDetail contains no statements.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpotDetailController : MonoBehaviour
{
    public APIController APIControll;
    public GameObject SpotDetail;
    public Text SpotName;
    public Text WalkTime;
    public Text Introduction;
    public Image[] ItemImage = new Image[6];
    public Sprite[] ItemSprite = new Sprite[6];

    public void SetSpotDetail(int SpotNumber)
    {
    }

    public void CloseSpotDetail()
    {
        SpotDetail.SetActive(false);
    }
}
