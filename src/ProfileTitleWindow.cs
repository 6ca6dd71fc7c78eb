/*
 * Shows the list of titles and the detail of one title. Setup stores the change callback and opens
 * the list window at once. On the first call it also fetches the title list from the server and
 * builds one ProfileTitleButton per visible title, keyed by title ID in _titleButtons. Clicking a
 * button fills the detail window with the title's requirement and first reward and remembers its
 * ID. The set button sends that ID to the profile API, moves the selection marker and passes the
 * title sprite back through the callback.
 */
using fentaNor;
using Data;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProfileTitleWindow : MonoBehaviour
{
    [SerializeField]
    private SystemWindow _titelListWindow;
    [SerializeField]
    private ProfileTitleButton _titleButonPrefab;
    [SerializeField]
    private GameObject _titleListContent;
    [SerializeField]
    private SystemWindow _titleDetailWindow;
    [SerializeField]
    private Image _titleDetailWindowImage;
    [SerializeField]
    private Text _requirementText;
    [SerializeField]
    private Image _rewardIconFrame;
    [SerializeField]
    private Image _rewardIcon;
    [SerializeField]
    private Text _rewardText;
    [SerializeField]
    private GameObject _caseHaveButtons;
    [SerializeField]
    private GameObject _caseNotHaveButtons;
    [SerializeField]
    private SystemWindow _completeWindow;
    [SerializeField]
    private Sprite _questionButtonSprite;

    /// <summary>
    /// Buttons keyed by title ID, used to move the selection marker. The buttons are rebuilt by
    /// SetupWindow.
    /// </summary>
    private Dictionary<int, ProfileTitleButton> _titleButtons = new Dictionary<int, ProfileTitleButton>();

    /// <summary>
    /// ID of the title last opened in the detail window; SetTitleCoroutine sends it.
    /// </summary>
    private int _selectedTitleID;
    /// <summary>
    /// ID of the title currently applied, read in SetupWindow and updated after a successful set
    /// call.
    /// </summary>
    private int _settingTitleID;
    private bool _isInitialized;
    private UnityEngine.Events.UnityAction<Sprite> _onTitleChange;

    public void Setup(UnityEngine.Events.UnityAction<Sprite> changeAction)
    {
        _onTitleChange = changeAction;

        // _isInitialized is set only after the list API and SetupWindow finish; once it is set,
        // later calls just reopen the window with the buttons already built.
        if (!_isInitialized) StartCoroutine(SetupCoroutine());

        _titelListWindow.Open();
    }

    private IEnumerator SetupCoroutine ()
    {
        // Waits for the title list API so that PlayerTitleInfo holds current data before the
        // buttons are built.
        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallTitleListAPI());
        SetupWindow();
        _isInitialized = true;

    }

    private void SetupWindow()
    {
        // Removes buttons from any earlier build so that IDs are not shown twice.
        foreach (var item in _titleButtons)
        {
            Destroy(item.Value.gameObject);
        }
        _titleButtons.Clear();

        var myTitleIDList = new List<int>();
        var spriteNameList = new List<string>();

        var TakeData = TotalDataManager.Instance.TakeData;
        _settingTitleID = TakeData.TakeInt("PlayerBasicInfo", "Title");
        Debug.Log("settingTitleID : " + _settingTitleID);

        // Owned title IDs are read by index, 0 to MyTitleCount - 1, and only these sprites are
        // preloaded.
        var myTitleCount = TakeData.TakeInt("PlayerTitleInfo", "MyTitleCount");
        for (int i = 0; i < myTitleCount; ++i)
        {
            var id = TakeData.TakeInt("PlayerTitleInfo", "MyTitleID", i.ToString());
            myTitleIDList.Add(id);
            spriteNameList.Add("player_title_" + id);
        }

        V2Load.V2ResourceManager.Instance.LoadAllSpritesbyList(0, spriteNameList, () =>
        {
            var titleCount = TakeData.TakeInt("PlayerTitleTableData", "TotalCount");
            // Title IDs are taken as 1 to TotalCount. For example, with TotalCount 3 and owned
            // titles {2}: title 1 gets the question sprite, title 2 gets its own sprite, and title
            // 3 is skipped if it is unowned with TypeCode 2.
            for (int i = 0; i < titleCount; ++i)
            {
                int titleID = i + 1;
                var titleStatus = TakeData.TakeInt("PlayerTitleTableData", "Status", titleID.ToString());

                // A Status of 0 hides the title, whether owned or not.
                if (titleStatus == 0)
                {
                    Debug.Log("titleStatus == 0");
                    continue;
                }

                bool isMyTitle = myTitleIDList.Contains(titleID);
                //保有していない称号は見れない
                int typeCode = TakeData.TakeInt("PlayerTitleTableData", "TypeCode", titleID.ToString());

                // Unowned titles with TypeCode 2 are not listed at all; other unowned titles
                // appear with the question sprite.
                if (isMyTitle == false && typeCode == 2)
                {
                    Debug.Log("isHas == false && typeCode == 2");
                    continue;
                }

                Sprite sprite = null;
                // Only owned titles load their real sprite, and the value is assigned inside the
                // GetSprite callback.
                if (isMyTitle)  V2Load.V2ResourceManager.Instance.GetSprite("player_title_" + titleID, (obj) => sprite = obj);
                else sprite = _questionButtonSprite;

                var button = Instantiate(_titleButonPrefab, _titleListContent.transform);
                // The button passes its ID, owned flag and sprite back to OnClickTitleButton.
                button.Setup(titleID, isMyTitle, sprite, (id, has, sp) => OnClickTitleButton(id, has, sp));
                // Marks the title that is currently set when the list is built.
                if (titleID == _settingTitleID) button.ChangeSelect(true);
                // The first button wins if an ID occurs twice.
                if (!_titleButtons.ContainsKey(titleID)) _titleButtons.Add(titleID, button);
            }
        }, true, false);
    }

    #region UI処理

    public void OnClickTitleWindowCloseButton()
    {
        _titelListWindow.Close();
        V2Load.V2ResourceManager.Instance.GetObject("cancel_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    public void OnClickTitleButton(int id, bool isHas, Sprite sprite)
    {
        var TakeData = TotalDataManager.Instance.TakeData;
        var requirement = TakeData.Take("PlayerTitleTableData", "Description", id.ToString());
        _requirementText.text = requirement;
        _titleDetailWindowImage.sprite = sprite;

        int rewardID = TakeData.TakeInt("PlayerTitleTableData", "RewardID", id.ToString());
        // Only reward row "1" of the title's reward set is read and shown.
        int dropTypeCode = TotalDataManager.Instance.TakeData.TakeInt("PresentTableData", "DropTypeCode", rewardID.ToString(), 1.ToString());
        int targetID = TotalDataManager.Instance.TakeData.TakeInt("PresentTableData", "TargetID", rewardID.ToString(), 1.ToString());
        int targetCount = TotalDataManager.Instance.TakeData.TakeInt("PresentTableData", "TargetCount", rewardID.ToString(), 1.ToString());

        Debug.Log("rewardId : " + rewardID);
        Debug.Log("dropTypeCode : " + dropTypeCode);
        Debug.Log("targetID : " + targetID);
        Debug.Log("targetCount : " + targetCount);

        SetReward(dropTypeCode, targetID, targetCount);
        // Unowned titles show the other button group, so the set button appears only for owned
        // titles.
        if (isHas == false)
        {
            _caseNotHaveButtons.SetActive(true);
            _caseHaveButtons.SetActive(false);
        }
        else
        {
            _caseNotHaveButtons.SetActive(false);
            _caseHaveButtons.SetActive(true);
        }
        _titleDetailWindow.Open();

        // Stored so that the set button applies the title shown in this detail window.
        _selectedTitleID = id;
        V2Load.V2ResourceManager.Instance.GetObject("menu_open_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    private void SetReward(int dropTypeCode, int targetId, int targetCount)
    {
        string iconFileName = string.Empty;
        string frameFileName = string.Empty;
        string name = string.Empty;
        // Drop type codes 1, 2 and 3 are fixed currencies and 6 is an item. Any other code leaves
        // the name, icon and frame names empty.
        switch (dropTypeCode)
        {
            case 1:
                name = IFCode.Money1;
                iconFileName = "piece";
                frameFileName = MenuSceneManager.Instance.ItemFrameFileNames[0];
                break;
            case 2:
                name = IFCode.Money2;
                iconFileName = "rare_piece";
                frameFileName = MenuSceneManager.Instance.ItemFrameFileNames[2];
                break;
            case 3:
                name = IFCode.Money3;
                iconFileName = "crown_star";
                frameFileName = MenuSceneManager.Instance.ItemFrameFileNames[2];
                break;
            case 6:
                name = TotalDataManager.Instance.TakeData.Take("ItemTableData", "ItemName", targetId.ToString());
                iconFileName = "item_icon_illust_" + targetId;
                var rarity = TotalDataManager.Instance.TakeData.TakeInt("ItemTableData", "Rarity", targetId.ToString());
                // Uses rarity - 1 as the index when it is below the frame count, else the last
                // frame. For example, with 5 frames, rarity 3 gives index 2 and rarity 7 gives
                // index 4.
                int frameIndex = MenuSceneManager.Instance.ItemFrameFileNames.Length > rarity - 1 ? rarity - 1 : MenuSceneManager.Instance.ItemFrameFileNames.Length - 1;
                frameFileName = MenuSceneManager.Instance.ItemFrameFileNames[frameIndex];
                break;
        }
        V2Load.V2ResourceManager.Instance.GetSprite(iconFileName, (sp) =>
        {
            // A missing icon keeps the previous sprite instead of clearing it.
            if (sp)
            {
                _rewardIcon.sprite = sp;
            }
        });
        V2Load.V2ResourceManager.Instance.GetSprite(frameFileName, (obj) => _rewardIconFrame.sprite = obj);

        // Shows the name, then the count with "個" wrapped in the pink color codes; for example, a
        // count of 10 shows as "10個" in pink.
        _rewardText.text = name + " " + IFCode.ColorStartPink + targetCount + "個" + IFCode.ColorEnd;
    }

    public void OnClickTitleDetailSetButton()
    {
        StartCoroutine(SetTitleCoroutine());
    }

    private IEnumerator SetTitleCoroutine()
    {
        // The markers and the callback change only after the API call has returned.
        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallProfileAPI(ProfileStatus.TitleId, _selectedTitleID.ToString()));
        // Clears the marker on the old title before marking the new one; either step is skipped if
        // that ID has no button.
        if (_titleButtons.ContainsKey(_settingTitleID)) _titleButtons[_settingTitleID].ChangeSelect(false);
        if (_titleButtons.ContainsKey(_selectedTitleID)) _titleButtons[_selectedTitleID].ChangeSelect(true);
        _settingTitleID = _selectedTitleID;
        _titleDetailWindow.Close();
        _completeWindow.Open();
        // Passes the sprite from the detail window, which is the clicked button's sprite, to the
        // caller, such as the profile screen's title image.
        _onTitleChange?.Invoke(_titleDetailWindowImage.sprite);
        V2Load.V2ResourceManager.Instance.GetObject("menu_open_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    public void OnClickTitleDetailCloseButton()
    {
        _titleDetailWindow.Close();
        V2Load.V2ResourceManager.Instance.GetObject("cancel_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    public void OnClickTitleDetailOKButton()
    {
        _titleDetailWindow.Close();
        V2Load.V2ResourceManager.Instance.GetObject("tap_small_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    public void OnClickCompleteWindowOKButton()
    {
        _completeWindow.Close();
        V2Load.V2ResourceManager.Instance.GetObject("tap_small_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    public void OnClickCompleteWindowCloseButton()
    {
        _completeWindow.Close();
        V2Load.V2ResourceManager.Instance.GetObject("cancel_se", (obj) => AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj));
    }

    #endregion
}
