/*
 * Displays one configurable error dialog with up to three buttons. After the tapped button's
 * shrink animation ends, it runs that button's callback and destroys itself. SetWindow fills in
 * texts, sprites and visibility from an ErrorWinInfo, grows the text area for long messages and
 * plays the open animation, while CloseWindow handles all three buttons. A static dictionary
 * shared by all instances groups requests by error code. Only the first request for a code opens a
 * window; later ones are queued, and closing that window runs the matching callback of every
 * queued request. In the Scout scene, past a tutorial threshold, requests other than code 20003 or
 * a file-update title are replaced by a fixed message whose button returns to Title.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;
using DG.Tweening;
using V2Load;
using Data;
using System.Collections;
using System.Collections.Generic;

//汎用エラーウィンドウ
public class ErrorWindow : MonoBehaviour
{
    [SerializeField]
    private Text description = default;
    [SerializeField]
    private Text errCodeText = default;
    [SerializeField] private Text title_text=default;
    [SerializeField] private Image[] buttons = default;
    [SerializeField]private Text[] ButtonsTexts = default;
    [SerializeField]
    private Sprite[] ButtonSprite = default;
    [SerializeField]
    private HorizontalLayoutGroup buttonGroup = default;
    /// <summary>
    /// Holds func1–func3 by button index. It is only used for windows without an error code, since
    /// coded windows take their callbacks from the shared queue.
    /// </summary>
    private UnityAction[] callback;
    [SerializeField]
    private Image winback = default;
    /// <summary>
    /// Set on the first tap so further taps during the close animation are ignored; it is never
    /// reset because the object is destroyed afterwards.
    /// </summary>
    private bool isPush;
    /// <summary>
    /// True when the Scout override was applied. It changes both what SetWindowCor waits on and
    /// what CloseWindow does.
    /// </summary>
    bool scout;
    /// <summary>
    /// Set just before destruction; SetWindowCor polls it for windows without a code.
    /// </summary>
    private bool end;

    public void SetWindow(ErrorWinInfo info)
    {
        try
        {
            
            // Starts invisible at zero scale. A request that is only queued returns with its
            // window left at this scale.
            transform.localScale = Vector3.zero;

            if (LoadSceneDataManager.Instance.actualScene == "Scout" && info.titleText != "ファイル更新")
            {
                var tutoProg = PlayerPrefs.GetInt("tutorial");
                bool fromAPI = false;
                if (!string.IsNullOrEmpty(info.errorNum) && info.errorNum != string.Empty)
                {
                    if (info.errorNum == "20003")
                    {
                        fromAPI = true;
                    }
                }
                // Example: tutorial progress 7 with code 10002 shows the fixed message and a
                // single title button, while progress 6, or code 20003, falls through to the
                // normal path. The errorNum field is not set here, so this window never joins the
                // shared queue.
                if (tutoProg > 6 && !fromAPI)
                {
                    scout = true;
                    errCodeText.gameObject.SetActive(false);
                    description.text = "予期せぬエラーが発生しました。\n今一度学生寮を確認してください。";
                    info.wintext = description.text;
                    buttons[0].sprite = ButtonSprite[1];
                    title_text.text = info.titleText;
                    ButtonsTexts[0].text = "タイトルへ";
                    buttons[0].gameObject.SetActive(true);
                    buttons[1].gameObject.SetActive(false);
                    buttons[2].gameObject.SetActive(false);
                    ResizeWindow(info);
                    OpenWindow();
                    return;
                }
            }

            // A coded request goes into the static queue. If the code is already present, the
            // request is only appended and no second window opens; its callbacks then run when the
            // first window with that code closes.
            if (!string.IsNullOrEmpty(info.errorNum) && info.errorNum != string.Empty)
            {
                errorNum = info.errorNum;
                if (fukusuu_test.ContainsKey(info.errorNum))
                {//重複したエラー
                    fukusuu_test[info.errorNum].Add(info);
                    return;
                }
                else
                {
                    //新規
                    fukusuu_test.Add(info.errorNum, new List<ErrorWinInfo>() { info });
                }
                errCodeText.text = "エラーコード: " + info.errorNum;
            }
            else
            {
                errCodeText.gameObject.SetActive(false);
            }
            // A fresh array on each call; index order matches Button1–Button3 and CloseWindow's
            // num.
            callback = new UnityAction[3];
            callback[0] = info.func1;
            callback[1] = info.func2;
            callback[2] = info.func3;
            description.text = info.wintext;

            // Pink maps to sprite 1, otherwise 0, so ButtonSprite needs at least two entries.
            var type1 = info.Button1IsPink ? 1 : 0;
            var type2 = info.Button2IsPink ? 1 : 0;
            var type3 = info.Button3IsPink ? 1 : 0;

            buttons[0].sprite = ButtonSprite[type1];
            buttons[1].sprite = ButtonSprite[type2];
            buttons[2].sprite = ButtonSprite[type3];

            title_text.text = info.titleText;
            ButtonsTexts[0].text = info.Button1Text;
            ButtonsTexts[1].text = info.Button2Text;
            ButtonsTexts[2].text = info.Button3Text;

            buttons[0].gameObject.SetActive(info.Button1IsActive);
            buttons[1].gameObject.SetActive(info.Button2IsActive);
            buttons[2].gameObject.SetActive(info.Button3IsActive);

            ResizeWindow(info);

            OpenWindow();
        }
        catch (System.Exception e)
        {
            // Any failure is logged and reported through a new fatal window with a fixed code,
            // then rethrown to the caller.
            Debug.LogError(e);
            ErrorManager.Instance.FatalError("23984");
            throw;
        }

    }
    /// <summary>
    /// The normal text-area height and the ceiling it may grow to, which allow at most 528 extra
    /// units.
    /// </summary>
    readonly int height_limit = 1100;
    readonly int height_normal = 572;
    void ResizeWindow(ErrorWinInfo info)
    {
        // With all three buttons shown, the text area is first reset to width 1042 and the normal
        // height; otherwise the extra height is added to the prefab's own size.
        if (info.Button1IsActive && info.Button2IsActive && info.Button3IsActive)
        {
            buttonGroup.spacing = 34;
            description.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1042, height_normal);
        }

        // Example: a 4-line message splits into 4 parts, so row is 5 and the area gains (5-3)*28 =
        // 56. Any message of 3 or more lines grows, and the 528 cap applies once row exceeds 21.
        int row = 1;
        string[] split = description.text.Split('\n');
        row += split.Length;
        if (row > 3)
        {
            float addHeight = (row - 3) * 28;//改行2回まではいらない
            int lim = height_limit - height_normal;
            if (addHeight > lim)
            {
                addHeight = lim;
            }
            // The text's parent is the area being resized; if it lacks a RectTransform, the growth
            // is skipped.
            RectTransform seclRec = description.transform.parent.GetComponent<RectTransform>();
            if (seclRec)
            {
                seclRec.sizeDelta += new Vector2(0, addHeight);
            }
        }
    }
    private void OpenWindow()
    {
        gameObject.SetActive(true);
        // The open sound plays from the resource manager's callback rather than directly here.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", (obj) =>
        {
            AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj);
            return;
        }, false);

        winback.color = new Color(1f, 1f, 1f, 0f);//しない場合もあるので毎回初期化
        winback.DOFade(1f, 0.2f);//周囲霞む
        // Scale jumps from the zero set in SetWindow to 0.7, then tweens to full size alongside
        // the background fade.
        transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        transform.DOScale(1, 0.2f);//ウィンドウが出てくる
    }

    /// <summary>
    /// A coded, non-Scout window waits until its code leaves the shared queue, which also lets a
    /// queued duplicate's coroutine finish when the first window closes. Any other window polls
    /// this instance's end flag. scout is read after SetWindow, so it reflects this request.
    /// </summary>
    public IEnumerator SetWindowCor(ErrorWinInfo info)
    {
        SetWindow(info);
        if (!string.IsNullOrEmpty(info.errorNum) && info.errorNum != string.Empty && !scout)
        {
            while (fukusuu_test.ContainsKey(info.errorNum))
            {
                yield return null;
            }
        }
        else
        {
            while (!end)
            {
                yield return null;
            }
        }
    }


    /// <summary>
    /// Each handler passes the index used both for callback and for choosing func1–func3 from
    /// queued requests.
    /// </summary>
    public void Button1()
    {
        CloseWindow(0);
    }
    public void Button2()
    {
        CloseWindow(1);
    }
    public void Button3()
    {
        CloseWindow(2);
    }

    /// <summary>
    /// Code of the request that opened this window; it is the key whose queued callbacks run on
    /// close.
    /// </summary>
    string errorNum = string.Empty;
    private void CloseWindow(int num)
    {
        if (isPush)
        {
            return;
        }
        else
        {
            isPush = true;
        }
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (obj) =>
        {
            AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj);
            return;
        }, false);

        // Callbacks run only after the 0.4-second shrink finishes. end is then set and the object
        // destroyed, so nothing may use this window afterwards.
        transform.DOScale(0, 0.4f).OnComplete(() =>
        {
            // Scout windows ignore every callback and go to Title.
            if (scout)
            {
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.blockChangeScene = true;
                SingletonMonoBehaviour<ErrorManager>.Instance.needInterruptUselessCoroutine = true;                
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Title");
            }
            else if (!string.IsNullOrEmpty(errorNum) && fukusuu_test.ContainsKey(errorNum))
            {
                // Runs the tapped button's callback for each queued request in arrival order, the
                // opening request included, which is why callback is not used for coded windows;
                // null callbacks are skipped. Removing the key afterwards releases every
                // SetWindowCor waiting on this code.
                for (int i = 0, length = fukusuu_test[errorNum].Count; i < length; i++)
                {
                    UnityAction fun = null;
                    if (num == 0)
                    {
                        fun = fukusuu_test[errorNum][i].func1;
                    }
                    else if (num == 1)
                    {
                        fun = fukusuu_test[errorNum][i].func2;
                    }
                    else
                    {
                        fun = fukusuu_test[errorNum][i].func3;
                    }
                    if (fun != null)
                    {
                        fun();
                    }
                }
                fukusuu_test.Remove(errorNum);
            }
            else
            {
                if (callback[num] != null)
                {
                    callback[num]();
                }
            }
            end = true;
            Destroy(gameObject);
        }
        );

    }
    /// <summary>
    /// Static, so it outlives individual windows and scene loads. An entry stays until a window
    /// holding that code is closed.
    /// </summary>
    static Dictionary<string, List<ErrorWinInfo>> fukusuu_test = new Dictionary<string, List<ErrorWinInfo>>();
}
