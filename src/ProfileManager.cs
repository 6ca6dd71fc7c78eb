/*
 * Runs the profile screen. Initialize reads the five favourite party cards and the player's
 * profile values from TotalDataManager's data store into the screen's texts and images. It also
 * starts coroutines on MenuSceneManager that show one random favourite with a line of text and a
 * voice clip, and that load the card icons. Edits arrive through SetInputText and the birthday
 * toggle, which update local copies and set a changed flag for each field. SaveProfile then sends
 * each flagged field to the profile API in turn and clears its flag. The title window returns a
 * newly set title sprite through a callback.
 */
using AudioSystem;
using fentaNor;
using Data;
using UnityEngine;
using UnityEngine.UI;

public class ProfileManager : MonoBehaviour
{
    /// <summary>
    /// Selects which of the four editable text values GetInputText, SetInputText and the input
    /// window work on.
    /// </summary>
    public enum InputType
    {
        Nickname,
        FamilyName,
        FirstName,
        Comment,
    }
    [SerializeField] private Image _titleImage;
    [SerializeField] private Text BirthdayText;
    [SerializeField] private Text FriendIDText;
    [SerializeField] private Text RankDrop;
    [SerializeField] private Text RankHot;
    [SerializeField] private Text RankEme;
    [SerializeField] private Text RankPrids;
    [SerializeField] private Text RankMaisy;
    [SerializeField] private Text RankRefly;
    [SerializeField] private Text CharaName;
    [SerializeField] private Text CharaComment;
    [SerializeField] private Image[] Card;
    /// <summary>
    /// Card UIDs of the five favourite party slots, filled by Initialize; index i matches Card[i]
    /// and UnitCardCID[i].
    /// </summary>
    [SerializeField] private int[] UnitCardUID = new int[5];
    /// <summary>
    /// Card table IDs looked up from the UIDs above; they key rarity, element, character and icon
    /// lookups.
    /// </summary>
    private int[] UnitCardCID = new int[5];
    [SerializeField] private Image CharacterImage;
    [SerializeField] private SystemWindow WorningNGWordWidnow;
    [SerializeField] private ProfileTitleWindow _titleWindow;
    [SerializeField] private ProfileInputWindow _inputWindow;

    [SerializeField] private ProfileChange _nickNameChange;
    [SerializeField] private ProfileChange _firstNameChange;
    [SerializeField] private ProfileChange _familyNameChange;
    [SerializeField] private ProfileChange _commentChange;

    private string _familyName;
    private string _firstName;
    private string _nickName;
    private string _comment;
    private string _birthDay;
    private string _userID;
    /// <summary>
    /// Set by SetInputText and cleared by SaveChange once that field's API call has finished, so
    /// only edited fields are sent.
    /// </summary>
    private bool nickNameIsChanged, firstNameIsChanged, familyNameIsChanged, commentIsChanged;
    /// <summary>
    /// Public so that other code can mark the title or birthday setting for saving; SaveChange
    /// clears each flag after handling it.
    /// </summary>
    [System.NonSerialized] public bool titleIsChanged, showButtonChanged;
    private int TitleID;
    /// <summary>
    /// Birthday visibility: 0 shows the birthday, any other value hides it. It is kept only in
    /// PlayerPrefs and never sent to the API.
    /// </summary>
    private int showStatus;
    private const string showBDKey = "menu_showBarthDay";
    public AudioSource CharaVoice;

    /// <summary>
    /// Guards the one-time part of Initialize; the card slots and the character display are
    /// refreshed on every call.
    /// </summary>
    private bool _isInitialize;

    public void Initialize()
    {
        // Always five slots, matching the fixed-size arrays; slot i is read from the "Favorite"
        // party "1" at index i.
        for (int i = 0; i < 5; i++)
        {
            UnitCardUID[i] = TotalDataManager.Instance.TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", i.ToString());
            UnitCardCID[i] = TotalDataManager.Instance.TakeData.TakeInt("CardStatusInfo", "CharacterCardID", UnitCardUID[i].ToString());
        }
        // Runs on MenuSceneManager's coroutine host rather than this component, and runs before
        // the guard below, so every Initialize picks a new character and plays a voice.
        MenuSceneManager.Instance.StartCoroutine(SetupCharacterCoroutine());

        // Everything below runs only on the first call, including the card icon load, so later
        // calls do not reload icons or profile texts.
        if (_isInitialize) return;

        int settingTitleID = TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Title");

        // The title sprite and all card frame sprites are loaded in one batch; only after that
        // batch finishes are the title image set and the card icons loaded.
        var spriteNameList = new System.Collections.Generic.List<string>();
        spriteNameList.Add("player_title_" + settingTitleID);
        foreach (var name in MenuSceneManager.Instance.CardFrameFileNames) spriteNameList.Add(name);

        V2Load.V2ResourceManager.Instance.LoadAllSpritesbyList(0, spriteNameList, () =>
        {
            V2Load.V2ResourceManager.Instance.GetSprite("player_title_" + settingTitleID, (obj) => _titleImage.sprite = obj);
            MenuSceneManager.Instance.StartCoroutine(LoadFavUnit());
        }, true, false);

        _familyName = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "LastName");
        _familyNameChange.SetText(_familyName);
        _firstName = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "FirstName");
        _firstNameChange.SetText(_firstName);
        _nickName = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "NickName");
        _nickNameChange.SetText(_nickName);
        // Built as month "/" day from two separate fields; for example, month 4 and day 9 give
        // "4/9".
        _birthDay = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "BirthMonth") + "/" + TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "BirthDay");
        // Defaults to 0 when the key was never saved, so the birthday is shown by default.
        showStatus = PlayerPrefs.GetInt(showBDKey, 0);
        BirthdayText.text = showStatus == 0 ? _birthDay : string.Empty;
        // The friend ID comes from PlayerPrefs, not from the data store, and is empty if that key
        // was never written.
        _userID = PlayerPrefs.GetString("Home_frendId", string.Empty);
        FriendIDText.text = _userID;

        TitleID = TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Title");
        _comment = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "Comment");
        _commentChange.SetText(_comment);
        // Each rank text reads the UnitRankInfo entry under its own numeric key; the keys are not
        // in label order.
        RankDrop.text = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "6");
        RankHot.text = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "2");
        RankEme.text = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "5");
        RankPrids.text = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "3");
        RankMaisy.text = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "1");
        RankRefly.text = TotalDataManager.Instance.TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "4");

        // Set only after all profile fields are read.
        _isInitialize = true;
    }

    /// <summary> キャラクター設定処理コルーチン </summary>
    private System.Collections.IEnumerator SetupCharacterCoroutine()
    {
        // お気に入りユニットからランダムでキャラ選択
        int rnd = UnityEngine.Random.Range(0, 5);
        // Chooses the slot at random; Random.Range with int bounds excludes 5, so rnd is 0 to 4
        // and always a valid index into both arrays.
        CharaName.text = TotalDataManager.Instance.TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, UnitCardUID[rnd].ToString(), null);
        // 開始セリフ設定
        int serialNum = 1;
        // The card table ID from the chosen slot gives the character ID that keys the voice, text
        // and illustration below.
        int characterID = TotalDataManager.Instance.TakeData.TakeInt("CardTableData", "CharaID", UnitCardCID[rnd].ToString());
        // The voice file name and the VoiceTableData lookup use the same three keys (300,
        // characterID, serialNum 1), so the displayed text is the row for that clip.
        var voiceName = AudioManager.GetVoiceFileName(300, characterID, serialNum);
        int VoiceID = TotalDataManager.Instance.TakeData.TakeInt("VoiceTableData", "VoiceID", "300", characterID.ToString(), serialNum.ToString());
        string VoiceMessage = TotalDataManager.Instance.TakeData.Take("VoiceTableData", "DisplayText", VoiceID.ToString());
        CharaComment.text = VoiceMessage;

        // イラスト設定
        CharacterImage.color = Color.clear;
        // The image stays transparent until the sprite callback sets it, so no stale or empty
        // sprite shows while loading.
        V2Load.V2ResourceManager.Instance.GetSprite(IFCode.GetCharaNameWhenIllust(characterID) + "_" + IFCode.ClothType + "_" + IFCode.FaceType, (obj) =>
        {
            CharacterImage.sprite = obj;
            CharacterImage.color = Color.white;
        });

        // Any voice still playing on CharaVoice is stopped before the new clip starts, and
        // CharaVoice is replaced with the new source.
        V2Load.V2ResourceManager.Instance.GetObject(voiceName, (obj) =>
        {
            AudioManager.Instance.StopVoice(CharaVoice);
            CharaVoice = AudioManager.Instance.PlayVoice((AudioClip)obj);
        });
        V2Load.V2ResourceManager.Instance.GetObject("menu_open_se", (obj) => AudioManager.Instance.PlaySe((AudioClip)obj));

        // All work above runs at once; this single yield only ends the coroutine.
        yield return null;
    }

    private System.Collections.IEnumerator LoadFavUnit()
    {
        // Waits one frame before loading the icons.
        yield return null;

        for (int i = 0; i < 5; ++i)
        {
            // The class-up design flag is passed to the icon request, so the icon can vary with
            // it.
            int changeUnit = TotalDataManager.Instance.TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", UnitCardUID[i].ToString());
            // Each icon request runs as its own coroutine, so the five icons load in parallel,
            // while rarity and element are shown at once.
            MenuSceneManager.Instance.StartCoroutine(V2Load.V2ResourceManager.Instance.RequestS3CardImageToImage(UnitCardCID[i], S3CardImageType.card_icon, Card[i], changeUnit));
            Card[i].GetComponent<ProfileUnitCard>().ShowCardInfo(TotalDataManager.Instance.TakeData.TakeInt("CardTableData", "Rarity", UnitCardCID[i].ToString())
                , TotalDataManager.Instance.TakeData.TakeInt("CardTableData", "Element", UnitCardCID[i].ToString()));
        }
    }

    /// <summary>
    /// Runs on MenuSceneManager's coroutine host.
    /// </summary>
    public void SaveProfile()
    {
        MenuSceneManager.Instance.StartCoroutine(SaveChange());
    }

    private System.Collections.IEnumerator SaveChange()
    {

        // Each call is awaited before the next starts, and a flag is cleared only after its call
        // has finished.
        if (familyNameIsChanged) { yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallProfileAPI(ProfileStatus.FamilyName, _familyName)); familyNameIsChanged = false; }
        if (firstNameIsChanged) { yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallProfileAPI(ProfileStatus.FirstName, _firstName)); firstNameIsChanged = false; }
        if (nickNameIsChanged) { yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallProfileAPI(ProfileStatus.Nickname, _nickName)); nickNameIsChanged = false; }
        if (commentIsChanged) { yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallProfileAPI(ProfileStatus.Comment, _comment)); commentIsChanged = false; }
        // TitleID is read once in Initialize and not updated here when the title window sets a
        // title.
        if (titleIsChanged) { yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallProfileAPI(ProfileStatus.TitleId, TitleID.ToString())); titleIsChanged = false; }
        // The birthday setting is stored only on this device through PlayerPrefs.
        if (showButtonChanged)
        {
            PlayerPrefs.SetInt(showBDKey, showStatus);
            PlayerPrefs.Save();
            showButtonChanged = false;
        }

        yield return null;
    }

    /// <summary>
    /// 誕生日の表示非表示を切り替えます
    /// </summary>
    public void ChangeShowStatus()
    {
        // Toggles between 0 and 1; for example, 0 becomes 1 and clears the text, and pressing
        // again restores _birthDay.
        if (showStatus == 0)
        {
            showStatus = 1;
            BirthdayText.text = string.Empty;
        }
        else
        {
            showStatus = 0;
            BirthdayText.text = _birthDay;
        }

        showButtonChanged = true;
        SECtrl.TapSE_Small_Static();
        // Saves at once, so any pending name or comment edits are sent along with the birthday
        // setting.
        SaveProfile();
    }

    /// <summary>
    /// ユーザーIDをコピーします
    /// </summary>
    public void CopyID()
    {
        SECtrl.TapSE_Small_Static();
        UniClipboard.SetText(_userID);
    }

    /// <summary>
    /// Returns the locally held value, which may hold edits not yet saved.
    /// </summary>
    public string GetInputText(InputType type)
    {
        switch (type)
        {
            case InputType.Nickname: return _nickName;
            case InputType.FirstName: return _firstName;
            case InputType.FamilyName: return _familyName;
            case InputType.Comment: return _comment;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Updates the value, the displayed text and the changed flag together; nothing is sent until
    /// SaveProfile runs. Values outside the enum are ignored.
    /// </summary>
    public void SetInputText(InputType type, string str)
    {
        switch (type)
        {
            case InputType.Nickname: _nickName = str; _nickNameChange.SetText(str); nickNameIsChanged = true; break;
            case InputType.FirstName: _firstName = str; _firstNameChange.SetText(str); firstNameIsChanged = true; break;
            case InputType.FamilyName: _familyName = str; _familyNameChange.SetText(str); familyNameIsChanged = true; break;
            case InputType.Comment: _comment = str; _commentChange.SetText(str); commentIsChanged = true; break;
        }
    }

    #region UI ボタン処理用

    public void OnClickInputButton(InputType type)
    {
        // The input window is set up for the chosen field; the edited text is presumably returned
        // through SetInputText.
        _inputWindow.Initialize(type);
    }

    public void ShowWorningNGWordWindow()
    {
        WorningNGWordWidnow.Open();
    }

    public void OnClickTitleButton()
    {
        // The callback sets the profile's title image when the title window reports a newly set
        // title.
        _titleWindow.Setup((s) =>
        {
            _titleImage.sprite = s;
        });
        V2Load.V2ResourceManager.Instance.GetObject("menu_open_se", (obj) => AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    #endregion

    public void OnClickBackButton()
    {
        // Only plays the cancel sound; closing the screen is left to other handlers of the button.
        V2Load.V2ResourceManager.Instance.GetObject("cancel_se", (obj) => AudioManager.Instance.PlaySe((AudioClip)obj));
    }
}
