/*
 * Turns server API error codes and local failures into ErrorWinInfo settings and shows them in
 * newly instantiated ErrorWindow copies parented under this manager. CheckApiStatusCode only
 * classifies the code held in APIErrorCode and fills in the window settings. It opens nothing, so
 * the caller decides whether and how to show the result, for example through InstanceWindowCor.
 * The other public methods build an ErrorWinInfo and open a window at once. Some return
 * immediately, while the coroutine forms yield until the window is dismissed. Most of the attached
 * button callbacks set LoadSceneDataManager.blockChangeScene and then load the Title scene, and
 * several paths raise the public needInterruptUselessCoroutine flag.
 */
using fentaNor;
using Data;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SimpleJSON;
using UnityEngine.UI;

public class ErrorManager : SingletonMonoBehaviour<ErrorManager>
{
    [SerializeField]
    private ErrorWindow errorWindowprefab = default;
    /// <summary>
    /// Not a cached reference: every read instantiates a fresh window as a child of this manager at
    /// local z -200, so two reads in one method would create two windows. Each caller reads it once
    /// and configures that copy.
    /// </summary>
    private ErrorWindow errorWindow
    {
        get
        {
            var win = Instantiate(errorWindowprefab, Vector3.zero, Quaternion.identity, transform);
            win.transform.localPosition = new Vector3(0, 0, -200);
            return win;
        }
    }
    /// <summary>
    /// The code CheckApiStatusCode classifies. It is read from this field rather than passed in, so
    /// it has to be set before the call.
    /// </summary>
    public int APIErrorCode = 0;
    /// <summary>
    /// Cleared at the start of every CheckApiStatusCode call and set true for any code in the
    /// common range. Several button callbacks also set it before changing scene.
    /// </summary>
    public bool needInterruptUselessCoroutine;
    /// <summary>
    /// json and json2 are read only for code 90000, to fetch the maintenance details; json2 takes
    /// priority when it is not null.
    /// </summary>
    public APIStatusCheckData CheckApiStatusCode(JsonData json, JSONNode json2 = null)
    {
        APIStatusCheckData statusReturn = new APIStatusCheckData();
        statusReturn.isPersonalError = false;
        needInterruptUselessCoroutine = false;
        Debug.Log("サーバーAPI Error 発生" + APIErrorCode);

        // Common range: 10000–19999 and 90000–99999, plus the single codes 20001, 20003 and 50001.
        // For example, 10002 falls in the range and keeps the defaults set below: a pink retry
        // button plus a title button. 20002 is outside it and comes back as isPersonalError for
        // the caller to handle.
        if ((APIErrorCode >= 10000 && APIErrorCode < 20000) || (APIErrorCode >= 90000 && APIErrorCode < 100000) || APIErrorCode == 20003 || APIErrorCode == 20001 || APIErrorCode == 50001)//共通的なエラー処理を行うレンジ　i.e. 右下の小さなエラーウィンドウのコード)
        {
            // Built with the bool constructor so every field starts from its defaults; a bare new
            // ErrorWinInfo() would leave the labels and title null.
            statusReturn.winInfo = new ErrorWinInfo(false);
            statusReturn.winInfo.errorNum = APIErrorCode.ToString();
            statusReturn.winInfo.Button1Text = "リトライ";
            statusReturn.winInfo.Button1IsPink = true;
            statusReturn.winInfo.wintext = "予期せぬエラーが発生しました。";
            this.needInterruptUselessCoroutine = true;

            // Button 2 and its title callback are set before the switch. Every case that does not
            // replace func2 (90000, 90001, 90002, 90010 and the default) therefore still sends the
            // player to Title from button 2.
            statusReturn.winInfo.Button2IsActive = true;
            statusReturn.winInfo.Button2Text = "タイトルへ";
            statusReturn.winInfo.func2 = () =>
            {
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.blockChangeScene = true;
                this.needInterruptUselessCoroutine = true;
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Title"); return;
            };

            // The listed codes that only hide button 1 leave the title button as the only way out.
            // func1 is never assigned in this method, so a caller that keeps the retry button has
            // to supply its action.
            switch (APIErrorCode)
            {
                case 10001:
                    statusReturn.winInfo.Button1IsActive = false;
                    break;
                // リトライ不可
                case 10005:
                    statusReturn.winInfo.Button1IsActive = false;
                    break;
                // リトライ不可
                case 10008:
                    statusReturn.winInfo.Button1IsActive = false;
                    break;
                // リトライ不可
                case 10010:
                    statusReturn.winInfo.Button1IsActive = false;
                    break;
                // リトライ不可
                case 10011:
                    statusReturn.winInfo.Button1IsActive = false;
                    break;
                // リトライ不可
                case 20001:
                    statusReturn.winInfo.Button1IsActive = false;
                    break;
                // リトライ不可
                #region 学生寮の上限を超えています
                case 20003:
                    // Button 1 receives cancel styling and text but stays hidden, and button 2
                    // becomes the route to the dormitory scene. ErrorWindow also exempts 20003
                    // from its Scout-scene override, so this message survives there.
                    statusReturn.winInfo.Button1IsActive = false;
                    statusReturn.winInfo.Button1IsPink = false;
                    statusReturn.winInfo.Button1Text = "キャンセル";
                    statusReturn.winInfo.wintext = "学生寮の入寮上限を超えています。\n学生寮に行って生徒の人数を確認してください。";
                    statusReturn.winInfo.Button2Text = "学生寮へ";
                    statusReturn.winInfo.Button2IsPink = true;
                    statusReturn.winInfo.func2 = () =>
                    {
                        // Instance is tested first so the flag read is skipped when no
                        // ScoutSceneManager exists. callCardListApi is only forwarded when the
                        // scout manager reports needCardApi.
                        if (ScoutSceneManager.Instance && ScoutSceneManager.Instance.needCardApi)
                        {
                            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.callCardListApi = true;
                        }
                        ScoutSceneManager.isDispResult = false;
                        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("NewDorm");
                    };
                    break;

                #endregion
                case 90000:
                    #region メンテナンス
                    statusReturn.winInfo.Button1IsActive = false;
                    string closedTime = ".";
                    string openTime = ".";
                    string desc = ".";
                    // json2 wins when supplied. Otherwise the LitJson data is expected to hold all
                    // three maintenance keys.
                    if (json2 != null)
                    {
                        closedTime = (string)json2["maintenanceClosedTime"];
                        openTime = (string)json2["maintenanceOpenedTime"];
                        desc = (string)json2["maintenanceDesc"];
                    }
                    else
                    {
                        closedTime = (string)json["maintenanceClosedTime"];
                        openTime = (string)json["maintenanceOpenedTime"];
                        desc = (string)json["maintenanceDesc"];
                    }
                    statusReturn.winInfo.titleText = "メンテナンス";
                    // Clearing the number hides the code line in the window and keeps this request
                    // out of ErrorWindow's grouping by code.
                    statusReturn.winInfo.errorNum = string.Empty;
                    // Gives the description, then the opening time, then the closing time on
                    // separate lines; for example desc X, open 10:00, closed 12:00 produces X /
                    // 10:00から / 12:00まで.
                    statusReturn.winInfo.wintext = desc + "\n" + openTime + "から\n" + closedTime + "まで";
                    statusReturn.winInfo.Button2Text = "OK";
                    statusReturn.winInfo.Button2IsPink = true;

                    #endregion
                    break;

                case 50001:
                    #region 日付が変わったため Stに戻る
                    statusReturn.winInfo.Button1IsActive = false;
                    statusReturn.winInfo.wintext = "日付が変わったため\nスタジオに戻ります";
                    statusReturn.winInfo.Button2Text = "確認";
                    // Replaces the title route: this callback sets the interrupt flag again and
                    // loads Studio instead of Title.
                    statusReturn.winInfo.func2 = () =>
                     {
                         needInterruptUselessCoroutine = true;
                         SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Studio");
                     };
                    #endregion
                    break;

                case 90001:
                    #region 新しいバージョンがあります
                    statusReturn.winInfo.Button1IsActive = false;
                    statusReturn.winInfo.wintext = "アプリの新しいバージョンが見つかりました。\nストアへ移動します。";
                    // Only the label changes; the button still runs the title-loading func2
                    // assigned before the switch.
                    statusReturn.winInfo.Button2Text = "ストアーへ";
                    #endregion
                    break;
                case 90002:
                    #region 追加ダウンロードがあります
                    statusReturn.winInfo.Button1IsActive = false;
                    statusReturn.winInfo.wintext = "追加ダウンロードがあります。\nタイトルへ行ってダウンロードを行います。";
                    // As with 90001, only the label is new and func2 still loads Title.
                    statusReturn.winInfo.Button2Text = "はい";
                    #endregion
                    break;
                case 90010:
                    statusReturn.winInfo.Button1IsActive = false;
                    statusReturn.winInfo.wintext = "不審なプレイログが検出されました。\n恐れ入りますが、タイトル画面より\nお問い合わせをお願いいたします。";
                    // The code is cleared so the window shows no error number and is not grouped
                    // with duplicates.
                    statusReturn.winInfo.errorNum = string.Empty;
                    break;
                default:
                    break;
            }
        }
        else
        {
            //別の所で取り扱うエラー
            statusReturn.isPersonalError = true;
        }

        // For codes outside the ranges this method leaves winInfo unset, so only isPersonalError
        // carries meaning for the caller.
        return statusReturn;
    }

    /// <summary>
    /// Coroutine form: it starts the window's SetWindowCor on this manager and resumes only once
    /// that window has been dismissed. A caller yielding on it therefore blocks until the player
    /// taps, and func runs as the retry callback.
    /// </summary>
    public IEnumerator UnaspectedErrorCor(UnityAction func, string errNum = "", string description = "")
    {
        Debug.LogError("UnaspectedError " + errNum + " " + description);
        ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
        WindowInfo.func1 = func;
        WindowInfo.errorNum = errNum;
        WindowInfo.Button1Text = "リトライ";
        WindowInfo.wintext = description;
        WindowInfo.Button1IsPink = true;
        yield return StartCoroutine(errorWindow.SetWindowCor(WindowInfo));

    }
    /// <summary>
    /// Non-blocking variant that also accepts a custom title; it returns as soon as the window has
    /// been opened.
    /// </summary>
    public void UnaspectedError(UnityAction func, string errNum = "", string description = "", string win_title = "エラー")
    {
        Debug.LogError("UnaspectedError " + errNum + " " + description);
        ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
        WindowInfo.func1 = func;
        WindowInfo.errorNum = errNum;
        WindowInfo.Button1Text = "リトライ";
        WindowInfo.wintext = description;
        WindowInfo.Button1IsPink = true;
        WindowInfo.titleText = win_title;

        errorWindow.SetWindow(WindowInfo);
    }

    /// <summary>
    /// Like UnaspectedError, but it also shows buttons 2 and 3. These keep the constructor's OK
    /// labels and have no callbacks, so tapping them only closes the window.
    /// </summary>
    public void UnaspectedErrorTest(UnityAction func, string errNum = "", string description = "")
    {
        Debug.LogError("UnaspectedError " + errNum + " " + description);
        ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
        WindowInfo.func1 = func;
        WindowInfo.errorNum = errNum;
        WindowInfo.Button1Text = "リトライ";
        WindowInfo.wintext = description;
        WindowInfo.Button1IsPink = true;
        WindowInfo.Button2IsActive = true;
        WindowInfo.Button3IsActive = true;
        errorWindow.SetWindow(WindowInfo);
    }

    /// <summary>
    /// An empty description is replaced with a default message. The single button sets
    /// blockChangeScene before loading Title. ErrorWindow.SetWindow calls this with its own code
    /// when it catches an exception.
    /// </summary>
    public void FatalError(string errNum, string description = "")
    {
        Debug.LogError("Fatal Error" + description + "   " + errNum);
        if (description == string.Empty)
        {
            description = "クリティカルエラーが発生しました\nアプリが終了されます";
        }
        ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
        WindowInfo.func1 = () => { SingletonMonoBehaviour<LoadSceneDataManager>.Instance.blockChangeScene = true; SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Title"); };
        WindowInfo.errorNum = errNum;
        WindowInfo.wintext = description;
        WindowInfo.Button1Text = "タイトルへ";
        errorWindow.SetWindow(WindowInfo);
        return;
    }

    /// <summary>
    /// Like FatalError, but with no error code, so the window hides the code line, and with a pink
    /// button.
    /// </summary>
    public void ReturnTitle(string errorDescription = "")
    {
        Debug.Log("Return title");
        if (errorDescription == string.Empty)
        {
            errorDescription = "データが変更されました\nタイトルへ戻ります";
        }

        ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
        WindowInfo.func1 = () => { SingletonMonoBehaviour<LoadSceneDataManager>.Instance.blockChangeScene = true; SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Title"); };
        WindowInfo.wintext = errorDescription;
        WindowInfo.Button1Text = "タイトルへ";
        WindowInfo.Button1IsPink = true;
        errorWindow.SetWindow(WindowInfo);
        return;
    }

    /// <summary>
    /// Returns a new, unconfigured instance on each call, because it reads the instantiating
    /// errorWindow getter.
    /// </summary>
    public ErrorWindow InstanceWindow()
    {
        return errorWindow;
    }
    /// <summary>
    /// Shows a caller-built ErrorWinInfo, for example the winInfo returned by CheckApiStatusCode,
    /// and waits until that window is dismissed.
    /// </summary>
    public IEnumerator InstanceWindowCor(ErrorWinInfo info)
    {
        yield return StartCoroutine(errorWindow.SetWindowCor(info));
    }
}
/// <summary>
/// Value type, so each window call receives a copy, and ErrorWindow stores these copies when it
/// groups windows by error code. Button slots 1–3 map to index 0–2 of ErrorWindow's buttons, labels
/// and callbacks.
/// </summary>
public struct ErrorWinInfo
{
    //ウィンドウのボタンを押したとき起こる関数
    public UnityAction func1;
    public UnityAction func2;
    public UnityAction func3;
    //ウィンドウのボタンの名前
    public string Button1Text;
    public string Button2Text;
    public string Button3Text;
    //ウィンドウのボタンの表示非表示
    public bool Button1IsActive;
    public bool Button2IsActive;
    public bool Button3IsActive;
    //ウィンドウのボタンのタイプ
    public bool Button1IsPink;
    public bool Button2IsPink;
    public bool Button3IsPink;
    //ウィンドウのテキストや画像
    public string wintext;
    /// <summary>
    /// A non-empty value is shown as the code line and becomes the key that merges repeat windows
    /// with the same code.
    /// </summary>
    public string errorNum;
    public string titleText;
    public bool end;
    /// <summary>
    /// Defaults: only button 1 is visible, every label is OK, there are no callbacks or pink
    /// buttons, and the window has the generic message and title and no code.
    /// </summary>
    public ErrorWinInfo(bool isNoticeWindow)
    {
        func1 = null;
        func2 = null;
        func3 = null;
        Button1Text = "OK";
        Button2Text = "OK";
        Button3Text = "OK";
        Button1IsActive = true;
        Button2IsActive = false;
        Button3IsActive = false;
        Button1IsPink = false;
        Button2IsPink = false;
        Button3IsPink = false;
        wintext = "エラーが発生しました\nもう一度試してください";
        errorNum = string.Empty;
        titleText= "エラー";
        end = false;
    }
}
