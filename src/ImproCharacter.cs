/*
 * Singleton that drives the character portrait in the impro scene and plays its voices.
 * ChangeCharaCo reads the take data to pick the card to show: a guest card when a display card uid
 * is set, otherwise the stage's character card. It stores that card in jonsCharacterID, loads its
 * sprite and reopens the UI. The voice coroutines and PlayDecisionVoiceChar later map
 * jonsCharacterID to a character ID through the same take data to choose voice files.
 * GrowingAnimation adds a white-glow afterimage over the portrait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using UnityEngine.UI;
using Data;
using DG.Tweening;
using AudioSystem;
using V2Load;

public class ImproCharacter : SingletonMonoBehaviour<ImproCharacter>
{

    [SerializeField]
    private RectTransform _characterRect;

    [SerializeField]
    private S3UIChild chara;
    [SerializeField]
    private Image img_chara;
    private int cardId;
    private Data.TotalDataTake takeData;
    //カードの個別id
    private int uid;
    public int jonsCharacterID;
    [SerializeField]
    private Material _whiteGlow = null;

    /// <summary>
    /// Completion flag shared with PlayPairCharacterVoice and exposed through isFinishProp.
    /// ChangeCharaCo and PlayCharacterVoice use their own local flags instead.
    /// </summary>
    private bool isFinish;
    public IEnumerator ChangeCharaCo(int sharp, bool isFirst)
    {
        // The first call skips the close animation; later calls wait for it to finish before the
        // sprite is swapped.
        if (!isFirst)
        {
            yield return StartCoroutine(chara.CloseCoroutine());
        }

        takeData = SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        uid = takeData.TakeInt("PlayerGameInfo", "G1DispMyCardID");
        // This local shadows the cardId field, which stays unchanged.
        int cardId = 0;
        if (uid != 0)
        {
            //ゲストキャラです。ハート入りカードデータを読む
            cardId = takeData.TakeInt("CardStatusInfo", "CharacterCardID", uid.ToString());

            jonsCharacterID = cardId; 
        }
        else
        {
            Debug.Log("ホストキャラです。uid:" + uid);
            //ホストキャラです。マスター用めいんカードのデータを読む
            cardId = takeData.TakeInt("EtudeStageTableData", SingletonMonoBehaviour<ImproSceneManager>.Instance.stageID.ToString(), "StageCharaCardID");

            jonsCharacterID = cardId;
        }

        string cardName = "card_sozai_";
        string cardNameSharp = cardId.ToString();
                
        // Example: card 1234 gives "card_sozai_1234" followed by whatever suffix the class-up
        // lookup returns.
        string fileName = cardName + cardNameSharp + SingletonMonoBehaviour<ImproCardDadaFrame>.Instance.GetClassUpImage();
        // A local flag, separate from the field of the same name. The sprite callback sets it
        // whether or not a sprite was returned.
        bool isFinish = false;
        Debug.Log("fileName character :" + fileName, this);
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fileName, (obj) =>
        {
            if (obj)
            {
                Debug.LogWarning("Test Download Success " + obj.name);
                img_chara.sprite = obj;
            }

            isFinish = true;
        }, false);

        // Random.Range with int bounds excludes the maximum, so this picks voice order 1 or 2. The
        // voice starts alongside the sprite load rather than after it.
        int randomVoice = Random.Range(1,3);
        StartCoroutine(SingletonMonoBehaviour<ImproCharacter>.Instance.PlayCharacterVoice(401, randomVoice));

        // The remaining-count text and the card table fade wait for the sprite callback.
        yield return new WaitUntil(() => { return isFinish; });
        //remainingCount
        var imrpoManagerCache = SingletonMonoBehaviour<ImproSceneManager>.Instance;
        imrpoManagerCache.remainingCount.text = imrpoManagerCache._RemainderAmount.ToString();

        if (!SingletonMonoBehaviour<ImproCardDadaFrame>.Instance.isNowCharaHost)
        {
            //登場
            SingletonMonoBehaviour<ImproSceneManager>.Instance.CardTableFade(1);
        }

        yield return StartCoroutine(chara.OpenCoroutine());
    }

    public void GrowingAnimation()
    {
        // The afterimage grows by 140 in each dimension. A 400 by 600 portrait ends at 540 by 740
        // after 0.8 seconds while its alpha fades from 0.7 to 0, and it is destroyed when the fade
        // completes.
        Vector2 endSize = new Vector2((_characterRect.sizeDelta.x + 140f), (_characterRect.sizeDelta.y + 140f));

        //残像の複製と名付け
        GameObject spawnDuplicate = GameObject.Instantiate(_characterRect.gameObject, _characterRect.transform.parent);
        spawnDuplicate.GetComponent<Image>().material = _whiteGlow;
        spawnDuplicate.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);

        spawnDuplicate.GetComponent<RectTransform>().DOSizeDelta(endSize, 0.8f, false);
        spawnDuplicate.GetComponent<Image>().DOFade(0f, 0.8f).OnComplete(() => Destroy(spawnDuplicate.gameObject));
    }



    public IEnumerator PlayHostVoice(int voiceCodeType, int playThis, int hostID)
    {
        //playThisは出す順番
        string fileName = AudioManager.GetVoiceFileName(voiceCodeType, hostID, playThis);

        Debug.Log("character voice " + fileName);
        // Starts the load and returns after one frame, without waiting for the voice to load or
        // finish.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, (obj) => {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, ()=> {
            });
        });
        yield return null;
    }

    public IEnumerator PlayCharacterVoice(int voiceCodeType, int playThis)
    {
        // Depends on takeData, which only ChangeCharaCo assigns.
        int characterID = takeData.TakeInt("CardTableData","CharaID", jonsCharacterID.ToString());

        //playThisは出す順番
        string fileName = AudioManager.GetVoiceFileName(voiceCodeType, characterID, playThis);

        Debug.Log("character voice " + fileName);
        bool isFinish = false;
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName, (obj) => {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, ()=> {
                isFinish = true;
            });
        });

        // Finishes only when AudioManager calls back at the end of playback.
        yield return new WaitUntil(()=> { return isFinish;});
    }

    public void PlayDecisionVoiceChar()
    {
        int rarityCheckForVoiceID = 1;

        int charRarity = 1;
        //rarityで選択（表示しているのはStageCharaかどうかで判断する）
        if (SingletonMonoBehaviour<ImproCardDadaFrame>.Instance.isNowCharaHost)
        {
            var stageCharaCardID = takeData.TakeInt("EtudeStageTableData", SingletonMonoBehaviour<ImproSceneManager>.Instance.stageID.ToString(), "StageCharaCardID");
            var stageCharaID = takeData.Take("CardTableData", "CharaID", stageCharaCardID.ToString());

            charRarity = takeData.TakeInt("CardTableData", "Rarity", stageCharaCardID.ToString());
        }
        else
        {

            //数値で入ってないからCardDataFrameでとってくるようにした。
            charRarity = SingletonMonoBehaviour<ImproCardDadaFrame>.Instance.charRarity;
        }
        {
            // Because the upper bound is exclusive, rarity r yields a random order from 1 to r;
            // rarity 3 picks 1, 2 or 3. Any other rarity logs an error and keeps order 1.
            switch (charRarity)
            {
                case 1:
                    rarityCheckForVoiceID = Random.Range(1, 2);
                    break;
                case 2:
                    rarityCheckForVoiceID = Random.Range(1, 3);
                    break;
                case 3:
                    rarityCheckForVoiceID = Random.Range(1, 4);
                    break;
                case 4:
                    rarityCheckForVoiceID = Random.Range(1, 5);
                    break;
                default:
                    Debug.LogError("no data available ");
                    break;
            }

        }

        int charaID = takeData.TakeInt("CardTableData", "CharaID", jonsCharacterID.ToString());

        // Voice type 402, the character ID and that order select the voice. Its display text goes
        // to the card frame by ref, and its file is then loaded and played.
        int getVoiceIDFromCharaID = takeData.TakeInt("VoiceTableData", "VoiceIDByParam1AndParam3", "402", charaID.ToString(), rarityCheckForVoiceID.ToString());
        string displayVoice = takeData.Take("VoiceTableData", "DisplayText", getVoiceIDFromCharaID.ToString());
        SingletonMonoBehaviour<ImproCardDadaFrame>.Instance.SetSerifuForADC(ref displayVoice);
        string fileName = takeData.Take("VoiceTableData", "FileName", getVoiceIDFromCharaID.ToString());

        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName, (obj) => {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, null);
        });
    }

    public IEnumerator PlayPairCharacterVoice(int voiceCodeType, string _hostID)
    {
        //カードIDをCharIDに変換してPairIDを仲良し度毎に取ってくる
        int hostCardId = takeData.TakeInt("EtudeStageTableData", SingletonMonoBehaviour<ImproSceneManager>.Instance.stageID.ToString(), "StageCharaCardID");
        int hostcharID = takeData.TakeInt("CardTableData", "CharaID", hostCardId.ToString());

        int charID = takeData.TakeInt("CardTableData", "CharaID", SingletonMonoBehaviour<ImproCharacter>.Instance.jonsCharacterID.ToString());
        int pairID;
        // The pair table key puts the larger character ID first, so host 12 with guest 7 and host
        // 7 with guest 12 both look up ("12", "7").
        if (hostcharID > charID)
        {
            pairID = takeData.TakeInt("PairInfoByCharaID", "PairID", hostcharID.ToString(), charID.ToString());
        }
        else
        {
            pairID = takeData.TakeInt("PairInfoByCharaID", "PairID", charID.ToString(), hostcharID.ToString());
        }



        // The order number of the voice found for type 410, this pair and 1 decides which file
        // plays first.
        int voiceID = takeData.TakeInt("VoiceTableData", "VoiceID", 410.ToString(), pairID.ToString(), 1.ToString());
        int orderID = takeData.TakeInt("VoiceTableData", "OrderNo", voiceID.ToString());
        //playThisには仲良し度毎の会話を出す順番が入る
        string fileName = AudioManager.GetVoiceFileName(voiceCodeType, pairID, orderID);

        //ホストの声を先に出して、停止する。
        isFinish = false;
        AudioSource preVoice = null;
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName, (obj) => {
            preVoice = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, () => {
                isFinish = true;
            });
        });

        yield return new WaitUntil(() => { return isFinish; });
        // Each voice is stopped after its completion callback, before the next one is loaded.
        SingletonMonoBehaviour<AudioManager>.Instance.StopVoice(preVoice, false, () => { Debug.LogError("前キャラボイス停止"); });


        //友達の声を出す
        orderID = (orderID == 1) ? 2 : 1;
        fileName = AudioManager.GetVoiceFileName(voiceCodeType, pairID, orderID);
        isFinish = false;
        AudioSource aftVoice = null;
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName, (obj) => {
            aftVoice = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, () => {
                isFinish = true;
            });
        });

        yield return new WaitUntil(() => { return isFinish; });

        SingletonMonoBehaviour<AudioManager>.Instance.StopVoice(aftVoice, false, () => { Debug.LogError("後キャラボイス停止"); });


    }

    public bool isFinishProp { get => isFinish; set => isFinish = value; }
}
