/*
 * Runs the background selection screen. Setup reads the saved background ID, builds the button
 * list on first use or after a purchase, and shows a random favorite card with a voice line.
 * SetupBackGroundImages calls the background list API and makes one BackGroundButton per owned ID,
 * wired to SetReviewImage, which updates the title and the large image and saves the choice. Every
 * image file name gets a time-of-day suffix from GetSky.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudioSystem;
using Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;

public class BackGroundSetup : MonoBehaviour
{
    [SerializeField]
    Image _bgImage;
    [SerializeField]
    Text _title;
    [SerializeField]
    Image _previewImage;
    [SerializeField]
    Image _previewCharacter;


    [SerializeField]
    Transform _bgContent;
    [SerializeField]
    GameObject _bgButtonPrefab;
    [SerializeField]
    Button _backButton;
    [SerializeField]
    Button _previewButton;

    /// <summary>
    /// Parallel arrays indexed by button position, and that position follows the sorted background
    /// IDs.
    /// </summary>
    GameObject[] _bgButtons;
    Image[] _bgButtonImages;

    const string PLAYERPREFS_BGID_KEY = "Home_bgId";
    const string BG_NAME_END = "_story_bg";

    /// <summary>
    /// _selectedBGNo is a button index and _selectedBGID a table ID; _selectedBGIDBefore holds the
    /// last ID written to PlayerPrefs, which lets Save skip unchanged writes.
    /// </summary>
    int _selectedBGNo;
    int _selectedBGID;
    int _selectedBGIDBefore;

    bool _isBGImageInitialized;

    bool emulateIPhoneX;
    /// <summary>
    /// True until the first SetReviewImage call, which is the automatic selection made while the
    /// list is built, so that selection plays no tap sound.
    /// </summary>
    bool _isFirstSet = true;
    
    public void Setup()
    {
        gameObject.SetActive(true);

        _selectedBGIDBefore = PlayerPrefs.GetInt(PLAYERPREFS_BGID_KEY, 1);
        _selectedBGID = PlayerPrefs.GetInt(PLAYERPREFS_BGID_KEY, 1);

        // The list is rebuilt on first open or when the purchase flag is set, and the flag is then
        // cleared so later opens reuse the existing buttons.
        if (_isBGImageInitialized == false|| MenuSceneManager.Instance.BuyBackgroundImage)
        {
            StartCoroutine(SetupBackGroundImages());

            MenuSceneManager.Instance.BuyBackgroundImage = false;
        }

        int[] favoriteUID = new int[5];
        int[] CardID = new int[5];

        //取り出し型で要素に文字列を指定する。
        for (int i = 0; i < 5; i++)
        {
            favoriteUID[i] = TotalDataManager.Instance.TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", i.ToString());
            CardID[i] = TotalDataManager.Instance.TakeData.TakeInt("CardStatusInfo", "CharacterCardID", favoriteUID[i].ToString());
        }

        // Range with int bounds excludes 5, so one of the 5 favorite slots, 0 to 4, is picked.
        int selecetCardNo = UnityEngine.Random.Range(0, 5);
        int rarity = TotalDataManager.Instance.TakeData.TakeInt("CardTableData", "Rarity", CardID[selecetCardNo].ToString());
        int ClassUpLevel = TotalDataManager.Instance.TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", favoriteUID[selecetCardNo].ToString());
        // Cards above rarity 2 load the image variant given by their ClassUpDesignFlag; all others
        // load variant 0.
        if (rarity>2)
        {
            
            MenuSceneManager.Instance.
               StartCoroutine(V2ResourceManager.Instance.
                       RequestS3CardImageToImage(CardID[selecetCardNo], S3CardImageType.card_sozai, _previewCharacter, ClassUpLevel));
        }
        else
        {
            MenuSceneManager.Instance.
               StartCoroutine(V2ResourceManager.Instance.
                       RequestS3CardImageToImage(CardID[selecetCardNo], S3CardImageType.card_sozai, _previewCharacter, 0));
        }

        int voiceVariationNo = 1;

        int charaID = TotalDataManager.Instance.TakeData.TakeInt("CardTableData", "CharaID", CardID[selecetCardNo].ToString());

        String voiceFileName = AudioManager.GetVoiceFileName(VoiceLabel.voice_302, charaID, voiceVariationNo);

        V2ResourceManager.Instance.GetObject(voiceFileName, (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlayVoice((AudioClip)obj);
        });

        V2ResourceManager.Instance.GetObject("menu_open_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    public void SetReviewImage(int backgroundNo,int backgroundID)
    {
        // Hides the previous button's frame before the index changes; BackGroundButton.OnClick
        // shows the new frame after this returns.
        _bgButtons[_selectedBGNo].GetComponent<BackGroundButton>().HideFrame();

        _selectedBGNo = backgroundNo;
        _selectedBGID = backgroundID;

        _title.text = TotalDataManager.Instance.TakeData.Take("BackgroundTableData", "JPNName", backgroundID.ToString());
        String sky = GetSky();
        StartCoroutine(SetupBackgroudImage(_bgImage, backgroundID, sky));
        
        Save();

        if (_isFirstSet)
        {
            _isFirstSet = false;
            return;
        }

        V2ResourceManager.Instance.GetObject("tap_big_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    public void ShowPreview()
    {
        // Fits the preview to a 1280x720 design size. On screens wider than 16:9 the scale is
        // width/1280, or (width/1280)/(height/720) when height is under 720; otherwise the scale
        // is 1. Example: for 1600x600 the aspect is 2.67 > 1.78, width/1280 = 1.25 and height/720
        // = 0.833, so the scale is 1.5.
        float W_MAKE = Screen.width;
        float H_MAKE = Screen.height;
        float W_liner = 1280;
        float H_liner = 720;
        float W_end = (float)(W_MAKE / W_liner);
        float H_end = (float)(H_MAKE / H_liner);
        float W_end2 = W_MAKE / H_MAKE;
        float H_end_liner = (W_liner / H_liner);

        float W_SONOTA = 0f;

        if (W_end2 > H_end_liner)
        {
            W_SONOTA = W_end;
            if (H_end < 1)
            {
                W_SONOTA = (W_end / H_end);

            }
        }
        else
        {
            W_SONOTA = 1;
        }

        Debug.LogError("<color=Cyan> W_end: " + W_SONOTA + " </color>");
        _previewImage.rectTransform.localScale = new Vector3(W_SONOTA, W_SONOTA, 1.0f);

        // With emulateIPhoneX set, the scale becomes a fixed 1.28 and the image moves to y = -9.
        if (emulateIPhoneX)
        {
            _previewImage.transform.localPosition = new Vector3(_previewImage.transform.localPosition.x,-9f,_previewImage.transform.localPosition.z);
            W_SONOTA = 1.28f;

            Debug.LogError("<color=Cyan> W_end: " + W_SONOTA + " </color>");
            _previewImage.rectTransform.localScale = new Vector3(W_SONOTA, W_SONOTA, 1.0f);
        }

        // Reuses the sprite already loaded on the selected button instead of loading the image
        // again.
        _previewImage.sprite = _bgButtonImages[_selectedBGNo].sprite;
        _previewImage.gameObject.SetActive(true);
        _previewCharacter.gameObject.SetActive(true);

        V2ResourceManager.Instance.GetObject("menu_open_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    public void OnClickPreivewBackButton()
    {   
        _previewImage.gameObject.SetActive(false);
        _previewCharacter.gameObject.SetActive(false);

        V2ResourceManager.Instance.GetObject("cancel_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    public void Save()
    {
        // Writes only when the ID has changed, then remembers it, so repeated calls with the same
        // selection do nothing.
        if (_selectedBGID != _selectedBGIDBefore)
        {
            _selectedBGIDBefore = _selectedBGID;
            PlayerPrefs.SetInt(PLAYERPREFS_BGID_KEY, _selectedBGID);
        }
    }

    private IEnumerator SetupBackGroundImages()
    {
        // Preview stays disabled until every button image has loaded, because ShowPreview reads
        // those images.
        _previewButton.enabled = false;

        // Old buttons are destroyed first so a rebuild after a purchase does not duplicate
        // entries.
        if (_bgButtons != null && _bgButtons.Length > 0)
        {
            foreach (GameObject bgButton in _bgButtons)
            {
                Destroy(bgButton.gameObject);
            }
        }

        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallBackgroundListAPI());
        int bgCount = TotalDataManager.Instance.TakeData.TakeInt("PlayerBGInfo", "MyBgCount");
        Debug.Log("bgtotal" + bgCount);

        List<int> bgIDList = new List<int>();

        for (int i = 0; i < bgCount; i++)
        {
            int bgid = TotalDataManager.Instance.TakeData.TakeInt("PlayerBGInfo", "MyBgID", i.ToString());
            bgIDList.Add(bgid);
        }

        // Sorting makes the button order follow the IDs; for saved ID 7 and API IDs [7, 1, 3], the
        // list becomes [1, 3, 7] and button 2 is selected.
        bgIDList.Sort();

        _bgButtons = new GameObject[bgCount];
        _bgButtonImages = new Image[bgCount];

        bool isSelect = false;
        for (int i = 0; i < bgCount; i++)
        {
            _bgButtons[i] = GameObject.Instantiate(_bgButtonPrefab, _bgContent);
            _bgButtons[i].GetComponent<BackGroundButton>().SetInfo(i, bgIDList[i]);
            _bgButtons[i].GetComponent<BackGroundButton>().SetClickAction(SetReviewImage);
            _bgButtonImages[i] = _bgButtons[i].GetComponent<Image>();

            // Clicking through OnClick runs SetReviewImage, which sets the title, loads the large
            // image and saves.
            if (bgIDList[i] == _selectedBGIDBefore)
            {
                _bgButtons[i].GetComponent<BackGroundButton>().OnClick();
                _selectedBGNo = i;
                isSelect = true;
            }
        }

        //選ばれている背景がなかったら 初めの背景を選ぶ
        if (isSelect == false)
        {
            // When the saved ID is not owned, the lowest ID is selected instead and saved.
            _bgButtons[0].GetComponent<BackGroundButton>().OnClick();
            _selectedBGNo = 0;
        }

        String sky = GetSky();

        // Images load one at a time, and the suffix is computed once so every button uses the same
        // time band.
        for (int i = 0; i < bgCount; i++)
        {
            int bgid = bgIDList[i];
            yield return StartCoroutine(SetupBackgroudImage(_bgButtonImages[i], bgid, sky));
        }
        _isBGImageInitialized = true;

        _previewButton.enabled = true;
    }

    private String GetSky()
    {
        TotalDataTake takeData = TotalDataManager.Instance.TakeData;

        String nowTimeString = takeData.Take("PlayerBasicInfo", "NowTime");
        DateTime nowTime = DateTime.Parse( nowTimeString );

        String sky;

        // Uses the hour of the server-supplied NowTime: 5-15 gives _hiru, 16-18 gives _yu, and 0-4
        // or 19-23 gives _yoru; 17:30 gives _yu.
        switch (nowTime.Hour) {
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                sky = "_hiru";
                break;
            case 16:
            case 17:
            case 18:
                sky = "_yu";
                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
                sky = "_yoru";
                break;
            default:
                Debug.Log("TimeError");
                sky = "_hiru";
                break;
        }

        return sky;
    }
    
    private IEnumerator SetupBackgroudImage(Image background, int id, String sky)
    {
        TotalDataTake takeData = TotalDataManager.Instance.TakeData;

        // A FileName of room at hour 20 gives room_yoru_story_bg.
        String bgName = takeData.Take("BackgroundTableData", "FileName", id.ToString());
        String fileName = bgName + sky + BG_NAME_END;

        yield return StartCoroutine(V2ResourceManager.Instance.LoadImageToImage(fileName, background));
    }

    public void OnClickBackButton()
    {

        V2ResourceManager.Instance.GetObject("cancel_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });

    }
}
