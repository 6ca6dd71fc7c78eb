/*
 * Runs every scene change behind a loading curtain, from the optional asset-bundle list load to
 * the final SceneManager.LoadScene call. LoadScene guards entry with the Ready/Closing state and
 * hands off to FadeCurtainIn. That method starts the visualizer and, once it reports back, may run
 * an app/file version check that shows an update window or goes on to ChangeSceneNew.
 * ChangeSceneNew waits for StartLoadScene to fetch the API data the target scene needs, then
 * switches scenes and returns to Ready. DateChangeCheck shares the blockChangeScene flag and can
 * send the player back to Title when the day rolls over.
 */
using Data;
using V2Load;
using fentaNor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine.Networking;

namespace Data
{
    public class LoadSceneDataManager : SingletonMonoBehaviour<LoadSceneDataManager>
    {
        /// <summary>
        /// Guards against overlapping scene changes: Closing is set when a change starts, and Ready
        /// is restored just before the new scene loads.
        /// </summary>
        private enum Fasing
        {
            Ready,
            Closing
        }

        [SerializeField]
        private Image sceneCurtain;
        private Fasing state;
        [SerializeField]
        private KyaraLoadVisualizer visualizer;
        /// <summary>
        /// One-shot request: when true, StartLoadScene makes one extra card-list call at its end
        /// and clears the flag.
        /// </summary>
        public bool callCardListApi;
        /// <summary>
        /// When set, ChangeSceneNew ignores the requested scene, loads Title instead and clears the
        /// flag. The store-update window and DateChangeCheck set it.
        /// </summary>
        public bool blockChangeScene;

        [System.NonSerialized]
        public string actualScene = "Title";

        /// <summary>
        /// Times one scene change: restarted in FadeCurtainIn and stopped and logged in
        /// FadeCurtainOut.
        /// </summary>
        private Stopwatch uhuhuh = new Stopwatch();
        [System.NonSerialized]
        public string new_applyversion = "新";

        /// <summary>
        /// Coroutine wrapper that starts LoadScene and ends at once, without waiting for the scene
        /// to change.
        /// </summary>
        public IEnumerator ChangeScene(string TargetScene)
        {
 
            LoadScene(TargetScene);
            yield break;
        }
        
        public void LoadScene(string sceneName)
        {
            // A second request made while a change is in progress is dropped, not queued.
            if (state != Fasing.Ready) return;
            state = Fasing.Closing;
            // When leaving Title with iskosokoso false, the asset bundle list is loaded first, and
            // the curtain starts only in its callback.
            if (actualScene == "Title" && !V2ResourceManager.Instance.iskosokoso)
            {
                V2ResourceManager.Instance.LoadAssetBundleList(() => FadeCurtainIn(sceneName), false);
            }
            else
            {
                FadeCurtainIn(sceneName);
            }
        }

        private void FadeCurtainIn(string sceneName)
        {
            // A new Stopwatch is made on each change, so the time logged in FadeCurtainOut covers
            // only the latest change.
            uhuhuh = new Stopwatch();
            uhuhuh.Start();
            bool isBlackOut = true;
            sceneCurtain.gameObject.SetActive(true);
            // Everything below runs only after the visualizer finishes initializing with the
            // blackout curtain.
            visualizer.Initialize(delegate
            {
                if (string.IsNullOrEmpty(sceneName))
                {
                    sceneName = "Title";
                }
                // Title and GachaEffect skip the version check; every other target waits for
                // CheckAppVersionAndFileVersion before loading.
                if (sceneName != "Title" && sceneName != "GachaEffect")
                {
                    int tutorialver = PlayerPrefs.GetInt("tutorial");

                    V2ResourceManager.Instance.CheckAppVersionAndFileVersion((int check_ver) =>
                    {
                        // A result of -1, or any value not handled by the two dialog cases, goes
                        // straight on to the scene load.
                        if (check_ver != -1)
                        {
                            ErrorWinInfo info = new ErrorWinInfo(false);
                            // Code 1 shows the download window only once tutorial progress is at
                            // least 7. Earlier progress falls through to a normal load. Until the
                            // button is pressed, state stays Closing.
                            if (check_ver == 1 && tutorialver >= 7)
                            {
                                float use_size = V2ResourceManager.Instance.download_size;
                                info.wintext = "追加リソースのダウンロードを行います。\n通信環境の良い所でのプレイをお願い致します。\n\nファイルサイズ：約" +
                                IFCode.ColorStartPink + use_size.ToString("0.00") + "</color>MB";
                                info.Button1Text = "はい";
                                info.Button1IsPink = true;
                                info.titleText = "ファイル更新";
                                info.func1 = delegate
                                {
                                    // The pending card-list request is cleared because the
                                    // Download scene is loaded instead of the requested one.
                                    callCardListApi = false;
                                    StartCoroutine(ChangeSceneNew("Download"));
                                };
                                ErrorManager.Instance.InstanceWindow().SetWindow(info);
                            }
                            else if (check_ver == 2 && Util.isProduct)
                            {
                                // Set before the window opens, so the ChangeSceneNew run from the
                                // button ends on Title whatever scene was asked for.
                                blockChangeScene = true;
                                info.wintext = "アプリの新しいバージョンが見つかりました。\nストアへ移動します。\n現在のバージョン：" + Util.Version + "\n新しいバージョン：" + new_applyversion;
                                info.Button1Text = "ストアへ";
                                info.Button1IsPink = true;
                                info.titleText = "アプリ更新";
                                info.func1 = delegate
                                {
                                    Application.OpenURL(Util.StoreURL);
                                    callCardListApi = false;
                                    StartCoroutine(ChangeSceneNew("Title"));
                                };
                                ErrorManager.Instance.InstanceWindow().SetWindow(info);
                            }
                            else
                            {
                                // Once tutorial progress is at least 7, Download is replaced with
                                // Home. For example, tutorial 7 with target Download loads Home.
                                if (sceneName == "Download" && tutorialver >= 7)
                                {
                                    sceneName = "Home";
                                }

                                StartCoroutine(ChangeSceneNew(sceneName));
                            }
                        }
                        else
                        {
                            if(sceneName=="Download" && tutorialver >= 7)
                            {
                                sceneName="Home";
                            }

                            StartCoroutine(ChangeSceneNew(sceneName));
                        }
                    });
                }
                else
                {
                    StartCoroutine(ChangeSceneNew(sceneName));
                }
            }, isBlackOut);
        }

        /// <summary>
        /// Ends the curtain shown by FadeCurtainIn and logs the elapsed load time.
        /// </summary>
        public void FadeCurtainOut()
        {
            uhuhuh.Stop();
            Debug.LogWarning("LoadScene time : " + uhuhuh.ElapsedMilliseconds);
            Debug.LogWarning("Curtain OUT");
            visualizer.End(delegate
            {
                // Closes the curtain only if state is Ready, so a curtain that belongs to a newer
                // scene change in progress is left open.
                if (state == Fasing.Ready)
                {
                    visualizer.CloseCurtain();
                }
            });
        }

        /// <summary>
        /// Drives the actual switch, in this order: unload resources, fetch data, pick the final
        /// scene, close overlays, reset state, load.
        /// </summary>
        private IEnumerator ChangeSceneNew(string sceneName)
        {
            V2ResourceManager.Instance.UnloadSceneResources();

            // StartLoadScene must finish first, because it compares actualScene with the previous
            // scene before actualScene is overwritten below.
            yield return StartCoroutine(StartLoadScene(sceneName));

            actualScene = sceneName;

            if (blockChangeScene)
            {
                Debug.LogWarning("block scene");
                blockChangeScene = false;
                actualScene = "Title";
            }

            KyaraOverSceneDialogueController.Instance.CloseWin();
            SlideWinController.Instance.CloseWin();
            // Ready is restored before the synchronous LoadScene call, so the next LoadScene
            // request is accepted.
            state = Fasing.Ready;
            SceneManager.LoadScene(actualScene); // This is the last step to change Scene.
        }

        public KyaraLoadVisualizer GetVisualizer()
        {
            return visualizer;
        }

        /// <summary>
        /// Fetches the API data the target scene needs, choosing the calls from both the previous
        /// scene (actualScene) and the target.
        /// </summary>
        public IEnumerator StartLoadScene(string sceneName)
        {
            APICall Caller = TotalDataManager.Instance.CallAPI;
            if (actualScene == "Title" || actualScene == "Download")
            {
                // Master tables are loaded only when coming from Title or Download, and only for
                // targets other than Splash, Movie, Download and StoryV3, and only when
                // Flag_TestStory is not 1.
                if (sceneName != "Splash" && sceneName != "Movie" && sceneName != "Download" && sceneName != "StoryV3" && TotalDataManager.Instance.Flag_TestStory != 1)
                {   
                    yield return StartCoroutine(TotalDataManager.Instance.LoadCSVandABTables());
                }
            }

            if (sceneName != null)
            {
                switch (sceneName)
                {
                    case "Home":
                        // The card list is fetched on entry to Home from Title, Download or
                        // Transfer. If the saved IDs are missing, IssuedAPI is called as well.
                        if (string.Compare(actualScene, "Title") == 0 || string.Compare(actualScene, "Download") == 0 || string.Compare(actualScene, "Transfer") == 0)
                        {
                            yield return StartCoroutine(Caller.CallCardListAPI(null));
                            if (!IsExistTransferIdAndFriendId())
                            {
                                Debug.LogError("引継ぎIDかフレンドIDが保存されてないので、IssuedAPIを叩きます！");
                                yield return StartCoroutine(Caller.CallIssuedAPI(null));
                            }
                        }
                        int tutorialver = PlayerPrefs.GetInt("tutorial");
                        // Tutorial step 6 fetches the card list again, even if it was already
                        // fetched just above.
                        if(tutorialver == 6)
                        {
                            yield return StartCoroutine(Caller.CallCardListAPI(null));
                        }
                        
                        yield return StartCoroutine(Caller.CallHomeAPI(null));
                        if (string.Compare(actualScene, "Title") == 0)
                        {
                            // Notice_Home is set to 1 only when Home is entered directly from
                            // Title.
                            PlayerPrefs.SetInt("Notice_Home", 1);
                        }
                        break;
                    case "StoryV3":
                        break;
                    case "NewDorm":
                        break;
                    case "Studio":
                        yield return StartCoroutine(Caller.CallEtudeListAPI(null));
                        break;
                    case "Story":
                        yield return StartCoroutine(Caller.CallScenarioListAPI(null));
                        break;
                    case "Stroll":
                        yield return StartCoroutine(Caller.CallWalkListAPI((TextController)null));
                        yield return StartCoroutine(Caller.CallItemListAPI(null));
                        break;
                    case "Scout":
                        {
                            int scoutTutorialver = PlayerPrefs.GetInt("tutorial");
                            // 無料へ繋がり確認のチュートリアル中は不要
                            if (scoutTutorialver == 4)
                            {
                                // This break leaves the whole switch, so at tutorial step 4
                                // neither the gacha list nor the item list is fetched.
                                break;
                            }

                            yield return StartCoroutine(Caller.CallGachaListAPI(null));
                        }

                        yield return StartCoroutine(Caller.CallItemListAPI(null));
                        break;
                    default:
                        break;
                }
            }

            if (this.callCardListApi)
            {
                // The flag is cleared before the call, so the extra card-list fetch happens at
                // most once per request.
                this.callCardListApi = false;
                yield return StartCoroutine(Caller.CallCardListAPI(null));
            }
        }

        /// <summary>
        /// True only when both the transfer ID and the friend ID are stored as non-empty
        /// PlayerPrefs strings.
        /// </summary>
        private bool IsExistTransferIdAndFriendId()
        {
            bool isExistTransferId = PlayerPrefs.GetString("Title_transferId", string.Empty) != string.Empty;
            bool isExistFriendId = PlayerPrefs.GetString("Home_frendId", string.Empty) != string.Empty;
            return isExistTransferId && isExistFriendId;
        }

        /// <summary>
        /// -1 means no time has been recorded yet. The first CheckDate call records the current
        /// hour and day.
        /// </summary>
        private int hour = -1;

        private string day = string.Empty;

        /// <summary>
        /// Returns true after opening a window whose button forces state back to Ready and reloads
        /// Title. blockChangeScene also turns any scene change already in progress into a Title
        /// load.
        /// </summary>
        public bool DateChangeCheck()
        {
            if (CheckDate())
            {
                blockChangeScene = true;
                ErrorWinInfo info = new ErrorWinInfo(false);
                info.func1 = delegate
                {
                    state = Fasing.Ready;
                    callCardListApi = false;
                    LoadScene("Title");
                };
                info.wintext = "日付が変わりました。\nタイトルへ戻ります。";
                info.Button1Text = "タイトルへ";
                info.Button1IsPink = true;
                info.titleText = string.Empty;
                ErrorManager.Instance.InstanceWindow().SetWindow(info);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Detects a crossing of the 4 o'clock boundary. For example, recorded day 10 hour 2 and
        /// now day 10 hour 5 returns true. Recorded day 10 hour 23 and now day 11 hour 1 returns
        /// false, and day 11 hour 4 then returns true.
        /// </summary>
        private bool CheckDate()
        {
            if (hour == -1)
            {
                string now = System.DateTime.Now.ToString("HH");
                day = System.DateTime.Now.ToString("dd");
                // The first call only records the hour and day and always returns false.
                int.TryParse(now, out hour);
                Debug.LogWarning("registered day " + day + " hour " + hour);
            }
            else
            {
                string now = System.DateTime.Now.ToString("HH");
                string now_day = System.DateTime.Now.ToString("dd");
                Debug.LogWarning("actual day " + now_day + " hour " + now + "  registered day " + day + " hour " + hour);
                int i_now = 0;
                if (int.TryParse(now, out i_now))
                {
                    if ((hour < 4 && i_now >= 4) || (day != now_day && i_now >= 4))
                    {
                        // The recorded hour and day change only when a rollover is reported, so
                        // each boundary triggers once.
                        hour = i_now;
                        day = now_day;
                        return true;
                    }

                }
            }

            return false;
        }
    }
}
