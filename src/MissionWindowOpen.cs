/*
 * Home-screen button that opens the mission screen. Start hooks this object's Button to
 * OpenMissionWindow, which opens the controller and hides HomeMainBlock. The other public methods
 * hide the two home blocks one at a time, and HomeOpen shows both again.
 */
using UnityEngine;
using UnityEngine.UI;


public class MissionWindowOpen : MonoBehaviour
{
    public MissionWindowController MissionDisp;

    // ミッションウィンドウを開いた時に一緒に閉じる
    public GameObject HomeMainBlock;

    // ミッションウィンドウを開いた時に一緒に閉じる
    public GameObject PublicBlock;

    private Button ButtonNow = null;// ボタンの情報
    // Start is called before the first frame update
    void Start()
    {
        // The Button must be on the same GameObject as this script.
        ButtonNow = this.gameObject.GetComponent<Button>();
        ButtonNow.onClick.AddListener(() =>
        {
            OpenMissionWindow();
        });
    }

    public void OpenMissionWindow()
    {
        // The controller also hides the home blocks once its window is chosen; this line hides
        // HomeMainBlock immediately.
        MissionDisp.Open();
        this.HomeMainBlock.SetActive(false);
    }

    public void PublicBlockClose()
    {
        this.PublicBlock.SetActive(false);
    }
    public void HomeClose()
    {
        this.HomeMainBlock.SetActive(false);
    }

    


    public void HomeOpen()
    {
        this.PublicBlock.SetActive(true);

        this.HomeMainBlock.SetActive(true);
    }
}
