/*
 * Shows one of five party characters with a text line, a sprite and a voice clip.
 * StartCharaDataWithoutWait must run first, because it fills parallel slot arrays of card UIDs,
 * card ids, chara ids and names from TakeData. UpdateCharaDataWithoutWait uses CardId as the slot
 * index to look up the voice text, load the illustration or card sprite, set the image height and
 * optionally play the voice. OnEnable and each button click run that update with voice.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AudioSystem;
using Data;

public class SubCharacterController : MonoBehaviour {
    /// <summary>
    /// Sizes all four slot arrays. CardId indexes into them, so it must stay between 0 and
    /// CHARACOUNT - 1.
    /// </summary>
    public static int CHARACOUNT = 5;

    [Header("キャラクター")]
    public string SceneName;

    public int CardId;

    public int type;
    public bool IfCardSozai;
    public bool IfCharacterIllust = true;
    public bool IfHome;

    public Button CharaButton;
    public Image CharaImage;
    [SerializeField]
    private Text CharaNameText;
    [SerializeField]
    private Text CharaMessageText;

    // データベース
    private Data.TotalDataTake TakeData;
    // 編成キャラクリスト
    private int[] UnitCardUID;
    private int[] UnitCardCID;

    public int[] CharaID;
    private string[] CharacterName;

    public AudioSource CharaVoice;

    public Sprite AlphaEqualsZero;
    private Sprite tempSprite;


    void Awake()
    {
        // Illustration mode wins, and card-sprite mode is switched off so only one sprite source
        // is used.
        if (IfCharacterIllust)
        {
            IfCardSozai = false;
        }
    }

    void OnEnable()
    {
        StartCoroutine(UpdateCharaData());

        // Listeners are cleared first so enabling the object again does not add a second click
        // handler.
        CharaButton.onClick.RemoveAllListeners();
        CharaButton.onClick.AddListener(() =>
        {
            StartCoroutine(UpdateCharaData());
        });
    }

    public void UpdateCharaRandom()
    {
        // The int overload of Random.Range excludes its upper bound, so this picks 0 to 4, one of
        // the five slots.
        CardId = UnityEngine.Random.Range(0, 5);
    }

    void UpdateCharaDataWithoutWait(bool VoiceFlag)
    {
        // When a placeholder is assigned, the current sprite is kept in tempSprite and the
        // placeholder shows while loading. A failed load puts tempSprite back.
        if (AlphaEqualsZero)
        {
            tempSprite = CharaImage.GetComponent<Image>().sprite;
            CharaImage.GetComponent<Image>().sprite = AlphaEqualsZero;
        }

        int intUnitCardID = 0;
        int intCharaID = 1;
        string CharaName = string.Empty;

        TakeData = Data.TotalDataManager.Instance.TakeData;
        // Any lookup or index failure is caught and logged below, including arrays not yet filled
        // by StartCharaDataWithoutWait. The name and message texts then keep their earlier values.
        try
        {
            intUnitCardID = UnitCardCID[CardId];
            intCharaID = CharaID[CardId];
            CharaName = CharacterName[CardId];

            int Type = type;
            int SerifID = intCharaID;
            int TypeSerif = 1;
            // The voice row is found by type, chara id and line type 1, and its DisplayText
            // becomes the message. The same three values name the voice file below.
            var InfoDataNo = TakeData.TakeInt(
                "VoiceTableData",
                "VoiceID",
                Type.ToString(),
                SerifID.ToString(),
                TypeSerif.ToString());

            string Serif = TakeData.Take(
                "VoiceTableData",
                "DisplayText",
                InfoDataNo.ToString());

            CharaNameText.text = CharaName;
            CharaMessageText.text = Serif;

            //立ち絵表示
            if (IfCharacterIllust)
            {
                V2Load.V2ResourceManager.Instance.GetSprite(IFCode.GetCharaNameWhenIllust(intCharaID) + "_" + IFCode.ClothType + "_" + IFCode.FaceType, (sprite =>
                {
                    if (sprite)
                    {
                        CharaImage.GetComponent<Image>().sprite = sprite;
                    }
                    else
                    {
                        CharaImage.GetComponent<Image>().sprite = tempSprite;
                    }
                }), false);
            }
            else if (IfCardSozai)
            {
                V2Load.V2ResourceManager.Instance.GetSprite(
                "card_sozai_" + intUnitCardID,
                sprite =>
                {
                    if (sprite)
                    {
                        CharaImage.GetComponent<Image>().sprite = sprite;
                    }
                    else
                    {
                        CharaImage.GetComponent<Image>().sprite = tempSprite;
                    }
                }, false);
            }

            //立ち絵の高さ調節
           int baseheight = 170;
           float percent = 1.5f;
            // Sets y to 1.5 × (170 − character height) and keeps x and z. For example, height 160
            // gives y = 15 and height 180 gives y = −15.
            int heightdef = (int)(percent * (baseheight - IFCode.GetCharaHeight(intCharaID)));
            CharaImage.transform.localPosition = new Vector3(CharaImage.transform.localPosition.x, heightdef, CharaImage.transform.localPosition.z);

           // voiceのファイル名取得
            var HomeVoiceFileName = AudioManager.GetVoiceFileName(Type, SerifID, TypeSerif);
            if (VoiceFlag)
            {
                // Home mode plays on this object's own AudioSource through the voice mixer group,
                // and only stops that source when nothing loads.
                if (IfHome)
                {
                    // ロード(仮想ロード対応)
                    V2Load.V2ResourceManager.Instance.GetObject(HomeVoiceFileName, obj =>
                    {
                        if (obj)
                        {
                            CharaVoice.Stop();
                            CharaVoice.clip = (AudioClip)obj;
                            CharaVoice.outputAudioMixerGroup = AudioManager.Instance.GetMixerVoice();
                            CharaVoice.Play();
                        }
                        else
                        {
                            CharaVoice.Stop();
                        }
                    }, false);
                }
                else
                {
                    // ロード(仮想ロード対応)
                    V2Load.V2ResourceManager.Instance.GetObject(HomeVoiceFileName, obj =>
                    {
                        // 再生
                        AudioManager.Instance.StopVoice(CharaVoice, false, null, false);
                        // CharaVoice is replaced by the source PlayVoice returns, so the next call
                        // stops that source.
                        CharaVoice = AudioManager.Instance.PlayVoice((AudioClip)obj, null);
                    }, false);
                    
                }
               
            }
        }
        catch (Exception error)
        {
            Debug.Log("<color=yellow>" + error.Message + "</color>");
        }
    }

    /// <summary>
    /// キャラクターメッセージ初期化（オフライン）
    /// </summary>
    public void StartCharaDataWithoutWait()
    {
        TakeData = Data.TotalDataManager.Instance.TakeData;

        UnitCardUID = new int[CHARACOUNT];
        UnitCardCID = new int[CHARACOUNT];
        CharaID = new int[CHARACOUNT];
        CharacterName = new string[CHARACOUNT];

        for (var i = 0; i < CHARACOUNT; i++)
        {
            // Each slot follows a chain: the party member card UID for slot i, then its character
            // card id, then its chara id, then the character name.
            UnitCardUID[i] = TakeData.TakeInt(
                "PartyStatusInfo",
                "MemberCardUID",
                "Favorite",
                "1",
                i.ToString());
            UnitCardCID[i] = TakeData.TakeInt(
                "CardStatusInfo",
                "CharacterCardID",
                UnitCardUID[i].ToString());

            CharaID[i] = TakeData.TakeInt(
                "CardTableData",
                "CharaID",
                UnitCardCID[i].ToString());
            CharacterName[i] = TakeData.Take(
                "CharaTableData",
                "CharacterName",
                null,
                CharaID[i].ToString());
        }

    }

    /// <summary>
    /// キャラクターメッセージ初期化
    /// </summary>
    public IEnumerator StartCharaData()
    {
        StartCharaDataWithoutWait();

        yield return null;
    }

    public IEnumerator UpdateCharaData()
    {
        UpdateCharaDataWithoutWait(true);
        yield return null;
    }

    public void SetCharaDataWithoutVoice()
    {
        UpdateCharaDataWithoutWait(false);
    }
}
