using UnityEngine;
using UnityEngine.UI;

public class EpisodeUnlockController : MonoBehaviour
{
    public int ItemAmount;
    public int ItemNeed;
    public int LevelNow;
    public int LevelNeed;
    public Button ConfirmButton;
    public Text text;
    public EpisodeUnlockController()
    {
    }
    private void Start()
    {
        // Locks when items are short or the level is below the need; every other case
        // unlocks and sets the label to opaque black.
        if (ItemAmount < ItemNeed || LevelNow < LevelNeed)
        {
            this.ConfirmButton.interactable = false;
        }
        else
        {
            this.ConfirmButton.interactable = true;
            this.text.color = new Color(0f, 0f, 0f, 1f);
        }
    }
}
