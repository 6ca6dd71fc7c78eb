/*
 * Button handlers for a BGM setup dialog: choosing a BGM opens the panel and settings window, and
 * OK reads the chosen toggle and closes both.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class BGMSetUp : MonoBehaviour {

    public GameObject Panel;
    public GameObject SetUpWindow;
    public ToggleGroup toggleGroup;

    // Use this for initialization
    void Start () {

    }

    public void PlayButtonOnClick()
    {
    }

    public void PauseButtonOnClick()
    {
    }

    public void StopButtonOnClick()
    {

    }

    public void BGMButtonOnClick(int BGMid)
    {
        Panel.SetActive(true);
        SetUpWindow.SetActive(true);

        // The ID is only logged; nothing here stores which BGM was chosen.
        Debug.Log("BGM" + BGMid + " is selected");

    }

    public void SetUpOKButtonOnClick()
    {
        // FirstOrDefault gives null when no toggle in the group is on, and the check below turns
        // that into a fixed fallback name.
        Toggle toggle = toggleGroup.ActiveToggles().FirstOrDefault();
        string selectedName;
        if(toggle) {
            selectedName = toggle.name;
        } else {
            selectedName = "a";
        }
        Debug.Log(selectedName);
        Panel.SetActive(false);
        SetUpWindow.SetActive(false);
    }

    public void SetUpCanselButtonOnClick()
    {

    }

}
