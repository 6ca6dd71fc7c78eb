using System.Collections;
using System.Collections.Generic;
using AudioSystem;
using Data;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

/// <summary>
/// The home screen's characters: the members of the favourite party 1 (read as SubCharacterController
/// reads them), their standing pictures, and the line the shown one says: its text under the name, and
/// its voice. A line is chosen first (SetCharaVoice, SetVoiceFirst) and said later (PutOutVoice).
/// </summary>
public class HomeCharacterCtrl : MonoBehaviour
{
    /// <summary>
    /// The voice type of the home lines: a character's lines are numbered from 1, the first being its
    /// greeting.
    /// </summary>
    [SerializeField] private int VoiceType = 100;
    [SerializeField] private Text CharaNameText;
    [SerializeField] private Text CharaMessageText;

    /// <summary>
    /// The index of the character shown now (0 to HomeCharaAction.CHARACOUNT - 1).
    /// </summary>
    public int CharaNoNow;

    private int[] CharaID;
    private string[] CharacterName;
    private string[] SpriteName;
    private string VoiceFileName;
    private string VoiceText;
    private AudioSource CharaVoice;

    /// <summary>
    /// Reads the characters and adds the names of their pictures to SpriteList, for the home's preload.
    /// </summary>
    public IEnumerator GetCharacterData(List<string> SpriteList)
    {
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        int count = HomeCharaAction.CHARACOUNT;
        CharaID = new int[count];
        CharacterName = new string[count];
        SpriteName = new string[count];
        for (int i = 0; i < count; i++)
        {
            int cardUID = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", i.ToString());
            int cardID = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", cardUID.ToString());
            CharaID[i] = TakeData.TakeInt("CardTableData", "CharaID", cardID.ToString());
            CharacterName[i] = TakeData.Take("CharaTableData", "CharacterName", null, CharaID[i].ToString());
            SpriteName[i] = IFCode.GetCharaNameWhenIllust(CharaID[i]) + "_" + IFCode.ClothType + "_" + IFCode.FaceType;
            SpriteList.Add(SpriteName[i]);
        }
        yield break;
    }

    /// <summary>
    /// Puts character no's picture (preloaded by the home) on the image object.
    /// </summary>
    public void ToSetCharacter(int no, GameObject imageObject)
    {
        imageObject.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(SpriteName[no], null);
    }

    /// <summary>
    /// Shows character no and chooses one of its lines at random.
    /// </summary>
    public void SetCharaVoice(int no)
    {
        CharaNoNow = no;
        int count = TotalDataManager.Instance.TakeData.TakeInt("VoiceTableData", "VoiceCount", VoiceType.ToString(), CharaID[no].ToString());
        ChooseLine(no, count > 0 ? Random.Range(1, count + 1) : 1);
    }

    /// <summary>
    /// Shows character no with its greeting; with wait, the greeting is said only by PutOutVoice.
    /// </summary>
    public void SetVoiceFirst(int no, bool wait)
    {
        CharaNoNow = no;
        ChooseLine(no, 1);
        if (!wait)
        {
            PutOutVoice();
        }
    }

    /// <summary>
    /// Character no says a line: the one chosen for it, else a new one.
    /// </summary>
    public void SetVoice(int no)
    {
        if (no != CharaNoNow || VoiceFileName == null)
        {
            SetCharaVoice(no);
        }
        PutOutVoice();
    }

    /// <summary>
    /// The shown character says the chosen line: its text, and its voice (stopping the one before).
    /// </summary>
    public void PutOutVoice()
    {
        if (VoiceFileName == null)
        {
            return;
        }
        CharaMessageText.text = VoiceText;
        string fileName = VoiceFileName;
        V2ResourceManager.Instance.GetObject(fileName, obj =>
        {
            if (CharaVoice != null)
            {
                AudioManager.Instance.StopVoice(CharaVoice);
            }
            CharaVoice = AudioManager.Instance.PlayVoice((AudioClip)obj);
        });
    }

    private void ChooseLine(int no, int line)
    {
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        string voiceID = TakeData.Take("VoiceTableData", "VoiceID", VoiceType.ToString(), CharaID[no].ToString(), line.ToString());
        VoiceText = voiceID == null ? string.Empty : TakeData.Take("VoiceTableData", "DisplayText", voiceID);
        VoiceFileName = AudioManager.GetVoiceFileName(VoiceType, CharaID[no], line);
        CharaNameText.text = CharacterName[no];
    }
}
