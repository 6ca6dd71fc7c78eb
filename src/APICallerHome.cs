/*
 * Drives the Home scene's startup. Awake starts HomeAPI, which asks each panel controller in turn
 * to read its data and append the sprite names it needs to one shared SpriteList, then hands that
 * list to V2ResourceManager with FadeCurtainOut as the callback. FadeCurtainOut applies the
 * background and notification data and starts ToEnd, which sets up banners and the slider, lifts
 * the curtain and then branches on the stored tutorial value. When that value is 6 a scripted
 * dialogue runs, then the value becomes 7 and the login bonus flow follows; otherwise the login
 * bonus flow runs at once and may open the notification popup. Both paths end by showing the
 * mission window and refreshing the title background settings from a downloaded CSV.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using fentaNor;
using Data;
using Network;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class APICallerHome : MonoBehaviour
{
    [SerializeField] private BackgroundCtrl backgroundController;
    [SerializeField] private LoginBonusNewCtrl LoginBonusController;
    [SerializeField] private HomeCharacterCtrl CharacterController;
    [SerializeField] private HomeCharaAction SliderController;
    [SerializeField] private SubButtonCtrl SubButtonController;
    [SerializeField] private TitleCtrl TitleController;
    [SerializeField] private BannerCtrl BannerController;
    [SerializeField] private NotificationListCtrl NotificationController;
    [SerializeField] private SpotTalkAPI SpotTalkController;
    [SerializeField] private PresentListCtrl PresentController;
    [SerializeField] private MissionWindowController MissionController;
    [SerializeField] private FriendWindow FriendController;
    [SerializeField] private CheckStartAudition CheckController;
    /// <summary>
    /// Holds every sprite name to preload for the scene; Awake replaces it with an empty list,
    /// which discards any serialized entries, and each controller's data step appends to it.
    /// </summary>
    [SerializeField] private List<string> SpriteList;
    /// <summary>
    /// HomeAPI overwrites this from PlayerPrefs before it is read, so the initial 100 is never used
    /// to choose a branch.
    /// </summary>
    private int tutorialver = 100;

    private void Awake()
    {
        SpriteList = new List<string>();
        StartCoroutine(HomeAPI());
    }

    public IEnumerator HomeAPI()
    {
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // GetInt returns 0 when the tutorial key has never been saved, and 0 takes the
        // non-tutorial path in ToEnd.
        tutorialver = PlayerPrefs.GetInt("tutorial");

        if (tutorialver == 6)
        {
            // The card list is fetched first only at tutorial value 6; every other value skips
            // this call.
            yield return StartCoroutine(Caller.CallCardListAPI(null));
        }

        // GetFileName also caches the chosen name inside BackgroundCtrl, and SetImage uses that
        // cached name later in FadeCurtainOut.
        SpriteList.Add(backgroundController.GetFileName());

        PlayerRankController CtrlRank = GetComponent<PlayerRankController>();
        yield return StartCoroutine(CtrlRank.UpdateUserRankShortNotCallAPI());

        // The steps are awaited one after another, so each controller has added its names to
        // SpriteList before the single load call at the end.
        yield return StartCoroutine(LoginBonusController.GetLoginBonusData(SpriteList));

        yield return StartCoroutine(CharacterController.GetCharacterData(SpriteList));

        yield return StartCoroutine(TitleController.GetTitleData(SpriteList));

        yield return StartCoroutine(BannerController.GetData(SpriteList));

        yield return StartCoroutine(TwiineManager.Instance.SetUpTwiine());


        yield return StartCoroutine(SubButtonController.GetSubData());

        // The notification object is made active only while its data is read and is hidden again
        // before loading; it is shown later through PublicMethodStory.SetPopUpOpen.
        NotificationController.gameObject.SetActive(true);
        yield return StartCoroutine(NotificationController.GetData(SpriteList));
        NotificationController.gameObject.SetActive(false);

        // Adds the spot-talk sprites by pattern: one map, nine backgrounds and nine place icons
        // with suffixes 1 to 9, and six rank-up bases with suffixes 1 to 6, which is 25 names in
        // all.
        SpriteList.Add("sptalk_map");
        for (int i = 1; i < 10; i++)
        {
            SpriteList.Add("home_sptalk_bg_" + i);
            SpriteList.Add("sptalk_icon_place_" + i);
        }

        for (int i = 1; i < 7; i++)
        {
            SpriteList.Add("sptalk_unit_lank_up_base_" + i);
        }

        // All gathered names go out in one call, and FadeCurtainOut is passed as the callback, so
        // the rest of the startup continues from that callback rather than from this coroutine.
        V2ResourceManager.Instance.LoadAllSpritesbyList(V2Load.SceneName.Home, SpriteList, FadeCurtainOut, true, false);
    }


    private void FadeCurtainOut()
    {
        // SetImage reads the name cached by GetFileName, so it depends on HomeAPI having called
        // GetFileName first.
        backgroundController.SetImage();
        SpotTalkAPI.Instance.endLoadSprites();
        NotificationController.SetData();
        StartCoroutine(ToEnd());
    }


    private IEnumerator ToEnd()
    {
        // Banner sprites and click handlers are applied only here, after their file names were
        // queued for loading in GetData.
        yield return StartCoroutine(BannerController.SetData());
        yield return StartCoroutine(SliderController.ToStart());
        LoadSceneDataManager.Instance.FadeCurtainOut();
        CharacterController.SetVoiceFirst(CharacterController.CharaNoNow,true);
        yield return StartCoroutine(SpotTalkAPI.Instance.Initialization());

        if (tutorialver == 6)
        {
            // OpenSenseiHelp only starts the dialogue and returns, so the mission window and
            // CheckTitle below run without waiting for the dialogue to end.
            OpenSenseiHelp();
        }
        else
        {
            yield return StartCoroutine(LoginBonusController.ToStart(() =>
            {
                // An IfReturnMap value of 0 plays the character voice; any other value leaves it
                // silent.
                if (SpotTalkAPI.Instance.IfReturnMap == 0)
                {
                    CharacterController.PutOutVoice();
                }
                
                // A login bonus takes priority: the notification popup opens at once and the daily
                // notice check below is skipped.
                if (LoginBonusController.IfLoginBonus > 0)
                {
                    PublicMethodStory.SetPopUpOpen(NotificationController.gameObject);
                }
                else if (NotificationController.IfNewToday)
                {
                    //定期お知らせ。画面下部の緑ボタンから呼び出せるメニューの中から呼び出せる

                    if (!PlayerPrefs.HasKey("Notice_Home"))
                    {
                        // Makes sure the key exists; a value of 0 means no popup is opened.
                        PlayerPrefs.SetInt("Notice_Home", 0);
                    }

                    // A stored 1 is consumed: it is reset to 0 before the popup opens, so the next
                    // Home load opens it again only if the value is 1 once more.
                    if (PlayerPrefs.GetInt("Notice_Home") == 1)
                    {
                        PlayerPrefs.SetInt("Notice_Home", 0);
                        PublicMethodStory.SetPopUpOpen(NotificationController.gameObject);
                    }
                }
                // Whichever branch was taken, the banner carousel, the audition check and the
                // title opening all start afterwards.
                StartCoroutine(BannerController.ReStart());
                CheckController.ToStart();
                TitleController.StartOpenTitle();
            }));
        }
        // Activated on both the tutorial and the normal path.
        MissionController.gameObject.SetActive(true);

        yield return StartCoroutine(CheckTitle());
    }

    public void CloseAreaTalk()
    {
        CharacterController.SetVoice(CharacterController.CharaNoNow);
        StartCoroutine(BannerController.ReStart());
    }

    private void OpenSenseiHelp()
    {
        // Builds the scripted lines in display order through nine Add calls; each entry pairs a
        // text, with key words colored by ReturnColorStringPink, with a character image name and a
        // voice clip name.
        List<KyaraDialogueInfo> kyaraList = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo kyaraInfo;

        kyaraInfo = new KyaraDialogueInfo();
        kyaraInfo.kyara_serifu = "以上、これまでの話で質問は？" +
                                 "\n……俺のことを" +
                                 "\n" + IFCode.ReturnColorStringPink("「ひどい講師」") + "だと思った？";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_11";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "ま、正解だ" +
                                 "\nでも全然へこたれてないな。" +
                                 "\nうんうん、それでこそ" +
                                 "\n俺の見込んだ特待生だ";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_5";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "……さて。そろそろ" +
                                 "\n宝石が丘の" + IFCode.ReturnColorStringPink("チュートリアル終了") + "、" +
                                 "\nだな";
        kyaraInfo.kyara_img_name = "tutorial_chara_4";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_8";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "ん？" +
                                 "\n何をやったらいいか" +
                                 "\nわからない？" +
                                 "\nまずは、下にあるボタンから" +
                                 "\n" + IFCode.ReturnColorStringPink("スタジオ") + "を選ぶんだ";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_9";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = IFCode.ReturnColorStringPink("スタジオ") + "では何をやるかって？" +
                                 "\n声優として大事な" +
                                 "\n" + IFCode.ReturnColorStringPink("基礎レッスン") + "と、" +
                                 "\n" + IFCode.ReturnColorStringPink("オーディション") + "ができる";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_22";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "まずはこの２つをこなして、" +
                                 "\n" + IFCode.ReturnColorStringPink("ランク") + "を上げること。" +
                                 "\nすると" + IFCode.ReturnColorStringPink("メインストーリー") + "が" +
                                 "\n解放されるぞ";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "いいな？" +
                                 "\n細かいことは、また" + IFCode.ReturnColorStringPink("スタジオ") + "で" +
                                 "\n説明するから。" +
                                 "\n迷ったら、まずは" +
                                 "\n" + IFCode.ReturnColorStringPink("スタジオ") + "に行く。いいね？";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_11";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "さ、特待生。" +
                                 "\nお前の声が必要だ";
        kyaraInfo.kyara_img_name = "tutorial_chara_8";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_4";
        kyaraList.Add(kyaraInfo);

        kyaraInfo.kyara_serifu = "一生忘れられない" +
                                 "\n３年間がいよいよ" +
                                 "\n" + IFCode.ReturnColorStringPink("オンエア！") + "ってわけか" +
                                 "\nよし、精一杯青春してきな";
        kyaraInfo.kyara_img_name = "tutorial_chara_3";
        kyaraInfo.kyara_audio_name = "alt_voice_chara_30_11";
        kyaraList.Add(kyaraInfo);
        

        // On completion the stored tutorial value moves from 6 to 7 and is saved, so this dialogue
        // does not start on the next Home load; the tutorial's login bonus flow starts after that.
        KyaraOverSceneDialogueController.Instance.Initialize(kyaraList, () =>
        {
            tutorialver = 7;
            PlayerPrefs.SetInt("tutorial", tutorialver);
            
            StartCoroutine(LoginBonusForTutorial());
        });
    }

    private IEnumerator LoginBonusForTutorial()
    {
        // Tutorial form of the login bonus callback: it always plays the voice and opens the
        // title, without the popup, banner and audition steps used in ToEnd.
        yield return StartCoroutine(LoginBonusController.ToStart(() =>
        {
            CharacterController.PutOutVoice();
            TitleController.StartOpenTitle();
        }));
    }
    
    private IEnumerator CheckTitle()
    {
        // TitleBG is cleared before the download and is set to 1 only at the end, when the CSV
        // names a usable first file.
        PlayerPrefs.SetInt("TitleBG", 0);
        string thisfilename = "bgnames.csv";
        string singlepath = string.Empty;
        string ScriptURL = null;

        string tempstring = string.Empty;
        string tempstringAll = string.Empty;

        List<string> files = new List<string>();


        #region csv

        string cachepath = NetworkManager.Instance.pathmanager.NetworkGetCachePath();

        Debug.Log("<color=yellow> cachepath : " + cachepath + "</color>");

        singlepath = cachepath + thisfilename;

        Debug.Log("<color=yellow> singlepath : " + singlepath + "</color>");

        ScriptURL = Util.ScriptUrl + thisfilename;

        Debug.Log("<color=yellow> ScriptURL : " + ScriptURL + "</color>");

        // Any earlier copy is deleted so that the file read below comes from this download.
        if (File.Exists(singlepath))
        {
            File.Delete(singlepath);
        }

        if (!Directory.Exists(cachepath))
        {
            Directory.CreateDirectory(cachepath);
        }

        StreamPackage package = new StreamPackage();

        IEnumerator loadbytes = OnlineFileSupport.ReadFileStreambyWWW(ScriptURL, package);
        yield return StartCoroutine(loadbytes);
        // The downloaded bytes are written to the cache path first and then read back line by
        // line.
        File.WriteAllBytes(singlepath, package.FileStream);
        package.FileStream = null;

        string[] Contents;
        Contents = File.ReadAllLines(singlepath);


        // An empty file, or a first line that is empty or "0", clears all title settings.
        if (Contents.Length == 0 || Contents[0] == string.Empty || Contents[0] == "0")
        {
            //NULL
            UnityEngine.PlayerPrefs.SetInt("TitleBG", 0);
            UnityEngine.PlayerPrefs.SetString("Title_Image_Start", string.Empty);
            UnityEngine.PlayerPrefs.SetString("Title_Image_End", string.Empty);
            UnityEngine.PlayerPrefs.SetString("Title_Image", string.Empty);
        }
        else
        {
            tempstring = Contents[0];
            PlayerPrefs.SetString("Title_Image_Start", tempstring);
            Debug.Log("<color=yellow> tempstring : " + tempstring + "</color>");

            tempstring = Contents[1];
            PlayerPrefs.SetString("Title_Image_End", tempstring);
            Debug.Log("<color=yellow> tempstring : " + tempstring + "</color>");

            for (int i = 2; i < Contents.Length; i++)
            {
                tempstring = Contents[i];

                if (tempstring != null && tempstring.Length > 0)
                {
                    Debug.Log("<color=yellow> tempstring : " + tempstring + "</color>");
                    
                    // Example: lines "s", "e", "a,1", "b,2" give Title_Image_Start "s",
                    // Title_Image_End "e", Title_Image "a,1;b,2;", files a and b, and TitleBG 1;
                    // empty record lines are skipped.
                    tempstringAll = tempstringAll + tempstring + ";";
                    string[] split = tempstring.Split(',');
                    files.Add(split[0]);
                }
            }
            UnityEngine.PlayerPrefs.SetString("Title_Image", tempstringAll);
            Debug.Log("<color=yellow> tempstringAll : " + tempstringAll + "</color>");

            // The flag goes by the first record's file name, so a first name of "0" clears it even
            // when later records exist.
            if (files.Count == 0 || files[0] == string.Empty || files[0] == "0")
            {
                //NULL
                UnityEngine.PlayerPrefs.SetInt("TitleBG", 0);
            }
            else
            {
                UnityEngine.PlayerPrefs.SetInt("TitleBG", 1);
            }
        }

        #endregion csv
    }
    
}
