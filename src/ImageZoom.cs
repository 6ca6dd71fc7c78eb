using UnityEngine;
using UnityEngine.UI;

public class ImageZoom : MonoBehaviour
{
    public GameObject LargeImage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Zoom()
    {
        // Shares the tapped image's sprite, so the large panel needs its own Image component.
        LargeImage.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
        // Sprite is set before activation so the panel never shows a stale picture.
        LargeImage.SetActive(true);
    }
}
