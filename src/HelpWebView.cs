/*
 * Shows a help page in a webview inside a system window, with margins sized from the screen's
 * aspect ratio. Open loads the page and opens the window, then plays a voice of a randomly picked
 * party member and an open sound. The webview's message callback swaps the Title header for
 * AboveContents and names the page; SetInVisible swaps them back and hides the webview. PageBack
 * hides the webview and then calls LoadHelp again, which re-inits it, reloads the page and
 * recomputes the margins. OpenWebView passes the same page address to the WebViewInitializer
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using V2Load;

/// <summary>
/// 端末の種類や画面解像度によって適切なwebview表示枠へ誘導する
/// </summary>
public class HelpWebView : MonoBehaviour
{
    [SerializeField] private WebViewInitializer webView;
    public GameObject[] appear;
    public GameObject[] disappear;
    private const string url = "http://help.example/help/index.html";

    public WebViewObject wvObject;

    private int viewLRMargin = 0;
    private int viewTopMargin = 0;
    private int viewBottomMargin = 0;

    public Text pageText;
    public GameObject Title;

    public GameObject AboveContents;

    //システムウィンドウ
    [SerializeField]
    private SystemWindow _window;

    //iPhoneX表示の再現フラグ
    private bool emulateIPhoneX = false;

    // システムウィンドウの開く処理
    public void Open()
    {
        // LoadHelp runs before the window opens, so the webview is initialised, positioned and
        // made visible as part of opening.
        LoadHelp();
        _window.Open();

        //音声再生
        int rnd = Random.Range(0, 5);
        // Random.Range with ints excludes the upper bound, so the index is 0 to 4. That index
        // picks a MemberCardUID, which leads to a card ID and then a CharaID used to build the
        // voice file name.
        int charaCardUID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", rnd.ToString());
        int charaCardID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("CardStatusInfo", "CharacterCardID", charaCardUID.ToString());
        int voicecutin = 1;
        int CharaID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("CardTableData", "CharaID", charaCardID.ToString());
        string fileName = AudioSystem.AudioManager.GetVoiceFileName(304, CharaID, voicecutin);
        // The clip is fetched asynchronously and plays in the callback; the "as" cast passes null
        // on if the object is not an AudioClip.
        fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, obj =>
        {
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlayVoice(obj as AudioClip, null);
        });
        // SE
        fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", obj =>
        {
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
        });
    }

    /// <summary>
    /// Each call re-inits the webview with a fresh message callback, reloads the page and
    /// recomputes every margin from the current screen size.
    /// </summary>
    public void LoadHelp()
    {

        //（マージンはデバイスごとに調整必須）
        wvObject.Init(
            (msg) =>
            {
                // Every message from the page switches the header. Keys other than the four below
                // leave pageText holding its previous value.
                this.Title.SetActive(false);
                this.AboveContents.SetActive(true);

                //HelpのKeyに対応したページ名を埋める
                if (msg == "page1_1")
                {
                    this.pageText.text = "ストーリー";
                }
                else if (msg == "page1_2")
                {
                    this.pageText.text = "ゲームの進め方";
                }
                else if (msg == "page2_1")
                {
                    this.pageText.text = "名前・誕生日";
                }
                else if (msg == "page2_2")
                {
                    this.pageText.text = "IP・EP";
                }
            });
        wvObject.LoadURL(url);

        //アスペクト比を算出
        float electricWindowHAWRatio = (float)Screen.width / (float)Screen.height;
        //1156/673=1.717 //1340/768=1.745 //1920/1080=1.78 
        if (electricWindowHAWRatio <= 2f && electricWindowHAWRatio >= 1.65f && !Util.isTablet())
        {
            //アスペクト比が2～1.65の場合(iPhoneX・XI max・android)の場合に適切な表示枠をあてる
            viewLRMargin = Screen.width / 16;
            // Non-tablet branch, taken when the width/height ratio is between 1.65 and 2
            // inclusive. For 1920x1080 (ratio 1.78) it gives LR 120, bottom 49 (1080/22 with
            // integer division) and top 120. Tablets always take the other branch.
            viewBottomMargin = Screen.height / 22;
            viewTopMargin = Screen.height / 9;
        }
        else
        {
            //アスペクト比が1.6以下の場合(iPadなど)の場合に適切な表示枠をあてる
            //レターボックス以外の箇所にwebviewを更に表示させる比率を算出
            int LetterBoxSize = (int)(Screen.width * 0.5625f);
            //9:16=1.7777778
            int electricWindowHSize = Mathf.Min((int)(Screen.height * 1.7777778f), Screen.width);

            //縦のマージンを算出（SafeArea以外）
            int OtherMargin = Screen.height - LetterBoxSize;

            //横のマージンを算出（SafeArea以外）
            int OtherLRMargin = Screen.width - electricWindowHSize;
            // Letterbox branch: OtherMargin is the height left over by a 16:9 box fitted to the
            // width, and OtherLRMargin the width left over by one fitted to the height, capped at
            // the screen width. On a 4:3 screen such as 2048x1536, OtherMargin = 1536 - 1152 = 384
            // and OtherLRMargin = 2048 - 2048 = 0.
            viewBottomMargin = OtherMargin / 2;
            viewTopMargin = OtherMargin / 2;
            viewLRMargin = OtherLRMargin / 2;

            // On 2048x1536 the extra margins are 1152/22 = 52 bottom, 1152/9 = 128 top and 2048/16
            // = 128 sides. That gives totals of 244, 320 and 128, and emulateIPhoneX doubles each
            // extra to 296, 448 and 256.
            if (emulateIPhoneX)
            {
                //iPhoneXI maxのsafeArea分を算出
                viewBottomMargin += (LetterBoxSize / 22) * 2;
                viewTopMargin += (LetterBoxSize / 9) * 2;
                viewLRMargin += (electricWindowHSize / 16) * 2;
            }
            else
            {
                //iPhoneXI maxのsafeArea分を算出
                viewBottomMargin += (LetterBoxSize / 22);
                viewTopMargin += (LetterBoxSize / 9);
                viewLRMargin += (electricWindowHSize / 16);
            }
        }
        //算出したマージンをセット
        wvObject.SetMargins(viewLRMargin, viewTopMargin, viewLRMargin, viewBottomMargin);
        // Logs the margins in the order side, bottom, top.
        Debug.Log(viewLRMargin + " " + viewBottomMargin + " " + viewTopMargin);
        // Visibility is turned on only after the margins are set.
        wvObject.SetVisibility(true);
    }

    // システムウィンドウを閉じる処理
    public void Close()
    {
        // Also restores the Title header, so the next open starts without a page name shown.
        SetInVisible();
        _window.Close();

        // SE
        fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", obj =>
        {
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
        });
    }

    /// <summary>
    /// webviewを非表示にする処理
    /// </summary>
    public void SetInVisible()
    {
        wvObject.SetVisibility(false);
        this.Title.SetActive(true);
        this.AboveContents.SetActive(false);
    }

    public void PageBack()
    {
        SetInVisible();
        // Reloading the start page leaves Title showing until the page posts another message.
        LoadHelp();
    }

    public void OpenWebView()
    {
        // SE
        fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", obj =>
        {
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
        });
        // Uses the WebViewInitializer rather than wvObject, so none of the margin logic in
        // LoadHelp applies here.
        webView.Initialize(url);
    }
}
