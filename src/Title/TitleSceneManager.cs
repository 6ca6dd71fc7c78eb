/*
 * Runs the title screen. Awake builds the list of background sprites and logo positions, using
 * either server banners stored in PlayerPrefs or three default images. Start fades in the scene,
 * loads sounds, plays the BGM and starts the pulsing tap prompt. A tap then branches on
 * PlayerPrefs: with no "tutorial" key the download confirmation opens; a user with no DID gets the
 * account window; anyone else hears a random login voice and is logged in. The isDoing flag keeps
 * one window flow open at a time. After a successful login the stored tutorial number picks the
 * next scene, and the debug buttons further down are guarded by Flag_Title_Button_Lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using V2Load;
using Data;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using AudioSystem;
using Network;
using fentaNor;
using UnityEngine.Events;

using System;
using UnityEngine.EventSystems;
using System.Linq;
using System.Security.Cryptography;

namespace Title
{
    /// <summary>
    /// Scene-level singleton. Its public methods are the targets of title-screen buttons and child
    /// windows, and its coroutines run on this MonoBehaviour, so they stop if the scene unloads.
    /// </summary>
    public class TitleSceneManager : fentaNor.SingletonMonoBehaviour<TitleSceneManager>
    {
        [SerializeField] private NewUserWindowController new_user_controller;
        [SerializeField] private CacheClearWindowController cache_win_controller;
        [SerializeField] private MailCheckWindowController mail_win_controller;
        [SerializeField] private TranferCheckWindowController transfer_win_controller;
        [SerializeField] private Image tap_to_start;
        [SerializeField] private Image white_curtain;
        /// <summary>
        /// Set on each tap in OnWindowBtnTap. SendLoginAPI reads it to choose between generating a
        /// DID and sending the profile fields, or reusing the stored DID with blank fields.
        /// </summary>
        bool isNewUser = false;
        /// <summary>
        /// Start colour of the tap prompt. Its alpha is 0.15, so the yoyo fade swings between 0.15
        /// and 0.9.
        /// </summary>
        readonly Color clear_white = new Color(1, 1, 1, 0.15f);

        /// <summary>
        /// Cached copy of PlayerPrefs "tutorial". Start and OnWindowBtnTap refresh it. CallLoginAPI
        /// and ChangeSceneByTutorialVer read the cached value rather than the stored one.
        /// </summary>
        int tutorialver = 0;

        [SerializeField] private GameObject DownloadCheckWin;
        [SerializeField] private Image DownloadCheckWinBlackCurtain;

        /// <summary>
        /// Becomes true when a window flow starts. In the code shown, only CancelNewUser sets it
        /// back to false.
        /// </summary>
        private bool isDoing = false;
        /// <summary>
        /// Cleared in Start. The story and fake-login debug buttons set it and nothing here clears
        /// it, so those buttons act once per scene load.
        /// </summary>
        public bool Flag_Title_Button_Lock;

        [SerializeField]
        private GameObject Dev_button;

        [SerializeField]
        private GameObject Test_text;


        #region ＼ｷｿﾀｰ!/ ベース機能
        // ダウンロード受諾
        public void AcceptDownload()
        {
            // Resource lookup is asynchronous; the sound plays in the callback once the clip is
            // available.
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", obj =>
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip);
            });

            // Everything that follows waits until the 0.3 s shrink finishes. After the close
            // animation, the tutorial key is written as 0, which makes later taps skip this
            // dialog; the new-user window then opens and the background download starts.
            DownloadCheckWin.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            {
                // 暗幕オフ
                if (DownloadCheckWinBlackCurtain) { DownloadCheckWinBlackCurtain.gameObject.SetActive(false); }

                // チュートリアルver 0にして
                PlayerPrefs.SetInt("tutorial", 0);

                // DLチェックを受諾　確認窓を開いて
                new_user_controller.Initialize();

                // ダウンロード開始
                StartKosoKosoDownload();
            });
            // Runs at the same time as the scale tween and takes the same 0.3 s, so the curtain
            // and window disappear together.
            DownloadCheckWinBlackCurtain.DOFade(0, 0.3f);
            return;
        }

        // ダウンロード確認を開く
        private void OpenAcceptDownload()
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", obj =>
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip);
            });

            // Scale is set to zero before the window is activated, so it grows from nothing
            // instead of flashing at full size for a frame.
            DownloadCheckWin.transform.localScale = Vector3.zero;
            DownloadCheckWin.gameObject.SetActive(true);

            // 暗幕オン
            DownloadCheckWinBlackCurtain.gameObject.SetActive(true);
            // Fades the curtain to 60% opacity over 0.4 s, matching the window's scale-up.
            DownloadCheckWinBlackCurtain.DOFade(0.6f, 0.4f);

            DownloadCheckWin.transform.DOScale(Vector3.one, 0.4f);
        }


        /// <summary>
        /// Starts the bulk download with the card-list flag set, and raises the same flag on
        /// LoadSceneDataManager so that manager also calls the card-list API. It is reached from
        /// AcceptDownload, and from Start when the stored tutorial value is below 3.
        /// </summary>
        private void StartKosoKosoDownload()
        {
            bool callCardListApi = true;
            SingletonMonoBehaviour<V2ResourceManager>.Instance.StartBigDownload(callCardListApi);
            //カードリストAPIのコールフラグを有効化
            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.callCardListApi = true;
        }

        #endregion

        /// <summary>
        /// Background image. StartFadeBG clones it, so its "logo" child is copied with it.
        /// </summary>
        [SerializeField] private Image bg;

        #region ＼ｷｿﾀｰ!/ ゲーム開始時

        /// <summary>
        /// Runs before Start, so files, filePosition and startBg_sprite are ready before Start can
        /// begin the background cycle.
        /// </summary>
        private void Awake()
        {
            CheckTitleImageWhenAwake();
        }


        void Start()
        {
            //Debug

            if (Util.isDebug)
            {
                // In debug builds the developer button is shown, and the test label follows
                // Util.isTest.
                Dev_button.SetActive(true);
                Test_text.SetActive(Util.isTest);
            }
            else
            {
                Dev_button.SetActive(false);
            }

            //起動オプション
            Application.targetFrameRate = 60;
            // Frame pacing is set here, before any tweens start.
            QualitySettings.vSyncCount = 1;



            // The white curtain covers the scene, fades out over one second, and is deactivated
            // when the fade ends.
            white_curtain.gameObject.SetActive(true);
            white_curtain.DOFade(0, 1).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                white_curtain.gameObject.SetActive(false);
            });

            // NG用チェック
            SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.PlayerDataLoadDID();

            // 幕を開ける処理　ﾄﾛﾘﾝ
            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.FadeCurtainOut();

            // Re-enables the debug buttons for this scene visit.
            Flag_Title_Button_Lock = false;

            // 常設SEを読み込む
            List<string> load_target = new List<string>(perm_res_s);

            //Resources読み込み
            SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadLocalResources(load_target);
            // The BGM and title sound are requested in a separate call from the permanent sound
            // list, ahead of the "top_bgm" lookup below.
            SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadLocalResources(new List<string> { "top_bgm", "title_se" }, false);

            // BGM流す
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("top_bgm", obj =>
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm(obj as AudioClip, declare_flag: false);
            });

            // チュートリアルカウントがあるなら（無いならDownload確認窓を出さない）
            if (PlayerPrefs.HasKey("tutorial"))
            {
                // The key exists only after the download dialog has been accepted. Values below 3
                // restart the background download on every launch; higher values start background
                // cycling. For example, 2 downloads and 4 cycles. Without the key, neither happens
                // and the first background stays.
                tutorialver = PlayerPrefs.GetInt("tutorial");
                Debug.LogWarning("tutorial  ver: " + tutorialver);

                // どれかのチュートリアルが終わったば知る
                if (tutorialver < 3)
                {
                    // 検証版：どれも完了してないなら、　自動でダウンロードをかけるっぽい
                    StartKosoKosoDownload();
                }
                else
                {
                    BgFadeSystem();
                }
            }

            // Starts whether or not the tutorial key exists.
            StartTapToStart();
        }

        /// <summary>
        /// Opened only by OpenPrologueWindow.
        /// </summary>
        [SerializeField] S3UIChild prologueWindow;

        #endregion


        #region ＼ｷｿﾀｰ!/ ウィンドウ開閉
        // タップした！ ウィンドウ表示
        public void OnWindowBtnTap()
        {
            // Ignores taps while another window flow is in progress.
            if (isDoing) { return; }
            isDoing = true;

            StopTapToStart();
            // The user counts as new when no DID is stored (empty default) or when the stored
            // value is the marker "NotHaveDid".
            string str = PlayerPrefs.GetString("DID", string.Empty);
            isNewUser = (str == string.Empty || str == "NotHaveDid");

            // チュートリアルカウントがまだ無いなら
            if (!PlayerPrefs.HasKey("tutorial"))
            {
                // 保険。ダウンロード未開始なら出して終了
                OpenAcceptDownload();
                // isDoing stays true. The flow continues through AcceptDownload and the new-user
                // window.
                return;
            }

            // Read again because AcceptDownload may have written 0 after Start cached the value.
            tutorialver = PlayerPrefs.GetInt("tutorial");

            // 開く音
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("title_se", obj =>
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip);
            });

            // 終わったチュートリアルを確認して、開くものを決める
            if (isNewUser)
            {
                // まっさらなので　アカウント作る用ウィンドウを開くだけ

                new_user_controller.Initialize();
                // カードリストAPIのコールフラグを有効化
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.callCardListApi = true;
            }
            else
            {
                // ログインボイス流して
                int nodeMax = 30;
                // The integer Random.Range excludes its upper bound, so ran is 1 to 30. For
                // example, 7 requests "onair_chara_7_1".
                int ran = UnityEngine.Random.Range(1, nodeMax + 1);

                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("onair_chara_" + ran + "_1", obj =>
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip);
                }, false);
                // Login starts straight away; it does not wait for the voice clip to load or
                // finish.
                SendLoginAPI();
            }
        }

        // 新規ウィンドウ　閉じる
        public void CancelNewUser()
        {
            // Releases the window guard and restarts the prompt, so the title can be tapped again.
            isDoing = false;
            StartTapToStart();
        }

        private void StartTapToStart()
        {
            tap_to_start.color = clear_white;
            // A loop count of -1 with Yoyo fades up and down forever, one second each way.
            tap_to_start.DOFade(0.9f, 1).SetLoops(-1, LoopType.Yoyo);
        }

        private void StopTapToStart()
        {
            // The looping tween is killed first; otherwise it would keep fighting the fade-out.
            tap_to_start.DOKill();
            tap_to_start.DOFade(0, 0.6f);
        }

        /// <summary>
        /// This and the two openers below share the isDoing guard. None of them clears the flag
        /// here, so it stays set until CancelNewUser runs.
        /// </summary>
        public void ClearCache()
        {
            if (isDoing) { return; }
            isDoing = true;
            StopTapToStart();
            cache_win_controller.Initialize();
        }
        public void OpenMailWin()
        {
            if (isDoing) { return; }
            isDoing = true;
            StopTapToStart();
            mail_win_controller.Initialize();
        }

        public void OpenTransferWindow()
        {
            if (isDoing) { return; }
            isDoing = true;
            StopTapToStart();
            transfer_win_controller.Initialize();
        }
        #endregion
        #region ＼ｷｿﾀｰ!/ APIログイン
        /// <summary>
        /// Builds a form holding "did" and a JSON "params" string. Existing users send the stored
        /// DID with empty names and zero numbers. New users send a freshly generated DID with the
        /// name and birthday from new_user_controller. A new DID is written to PlayerPrefs only
        /// after a successful login in CallLoginAPI.
        /// </summary>
        public void SendLoginAPI()
        {
            WWWForm form = new WWWForm();
            LitJson.JsonData json = new LitJson.JsonData();

            // 既存アカウントならDIDでログイン。同じPCで後からログイン押しても大丈夫
            // 新規アカウントなら、DID生成してPlayerPrefsにも保存
            string did = isNewUser ? DIDGenerate() : PlayerPrefs.GetString("DID", "errorCharacter");

            form.AddField("did", did);

            json["playerName"] = isNewUser == false ? string.Empty : new_user_controller.username;
            json["firstName"] = isNewUser == false ? string.Empty : new_user_controller.first_name;
            json["lastName"] = isNewUser == false ? string.Empty : new_user_controller.last_name;
            json["birthMonth"] = isNewUser == false ? 0 : new_user_controller.month;
            json["birthDay"] = isNewUser == false ? 0 : new_user_controller.day;
            json["os"] = isNewUser == false ? 0 : TotalDataManager.Instance.playerdatamanager.GetOSNumber();
            form.AddField("params", json.ToJson());

            // These logs read the new-user window even for an existing user.
            Debug.Log("playerName = " + new_user_controller.username);
            Debug.Log("firstName = " + new_user_controller.first_name);
            Debug.Log("lastName = " + new_user_controller.last_name);
            Debug.Log("birthMonth = " + new_user_controller.month);
            Debug.Log("birthDay = " + new_user_controller.day);

            if (isNewUser == false)
            {
                Debug.Log("既存ユーザ。did: " + did);
            }
            else
            {
                Debug.Log("新規ユーザ。did: " + did);
            }

            if (isNewUser)
            {
                // Names go into player data before the request is sent, so they are set even if
                // login fails.
                TotalDataManager.Instance.playerdatamanager.SetFirstName(new_user_controller.first_name);
                TotalDataManager.Instance.playerdatamanager.SetLastName(new_user_controller.last_name);
                TotalDataManager.Instance.playerdatamanager.SetNickName(new_user_controller.username);
            }

            // The DID travels with the coroutine so it can be persisted once the server accepts
            // it.
            StartCoroutine(CallLoginAPI(form, did));
        }

        /// <summary>
        /// Waits for the API call coroutine, during which LoginAPICallback stores uid, server
        /// number and issued IDs. A nonzero ErrorManager code ends the routine: no DID is saved and
        /// the scene does not change.
        /// </summary>
        private IEnumerator CallLoginAPI(WWWForm form, string did)
        {
            yield return StartCoroutine(SingletonMonoBehaviour<Network.APIManagerNormal>.Instance.APICall((data) => {
                LoginAPICallback(data);
            }, form, "loginAPI"));

            //エラーがなければチュートリアル終了
            if (SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode != 0)
            {
                yield break;
            }

            // ログイン成功したらGot!
            if (tutorialver == 0)
            {
                // Only 0 advances, to 1. The tutorialver field keeps 0, so for a first login
                // ChangeSceneByTutorialVer still sees 0 < 2 and opens prologue 1.
                PlayerPrefs.SetInt("tutorial", 1);
            }

            PlayerPrefs.SetString("DID", did);
            // Flushes the DID, the tutorial value and the IDs written by LoginAPICallback to disk
            // before the scene changes.
            PlayerPrefs.Save();

            // チュートリアルバージョンを見てシーン変更
            ChangeSceneByTutorialVer();
        }

        // チュートリアルバージョンを見てシーン変更
        private void ChangeSceneByTutorialVer()
        {
            // Mapping: below 2 (including 0 and negatives) goes to prologue 1; 2 to Download; 3 to
            // Scout; 4 to prologue 2; 5 to prologue 3. Anything else, such as the 100 or 10000
            // written by the debug helpers, goes to Download.
            if (tutorialver < 2)
            {
                GotoTutorialPrologue(1);
                return;
            }

            if (tutorialver == 2)
            {
                GotoScene("Download");
                return;
            }

            if (tutorialver == 3)
            {
                GotoScene("Scout");
                return;
            }

            if (tutorialver == 4)
            {
                GotoTutorialPrologue(2);
                return;
            }

            if (tutorialver == 5)
            {
                GotoTutorialPrologue(3);
                return;
            }

            //想定外の場合、強制でダウンロードへ。
            GotoScene("Download");
        }

        private void GotoTutorialPrologue(int scenario_num)
        {
            // Shows a two-button dialog through ErrorManager. The buttons differ only in the
            // voice_flag passed to LoadCSVBeforePrologue: func2 passes 0 and func1 passes 1. Each
            // lambda captures scenario_num.
            ErrorWinInfo newinfo = new ErrorWinInfo(isNoticeWindow: false);

            newinfo.func2 = () => { StartCoroutine(LoadCSVBeforePrologue(scenario_num, voice_flag: 0)); };
            newinfo.func1 = () => { StartCoroutine(LoadCSVBeforePrologue(scenario_num, voice_flag: 1)); };
            newinfo.wintext = "これからプロローグを再生します";
            newinfo.Button2Text = "ボイスあり";
            newinfo.Button2IsPink = true;
            newinfo.Button1Text = "ボイスなし";
            newinfo.Button1IsPink = false;
            newinfo.Button2IsActive = true;
            newinfo.titleText = "プロローグ";

            SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindow().SetWindow(newinfo);
        }

        /// <summary>
        /// The CSV and table data load first so the story scene has data. The story is then opened
        /// with ID 0 and the given scenario number.
        /// </summary>
        private IEnumerator LoadCSVBeforePrologue(int scenario_num, int voice_flag)
        {
            //csvデータが読み込まれていない場合、読み込み
            yield return StartCoroutine(TotalDataManager.Instance.LoadCSVandABTables());
            yield return StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo(0, scenario_num, voice_flag));
        }

        /// <summary>
        /// Copies login results into player data and PlayerPrefs. A missing uid becomes "NOT_GET".
        /// A missing last-login time becomes an empty string.
        /// </summary>
        public void LoginAPICallback(SimpleJSON.JSONNode data)
        {
            // uid保存
            var uid = (string)data["uid"];
            if (string.IsNullOrEmpty(uid))
            {
                uid = "NOT_GET";
            }

            TotalDataManager.Instance.playerdatamanager.SetPlayerUID(uid);

            //最終ログイン時間保存
            var lastLoginTime = (string)data["lastLoginTime"];

            if (string.IsNullOrEmpty(lastLoginTime))
            {
                lastLoginTime = String.Empty;
            }

            TotalDataManager.Instance.playerdatamanager.SetLastLoginTime(lastLoginTime);

            // サーバ番号保存
            int sno = 0;
            // Server number is stored only if it parses as an int. For example, "3" stores 3,
            // while an empty or absent value leaves the previous number unchanged.
            if (int.TryParse((string)data["sno"], out sno))
            {
                TotalDataManager.Instance.playerdatamanager.SetServerNumber(sno);
                Debug.Log("<color=\"yellow\">Server: " + TotalDataManager.Instance.playerdatamanager.GetServerNumber() + "!</color>");
            }

            // 引継ぎID存在チェック→保存
            var transferChar = (string)data["issued"]["transferId"];
            // Transfer and friend IDs are written only when present, so a reply without them keeps
            // the values already stored. CallLoginAPI saves them afterwards.
            if (!string.IsNullOrEmpty(transferChar))
            {
                PlayerPrefs.SetString("Title_transferId", transferChar);
                Debug.Log("引継ぎIDを保存しました！ Title_transferId:" + transferChar);
            }

            // フレンドID存在チェック→保存
            var friendsChar = (string)data["issued"]["friendId"];
            if (!string.IsNullOrEmpty(friendsChar))
            {
                PlayerPrefs.SetString("Home_frendId", friendsChar);
                Debug.Log("フレンドIDを保存しました！ Home_frendId:" + friendsChar);
            }
        }
        #endregion
        #region  ＼ｷｿﾀｰ!/ ローディング関係

        /// <summary>
        /// All scene changes in the login flow go through LoadSceneDataManager.
        /// </summary>
        public void GotoScene(string scenename)
        {
            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene(scenename);
        }
        #endregion
        #region  ＼ｷｿﾀｰ!/ DID生成

        /// <summary>
        /// Joins unpadded date-time parts with random digits: day, digit, second, year, digit,
        /// hour, month, two-digit number 10 to 99, minute, millisecond. It then adds two 7-digit
        /// random numbers, each expanded to 14 characters by GenerateRandomString. The unpadded
        /// parts make the length vary; the tail is always 28 characters.
        /// </summary>
        public string DIDGenerate()
        {
            string t_outputID = string.Empty;
            string t_yearString = DateTime.Now.Year.ToString();
            string t_monthString = DateTime.Now.Month.ToString();
            string t_daysString = DateTime.Now.Day.ToString();
            string t_hourString = DateTime.Now.Hour.ToString();
            string t_minuteString = DateTime.Now.Minute.ToString();
            string t_secondString = DateTime.Now.Second.ToString();
            string t_millisecondString = DateTime.Now.Millisecond.ToString();

            t_outputID = t_daysString + DIDRandomRange(0, 10).ToString() + t_secondString +
                t_yearString + DIDRandomRange(0, 10).ToString() + t_hourString +
                t_monthString + DIDRandomRange(10, 100).ToString() +
                t_minuteString + t_millisecondString;

            // DIDRandomRange excludes its maximum, so each checker is 1000000 to 9999998 and
            // always has 7 digits.
            int t_checker1 = DIDRandomRange(1000000, 9999999);
            int t_checker2 = DIDRandomRange(1000000, 9999999);
            t_outputID += GenerateRandomString(t_checker1.ToString());
            t_outputID += GenerateRandomString(t_checker2.ToString());

            Debug.Log("DID Generated:" + t_outputID);
            return t_outputID;
        }

        // 桁を増やす
        private string GenerateRandomString(string ID)
        {
            // Puts a random character from DIDPossibleChar before each character of ID, doubling
            // the length. For example, "12" becomes something like "k1" followed by "02".
            string t_returnID = string.Empty;
            for (int i = 0; i < ID.Length; i++)
            {
                int t_randnum = DIDRandomRange(0, DIDPossibleChar.Length - 1);
                t_returnID += DIDPossibleChar[t_randnum].ToString();
                t_returnID += ID[i];
            }
            return t_returnID;
        }

        // min以上max未満の乱数
        private static int DIDRandomRange(int min, int max)
        {
            // Rejection sampling. limit is the largest multiple of range not above uint.MaxValue;
            // redrawing values at or above it makes value % range uniform. For range 10,
            // uint.MaxValue % 10 is 5, so limit is 4294967290 and the top 6 values are redrawn.
            // Requires max > min.
            uint range = (uint)(max - min);
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            byte[] buffer = new byte[4];
            uint value;
            // A new cryptographic generator is created for each call and disposed by the using
            // block.
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                do
                {
                    rng.GetBytes(buffer);
                    value = BitConverter.ToUInt32(buffer, 0);
                } while (value >= limit);
            }
            return min + (int)(value % range);
        }

        /// <summary>
        /// Ten digits followed by 26 lowercase letters, 36 characters in all.
        /// </summary>
        private const string DIDPossibleChar = "0123456789" + "abcdefghijklmnopqrstuvwxyz";

        #endregion


        #region  ＼ｷｿﾀｰ!/

        //ディベロッパーボタン
        [SerializeField]
        private GameObject dev_win;


        //出番カットイン時
        string[] perm_res_s = { "tap_small_se", "cancel_se", "menu_open_se", "tap_big_se", "slide_se" };

        /// <summary>
        /// Only a scratch variable for each record while CheckTitleImageWhenAwake parses.
        /// </summary>
        string tempstring = string.Empty;
        /// <summary>
        /// 1 means scheduled banner backgrounds and 0 means the defaults. It is read from
        /// PlayerPrefs "TitleBG" and may be dropped to 0 during Awake.
        /// </summary>
        int changeBGflag = 0;

        /// <summary>
        /// CheckTitleImageWhenAwake fills these two lists in step, so entry i in each describes the
        /// same background. bg_system_index indexes both.
        /// </summary>
        private List<string> files;
        private List<string> filePosition;

        //bgの座標ポジションを送る事
        readonly Vector2 localPositionLeft = new Vector2(-300, 160);
        /// <summary>
        /// Logo anchor points used by SetLogoPosition for each layout code.
        /// </summary>
        readonly Vector2 localPositionRight = new Vector2(300, 160);
        readonly Vector2 localPositionCenter = new Vector2(0, 100);
        readonly Vector2 localPositionEvent01 = new Vector2(-470, -200);

        // このサイズで出るのは、L1L3_Events01だけ
        readonly Vector2 logo_original = new Vector2(356.4f, 244.2f);
        /// <summary>
        /// Logo size for every layout code except "4", which uses logo_original.
        /// </summary>
        readonly Vector2 logo_normal = new Vector2(648, 444);

        private static UnityAction<UnityEngine.Object> bge;
        private static UnityAction<UnityEngine.Object> bgf;
        private static UnityAction<UnityEngine.Object> bgg;
        private static UnityAction<UnityEngine.Object> bgh;
        private static UnityAction<UnityEngine.Object> bgi;

        /// <summary>
        /// With TitleBG set to 1, the banner list is used only while the current time lies within
        /// the stored start and end times, both bounds inclusive. Otherwise, or when no usable
        /// records are found, the flag falls back to 0 and the three default images are used with
        /// layout "0".
        /// </summary>
        private void CheckTitleImageWhenAwake()
        {
            files = new List<string>();
            filePosition = new List<string>();
            changeBGflag = PlayerPrefs.GetInt("TitleBG", 0);
            //前処理　全てはここからはじまる。
            if (changeBGflag == 1)
            {
                string start = PlayerPrefs.GetString("Title_Image_Start", string.Empty);
                string end = PlayerPrefs.GetString("Title_Image_End", string.Empty);

                DateTime timestamp_start = ToParseDate.ParseDate(start);
                DateTime timestamp_end = ToParseDate.ParseDate(end);

                // 公開時間チェック
                DateTime timestamp_now = DateTime.Now;
                if (timestamp_now.CompareTo(timestamp_start) < 0) { changeBGflag = 0; }
                else if (timestamp_now.CompareTo(timestamp_end) > 0) { changeBGflag = 0; }
                else
                {
                    // 公開時間ならURLチェック
                    string line = PlayerPrefs.GetString("Title_Image", string.Empty);
                    // "Title_Image" holds ';'-separated records of "name,layout". For example,
                    // "a,2;b" gives files [a, b] and filePosition ["2", "1"]. Empty records are
                    // skipped.
                    if (line != null && line != string.Empty)
                    {
                        string[] file = line.Split(';');
                        for (int i = 0; i < file.Length; i++)
                        {
                            tempstring = file[i];
                            if (tempstring != null && tempstring.Length > 0)
                            {
                                string[] record = tempstring.Split(',');
                                files.Add(record[0]);
                                // A record without a layout code gets "1", the left-hand logo
                                // position.
                                if (record.Length <= 1)
                                {
                                    filePosition.Add("1");
                                }
                                else
                                {
                                    filePosition.Add(record[1]);
                                }
                            }
                        }
                    }
                }

                // 公開中のバナー無いでもOKだった場合の保険
                if (files.Count == 0) { changeBGflag = 0; }

            }

            if (changeBGflag == 0) // NG
            {
                files.Add("title_normal_" + 1);
                files.Add("title_normal_" + 2);
                files.Add("title_normal_" + 3);

                filePosition.Add("0");
                filePosition.Add("0");
                filePosition.Add("0");

                // Keeps the scene's own sprite so FadeNewBG has something to show if a default
                // image fails to load.
                startBg_sprite = bg.sprite;
            }

            if (changeBGflag == 1)
            {
                // NG背景から始めてOPEN背景へ
                bg_system_index = UnityEngine.Random.Range(0, files.Count);
                // Banner mode starts at a random index from 0 to Count-1. The logo is placed and
                // startBg_sprite recorded only when the sprite arrives.
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(files[bg_system_index], spr =>
                {
                    SetLogoPosition();
                    startBg_sprite = spr;
                    bg.sprite = spr;
                }, false);
            }
        }

        /// <summary>
        /// Shared by Awake, StartFadeBG and SetLogoPosition. It must be updated before
        /// SetLogoPosition reads it.
        /// </summary>
        private int bg_system_index = 0;

        /// <summary>
        /// Finds the "logo" child under bg, activates it, and places it by the layout code at
        /// bg_system_index. "0" and "3" are centre, "1" left, "2" right, "4" lower-left with the
        /// smaller original size, and any other code falls back to centre.
        /// </summary>
        private void SetLogoPosition()
        {
            bg.gameObject.transform.Find("logo").gameObject.SetActive(true);

            if (filePosition[bg_system_index] == "0")
            {
                //中心
                bg.gameObject.transform.Find("logo").transform.localPosition = localPositionCenter;
                bg.gameObject.transform.Find("logo").transform.GetComponent<RectTransform>().sizeDelta = logo_normal;
            }
            else if (filePosition[bg_system_index] == "1")
            {
                //左寄り
                bg.gameObject.transform.Find("logo").transform.localPosition = localPositionLeft;
                bg.gameObject.transform.Find("logo").transform.GetComponent<RectTransform>().sizeDelta = logo_normal;
            }
            else if (filePosition[bg_system_index] == "2")
            {
                //右寄り
                bg.gameObject.transform.Find("logo").transform.localPosition = localPositionRight;
                bg.gameObject.transform.Find("logo").transform.GetComponent<RectTransform>().sizeDelta = logo_normal;

            }
            else if (filePosition[bg_system_index] == "3")
            {
                bg.gameObject.transform.Find("logo").transform.localPosition = localPositionCenter;
                bg.gameObject.transform.Find("logo").transform.GetComponent<RectTransform>().sizeDelta = logo_normal;
            }
            else if (filePosition[bg_system_index] == "4")
            {
                //左下型
                bg.gameObject.transform.Find("logo").transform.localPosition = localPositionEvent01;
                bg.gameObject.transform.Find("logo").transform.GetComponent<RectTransform>().sizeDelta = logo_original;
            }
            else
            {
                //例外エラー
                bg.gameObject.transform.Find("logo").transform.localPosition = localPositionCenter;
                bg.gameObject.transform.Find("logo").transform.GetComponent<RectTransform>().sizeDelta = logo_normal;
            }
        }

        private Sprite startBg_sprite;

        /// <summary>
        /// Turns every line-break style into an "&lt;endl&gt;" token, handling "\r\n" first so it
        /// is not read as two breaks. A break between two quotes becomes a real newline, the quotes
        /// are removed, and non-empty lines are added to files. For example, "\"a\"\r\n\"b\"" gives
        /// a and b, while an unquoted break stays inside its line as literal "&lt;endl&gt;".
        /// </summary>
        public void Parse(string file)
        {
            file = file.Replace("\r\n", "<endl>");
            file = file.Replace("\n\r", "<endl>");
            file = file.Replace("\n", "<endl>");
            file = file.Replace("\r", "<endl>");
            file = file.Replace("\"<endl>\"", "\n");
            file = file.Replace("\"<endl>\n", "\n");
            file = file.Replace("\"", string.Empty);
            List<string> result = file.Split('\n').ToList();
            foreach (string line in result)
            {
                if (line != null && line.Length > 0)
                {
                    Debug.Log("<color=yellow> line : " + line + "</color>");
                    files.Add(line);
                }
            }
        }

        //最初の背景から始まって背景を出すコード
        private void BgFadeSystem()
        {
            // Starts the background cycle that runs for the life of the scene.
            StartCoroutine(StartFadeBG());
        }

        /// <summary>
        /// Every 8.4 s it moves to the next index and wraps to 0 after the last one; with three
        /// files the order is 0, 1, 2, 0. The clone is made before the sprite is swapped, so it
        /// still shows the old image on top while it fades. Each pass starts a new copy of this
        /// coroutine before returning.
        /// </summary>
        private IEnumerator StartFadeBG()
        {
            //Bgが何枚持っているかで変化する
            yield return new WaitForSeconds(8.4f);

            // 枚数カウント進めて1枚新規作成
            bg_system_index++;
            // The clone is parented under bg, so it draws over the original and carries its own
            // copy of the logo.
            Image old_bg = Instantiate(bg, this.bg.gameObject.transform);

            // 最後まで行ってたら上記で作成したNGバナーに戻る。
            if (bg_system_index >= files.Count)
            {
                // NGバナーを配置
                bg_system_index = 0;
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(files[bg_system_index], spr =>
                {
                    FadeNewBG(spr, old_bg);
                }, false);
            }
            else
            {
                // ファイルリストの順に配置
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(files[bg_system_index], spr =>
                {
                    FadeNewBG(spr, old_bg);
                }, false);
            }

            // 無限回繰り返し
            StartCoroutine(StartFadeBG());
        }

        /// <summary>
        /// Runs from an asynchronous sprite callback. A destroyed bg compares equal to null in
        /// Unity, so the method returns once the scene has changed. A missing sprite falls back to
        /// startBg_sprite. The logo is then repositioned for the new index, and the clone fades
        /// over 2.5 s and is destroyed while its logo fades over 2 s.
        /// </summary>
        private void FadeNewBG(Sprite spr, Image old_bg)
        {
            // シーン変わると入れなくなる

            if (this.bg == null) { return; }

            // バナーあるならそれを、なければ芸夢
            if (spr) { bg.sprite = spr; }
            else { bg.sprite = startBg_sprite; }

            SetLogoPosition();

            // 上からコピーした、現在のBgの上から消す
            if (old_bg)
            {
                old_bg.DOFade(0, 2.5f).OnComplete(() =>
                {
                    if (old_bg) { Destroy(old_bg.gameObject); }
                });
                // 背景と一緒に消す
                old_bg.gameObject.transform.Find("logo").GetComponent<Image>().DOFade(0, 2f);
            }
        }

        //Menu
        public void OpenDevWindow()
        {
            // Toggles the developer window on and off.
            if (this.dev_win.activeSelf)
            {
                this.dev_win.SetActive(false);
            }
            else
            {
                this.dev_win.SetActive(true);
            }
        }

        public void OpenPrologueWindow()
        {
            prologueWindow.Open();
        }

        public void StartPrologue1()
        {
            // Opens story ID 1, scenario 1, with the default voice setting.
            StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo(1, 1));
        }

        //新ロード初期化テスト

        public void TestNewLoadSceneByGoToHome()
        {
            // Goes to Home through LoadSceneDataManager.ChangeScene without logging in.
            StartCoroutine(LoadSceneDataManager.Instance.ChangeScene("Home"));
        }
        /// <summary>
        /// Logs in with a fixed test DID and blank profile through CallLoginAPI, which saves the
        /// DID and changes scene on success. After 0.5 s this routine also loads Download.
        /// </summary>
        public IEnumerator LoginFakeIDProcess()
        {
            TotalDataManager.Instance.playerdatamanager.SetPlayerDID("allcharaprezenttestdeviceid");

            WWWForm form = CreateLoginAPIForm(TotalDataManager.Instance.playerdatamanager.GetPlayerDID());
            yield return StartCoroutine(CallLoginAPI(form, TotalDataManager.Instance.playerdatamanager.GetPlayerDID()));

            var message = "Login with DID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerDID() + " \n";
            message += "Get UID from Server : " + TotalDataManager.Instance.playerdatamanager.GetPlayerUID() + " \n";
            message += "Add to Player Pref\n";

            PlayerPrefs.Save();
            yield return new WaitForSeconds(0.5f);
            GotoScene("Download");
        }

        public IEnumerator LoginFakeIDProcessBack()
        {
            TotalDataManager.Instance.playerdatamanager.SetPlayerDID("allcharaprezenttestdeviceid");

            // Same test login through the LoginAPI helper instead, with placeholder profile values
            // and os 3, then Download after 0.5 s.
            LoginAPI Caller = new LoginAPI(this);
            Caller.RenewDataSentToAPIServer();
            Caller.AddDataSentToAPIServer("playerName", "X");
            Caller.AddDataSentToAPIServer("firstName", "X");
            Caller.AddDataSentToAPIServer("lastName", "X");
            Caller.AddDataSentToAPIServerInt("birthMonth", 1);
            Caller.AddDataSentToAPIServerInt("birthDay", 1);
            Caller.AddDataSentToAPIServerInt("os", 3);

            yield return StartCoroutine(Caller.CallAPIProcess(0));

            var message = "Login with DID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerDID() + " \n";
            message += "Get UID from Server : " + TotalDataManager.Instance.playerdatamanager.GetPlayerUID() + " \n";
            message += "Add to Player Pref\n";

            PlayerPrefs.Save();
            yield return new WaitForSeconds(0.5f);
            GotoScene("Download");
        }



        /// <summary>
        /// Loads the "Cheat" scene directly through SceneManager, bypassing LoadSceneDataManager.
        /// The default single mode replaces the title scene.
        /// </summary>
        public void Click_DebugButton_Cheat()
        {
            // 直接読んで見る。

            Debug.Log("Go Cheat");

            //シーン非動期ロードで、更新途中を見る。
            var async = SceneManager.LoadSceneAsync("Cheat");
        }

        public void ClickGotoStorySceneV3(String storyname = null)
        {
            if (Flag_Title_Button_Lock == false)
            {

                Debug.Log("ClickGotoStorySceneV3");

                // The coroutine runs until its first yield before the lock is set. Nothing else
                // can run in between, so a second click is still refused.
                StartCoroutine(GotoStorySceneV3(storyname));
                Flag_Title_Button_Lock = true;

            }

        }

        public void ClickGotoStorySceneV3_Online(String storyname = null)
        {
            if (Flag_Title_Button_Lock == false)
            {
                Flag_Title_Button_Lock = true;
                Debug.Log("ClickGotoStorySceneV3 Online");

                // The online variants set Online to 1 and choose OnlineArea 0 or 1. The local
                // variant sets Online to 0 and leaves OnlineArea as it was.
                TotalDataManager.Instance.Flag_TestStory_Online = 1;
                TotalDataManager.Instance.Flag_TestStory_OnlineArea = 0;
                StartCoroutine(ClickGotoStorySceneV3_Pre(storyname));
            }

        }

        public void ClickGotoStorySceneV3_OnlineArea(String storyname = null)
        {
            if (Flag_Title_Button_Lock == false)
            {
                Flag_Title_Button_Lock = true;
                Debug.Log("ClickGotoStorySceneV3 Online");

                TotalDataManager.Instance.Flag_TestStory_Online = 1;
                TotalDataManager.Instance.Flag_TestStory_OnlineArea = 1;
                StartCoroutine(ClickGotoStorySceneV3_Pre(storyname));
            }

        }


        public void ClickGotoStorySceneV3_Local(String storyname = null)
        {
            if (Flag_Title_Button_Lock == false)
            {
                Flag_Title_Button_Lock = true;
                Debug.Log("ClickGotoStorySceneV3 Local");
                TotalDataManager.Instance.Flag_TestStory_Online = 0;
                StartCoroutine(ClickGotoStorySceneV3_Pre(storyname));

            }
        }

        /// <summary>
        /// Marks a test story, loads the area-test tables only when OnlineArea is 1, and then
        /// changes to StoryV3.
        /// </summary>
        public IEnumerator ClickGotoStorySceneV3_Pre(String storyname = null)
        {

            TotalDataManager.Instance.Flag_TestStory = 1;

            //オン エリアテストだった場合、エリアテスト関連の情報を読み込む。

            if (TotalDataManager.Instance.Flag_TestStory_OnlineArea == 1)
            {
                yield return StartCoroutine(TotalDataManager.Instance.LoadAreaTestRelatedTables());
            }

            yield return StartCoroutine(GotoStorySceneV3(storyname));

            yield break;
        }

        public IEnumerator GotoStorySceneV3(String storyname = null)
        {
            //テストストーリー関連設定を設定した上で、ここに移動する
            yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene("StoryV3"));
            yield break;
        }

        public void Click_to_story()
        {
            if (Flag_Title_Button_Lock == false)
            {
                // Checks the lock but does not set it, so this button can be pressed more than
                // once.
                StartCoroutine(LoadSceneDataManager.Instance.ChangeScene("V3Story"));
            }

        }

        public void LoginFakeIDButton()
        {
            if (Flag_Title_Button_Lock == false)
            {
                Debug.Log("LoginFakeIDButton");
                StartCoroutine(LoginFakeIDProcessBack());
                Flag_Title_Button_Lock = true;

            }
        }

        public void GoTransferButton()
        {
            if (Flag_Title_Button_Lock == false)
            {
                Debug.Log("GoTransfer");
                // Loads "Transfer" directly through SceneManager.
                SceneManager.LoadSceneAsync("Transfer");
            }
        }

        /// <summary>
        /// Builds the same form shape SendLoginAPI uses for existing users: the DID plus empty
        /// names and zero birthday and os.
        /// </summary>
        public WWWForm CreateLoginAPIForm(String did = null)
        {
            WWWForm form = new WWWForm();
            LitJson.JsonData json = new LitJson.JsonData();

            json["playerName"] = (string.Empty);
            json["firstName"] = (string.Empty);
            json["lastName"] = (string.Empty);
            json["birthMonth"] = 0;
            json["birthDay"] = 0;
            json["os"] = 0;

            form.AddField("did", did);
            form.AddField("params", json.ToJson());

            Debug.Log("未登録。送信するデータ:" + json.ToJson());
            Debug.Log("未登録。送信するデータ did:" + did);

            return form;
        }


        // 呪いのデータリセット
        public void OnOK_DeleteAll()
        {
            // Erases every PlayerPrefs key, including the DID and tutorial value, then returns to
            // the splash screen. The next title visit treats the user as new and shows the
            // download dialog.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();

            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("SplashScreen");
        }


        public void SkipDownload()
        {
            // チュートリアルバージョンは適当に2以上があればすべて終わったことになる
            SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.SetDownload_Version(10000); //適当に
            // 10000 is at least 3, so Start cycles backgrounds instead of downloading, and
            // ChangeSceneByTutorialVer falls through to Download.
            PlayerPrefs.SetInt("tutorial", 10000);
            PlayerPrefs.Save();
        }

        private void TestCardListAPI()
        {
            // Compares parse times for a bundled card-list JSON under SimpleJSON and LitJson, then
            // passes the parsed node to both CardListAPI callbacks.
            var api = new CardListAPI(this);
            var asset = Resources.Load("cardListAPI") as TextAsset;
            var sw1 = new System.Diagnostics.Stopwatch();

            sw1.Start();
            var json = SimpleJSON.JSONNode.Parse(asset.text);
            sw1.Stop();

            Debug.LogWarning("json - time: " + sw1.ElapsedMilliseconds);
            api.APICallback(json);

            asset = Resources.Load("cardListAPI_sasa") as TextAsset;
            var sw2 = new System.Diagnostics.Stopwatch();

            sw2.Start();
            var jsonSasa = LitJson.JsonMapper.ToObject(asset.text);
            Debug.Log(jsonSasa["myCard"]);
            sw2.Stop();

            Debug.LogWarning("sasa - time: " + sw2.ElapsedMilliseconds);
            api.APICallbackSasa(json);
        }

        public void SetAllTutorialDone()
        {
            // A tutorial value of 100 sends ChangeSceneByTutorialVer to its Download fallback. The
            // other keys are set to the values listed and saved in one flush.
            PlayerPrefs.SetInt("tutorial", 100);
            PlayerPrefs.SetInt("Impro_Tutorial_Start", 1);
            PlayerPrefs.SetInt("Impro_Tutorial_Choice", 1);
            PlayerPrefs.SetInt("Impro_Tutorial_AC", 1);
            PlayerPrefs.SetInt("Impro_Tutorial_Result", 1);
            PlayerPrefs.SetInt("Impro_Tutorial_Fever", 1);
            PlayerPrefs.SetInt("Audition_Tutorial", 2);
            PlayerPrefs.SetInt("WalkPrepare_tutorial", 1);
            PlayerPrefs.SetInt("Walking1_tutorial", 3);
            PlayerPrefs.SetInt("WalkResult_tutorial", 1);
            PlayerPrefs.SetInt("dormitory_tutorial", 1);
            PlayerPrefs.SetInt("spottalk_tutorial", 1);
            PlayerPrefs.SetInt("StorySelect_tutorial", 11);
            PlayerPrefs.SetInt("Studio_tutorial", 1);
            PlayerPrefs.SetInt("Home_bgId", 1);

            PlayerPrefs.Save();
        }
        #endregion
    }
}
