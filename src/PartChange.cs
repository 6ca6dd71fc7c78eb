/*
 * Hooks the assigned button so that each click deactivates the first disappearMax objects in
 * disappear, then activates the first appearMax objects in appear.
 */
using UnityEngine.UI;
using UnityEngine;

public class PartChange : MonoBehaviour
{
    public GameObject[] disappear;
    public GameObject[] appear;

    public int disappearMax;
    public int appearMax;

    public Button button;

    private int i;

    // Use this for initialization
    void Start()
    {
          Button button = this.button.GetComponent<Button>();
          button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        i = 0;

        // The counts must not exceed the array lengths or indexing throws; a count of zero or less
        // skips its loop.
        while (i <= disappearMax - 1)
        {
            disappear[i].SetActive(false);
            i += 1;
        }

        i = 0;

        while(i <= appearMax - 1)
        {
            appear[i].SetActive(true);
            i += 1;
        }
    }

}
