/*
 * Runs a three-step prologue tutorial tracked by PlayerPrefs flags: Start picks the first
 * unfinished step, marks it finished at once, shows the reward window and binds the OK button to
 * the next scene. Steps one and two also show a description and change it after three seconds;
 * step three opens the window at once. When all three flags are set, nothing happens. The first
 * constructed instance becomes the static Instance, and later ones destroy this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Data;
using fentaNor;

public class StoryPrologueXmanager : MonoBehaviour
{
    public static StoryPrologueXmanager Instance;

    /// <summary>　「報酬を受け取りました」ウィンドウ　</summary>
    [SerializeField] private GameObject rewardWindow;

    /// <summary>　説明テキスト　</summary>
    [SerializeField] private UnityEngine.UI.Text txt_Desc;

    /// <summary>　OKボタン　</summary>
    [SerializeField] private UnityEngine.UI.Button btn_OK;


    StoryPrologueXmanager()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(this);
    }
    
    IEnumerator Start()
    {
        // A missing key reads as 0, and any nonzero value counts as finished.
        bool isFinished_Prologue1 = (PlayerPrefs.GetInt("tutorial_isFinishedPrologue1", 0) != 0);
        bool isFinished_Prologue2 = (PlayerPrefs.GetInt("tutorial_isFinishedPrologue2", 0) != 0);
        bool isFinished_Prologue3 = (PlayerPrefs.GetInt("tutorial_isFinishedPrologue3", 0) != 0);
        //　0：プロローグ１を表示中（初期値）
        if(!(isFinished_Prologue1))
        { 
            // The flag is saved before the wait, so leaving the scene during those three seconds
            // still counts this step as done.
            SetPrefsInt("tutorial_isFinishedPrologue1", 1);
            txt_Desc.text = "チュートリアルにより プロローグ１を表示中.";
            yield return new WaitForSeconds(3);
            txt_Desc.text = "プロローグ１を読み終わりました！.";
            rewardWindow.SetActive(true);
            // Step one loads Movie through SceneManager directly, while steps two and three go
            // through LoadSceneDataManager.
            btn_OK.onClick.AddListener(GoScene_Movie);
        }
        //　1：プロローグ２を表示中
        else if (!(isFinished_Prologue2))
        { 
            SetPrefsInt("tutorial_isFinishedPrologue2", 1);
            txt_Desc.text = "チュートリアルにより プロローグ２を表示中.";
            yield return new WaitForSeconds(3);
            txt_Desc.text = "プロローグ２を読み終わりました！.";
            rewardWindow.SetActive(true);
            btn_OK.onClick.AddListener(GoScene_Story_PrologueX);
        }
        //　2：フィニッシュ
        else if (!(isFinished_Prologue3))
        {
            SetPrefsInt("tutorial_isFinishedPrologue3", 1);
            Debug.Log("Prologue2の終了！報酬受け取りポップアップ出します");
            rewardWindow.SetActive(true);
            btn_OK.onClick.AddListener(GoScene_Home);
        }
    }
    void SetPrefsInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
    
    private void GoScene_Movie()
    {
        SceneManager.LoadScene("Movie");
    }

    private void GoScene_Home()
    {
        LoadSceneDataManager.Instance.LoadScene("Home");
    }
    
    private void GoScene_Story_PrologueX()
    {
        LoadSceneDataManager.Instance.LoadScene("Story_PrologueX");
    }
}
