/*
 * Drives a mission tab button by showing or hiding its count badge and swapping the tab sprite
 * between open and closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalMissionTabButton : MonoBehaviour
{
    [SerializeField]
    private Text MissionCount;

    [SerializeField]
    private Image TapImage;
    [SerializeField]
    private Sprite[] TapSprite;
    public int Category;

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void SetMissionCount(int count) {

        // A zero count hides the text's parent object, so the whole badge disappears rather than
        // showing "0".
        if (count == 0)
        {
            MissionCount.transform.parent.gameObject.SetActive(false);
        }
        else {
            MissionCount.transform.parent.gameObject.SetActive(true);
            MissionCount.text = count.ToString();

        }
    }
    public void OpenTap()
    {
        // TapSprite needs at least two entries: index 0 is the open look and index 1 the closed
        // look.
        TapImage.sprite = TapSprite[0];
    }

    public void CloseTap() {
        TapImage.sprite = TapSprite[1];
    }
}
