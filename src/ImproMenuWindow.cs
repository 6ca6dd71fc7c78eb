/*
 * Fills a menu panel with stage details looked up from the TakeData tables, and opens and closes
 * it with half-second DOTween scale animations. It also tallies treasure counts from the player's
 * act drops. SetStageDate must run before Open or OnClose, because it caches the ImproSceneManager
 * that those methods use. While the panel is open, the manager's auto mode is switched off, and
 * its earlier value is restored on close. The two Change methods map option numbers to fixed
 * description texts.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using DG.Tweening;
using Data;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class ImproMenuWindow : MonoBehaviour
{
    [SerializeField]
    Text txtStudio, txtHostName, luckyRate;
    [SerializeField]
    Image hostType;
    [SerializeField]
    UnityEngine.UI.Image hostImage;

    int getBronze;
    int getSilver;
    int getGold;
    [SerializeField]
    Text getItem_Bronze;
    [SerializeField]
    Text getItem_Silver;
    [SerializeField]
    Text getItem_Gold;


    [SerializeField]
    Text score;

    [SerializeField]
    Text m_stadioText;

    [SerializeField]
    Image[] m_trumpCardType;

    TotalDataTake takeData;

    ImproSceneManager manager;

    [SerializeField]
    RectTransform m_mainImg;

    float m_feverSeconds = 0f;
    float m_happySeconds = 0f;
    bool m_isFeverTime = false;
    bool m_isHappyTime = false;

    /// <summary>
    /// Running sum for SetScore; it starts at 0 and is separate from the G1Score value that
    /// SetStageDate first writes to the same text.
    /// </summary>
    int setScore = 0;

    /// <summary>
    /// Carries auto mode across open and close; closing without a prior open restores false, the
    /// field's default.
    /// </summary>
    bool isAuto_tmp;

    [SerializeField]
    Text situDesc;

    [SerializeField]
    Text acChoiceDesc;

    void PauseAuto(bool isPause)
    {
        if (isPause)
        {
            isAuto_tmp = manager.isAutoMode;
            manager.isAutoMode = false;
        }
        else
        {
            manager.isAutoMode = isAuto_tmp;
        }
    }

    public void SetStageDate()
    {
        manager = SingletonMonoBehaviour<ImproSceneManager>.Instance;
        takeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;

        //発生確率
        int stage = SingletonMonoBehaviour<ImproSceneManager>.Instance.stageID;
        int episode = SingletonMonoBehaviour<ImproSceneManager>.Instance.episodeId;

        //キャラ名
        int hostKey = takeData.TakeInt("EtudeStageTableData", SingletonMonoBehaviour<ImproSceneManager>.Instance.stageID.ToString(), "StageCharaCardID", null, null, null);
        string charaID = takeData.Take("CardTableData", "CharaID", hostKey.ToString(), null, null, null);
        txtHostName.text = takeData.Take("CharaTableData", "CharacterName", null, charaID.ToString(), null, null);

        var key = "card_sozai_" + hostKey;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(key, (obj) =>
        {
            hostImage.sprite = obj;
        });

        //レッスン名
        m_stadioText.text = takeData.Take("EtudeEpisodeTableData", episode.ToString(), "EpisodeName", null, null, null);

        // Element is 1-based in the table and the card-type images are 0-based, so Element 1
        // activates m_trumpCardType[0]; a value of 0 or one beyond the array length throws.
        int type = takeData.TakeInt("CardTableData", "Element", hostKey.ToString(), null, null, null) - 1;
        m_trumpCardType[type].gameObject.SetActive(true);

        // Shows the table string as read, with a percent sign appended and no parsing.
        luckyRate.text = takeData.Take("EtudeStageTableData", stage.ToString(), "LuckyOccurRate", null, null, null) + "%";
        score.text = takeData.TakeInt("PlayerGameInfo", "G1Score", null, null, null, null).ToString();

        //宝物 スコア 
        SetUpInitTreasure();
    }

    public void OnClose()
    {
        PauseAuto(false);

        // Auto mode is restored at once, before the 0.5 s shrink finishes and the panel
        // deactivates.
        m_mainImg.DOScale(Vector2.zero, 0.5f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public void Open()
    {
        // Activated before scaling so the tween is visible; OnOpen runs only after the 0.5 s grow
        // completes.
        this.gameObject.SetActive(true);
        PauseAuto(true);
        m_mainImg.DOScale(Vector2.one, 0.5f).OnComplete(() =>
        {
            OnOpen();
        });
    }

    IEnumerator closeParent()
    {
        yield return new WaitForSeconds(0.2f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 開いたときに起こる
    /// </summary>
    public void OnOpen()
    {
        // Any of the four fever-type flags counts as fever time. These fields are only ever set to
        // true here, so a later open without fever keeps values from an earlier one.
        if (
            manager.isCurrentEuphoria ||
            manager.isCurrentFeverTime ||
            manager._isCurrentFeverTime ||
            manager.isCurrentHeaven)
        {
            m_isFeverTime = true;
            m_feverSeconds = manager._feverSeconds;
        }

        if (manager._isCurrentHappyTime || manager.isCurrentHappyTime)
        {
            m_isHappyTime = true;
            m_happySeconds = manager._happySeconds;
        }
    }

    public void SetScore(ref int _score)
    {
        // Adds rather than replaces: passing 100 and then 50 shows 150.
        setScore += _score;
        score.text = setScore.ToString();
    }

    public void IncreaseItem_Bronze(int increaseCount)
    {
        getBronze += increaseCount;
        getItem_Bronze.text = getBronze.ToString();
    }
    public void IncreaseItem_Silver(int increaseCount)
    {
        getSilver += increaseCount;
        getItem_Silver.text = getSilver.ToString();
    }
    public void IncreaseItem_Gold(int increaseCount)
    {
        getGold += increaseCount;
        getItem_Gold.text = getGold.ToString();
    }

    /// <summary>
    /// １回は捲るよ
    /// </summary>
    void SetUpInitTreasure()
    {
        // Counts are added onto getBronze, getSilver and getGold, which are not cleared first, so
        // running SetStageDate twice adds the drops a second time.
        int dataCount = takeData.TakeInt("PlayerGameInfo", "G1ActDropNoCount", null, null, null, null);

        Debug.Log("act drop count " + dataCount);

        // With no drops, all three labels show 0 but the counters keep their values. With drops, a
        // label whose counter never rises keeps the text it already had.
        if (dataCount == 0)
        {
            getItem_Bronze.text = 0.ToString();
            getItem_Silver.text = 0.ToString();
            getItem_Gold.text = 0.ToString();
            return;
        }

        var bronze = 0;
        var silver = 0;
        var gold = 0;

        for (int i = 0; i < dataCount; i++)
        {
            //アクトドロップID
            var actDropId = takeData.TakeInt("PlayerGameInfo", "G1ActDropNo", i.ToString(), null, null, null);

            Debug.Log("ACT DROP ID " + actDropId);
            //アクトドロップの行番号
            var actDropIndex = takeData.TakeInt("PlayerGameInfo", "G1ActDropRowID", i.ToString(), null, null, null);

            Debug.Log("ACT DROP ROW ID " + actDropIndex);


            //グループ基礎
            var groupID = takeData.TakeInt("DropTableData", "DropGroupID", actDropIndex.ToString(), null, null, null);
            //アイテムID
            var actDropRarity = takeData.TakeInt("DropTableData", "DropTypeCode", actDropIndex.ToString(), null, null, null);

            Debug.Log("GROUP ID DROP!! " + groupID + " drop type code " + actDropRarity);
            //ドロップタイプ
            //現金、アイテム、玉
            if (actDropRarity == 2)
            {
                IncreaseItem_Gold(1);
            }
            if (actDropRarity == 4)
            {
                IncreaseItem_Gold(1);
            }
            if (actDropRarity == 3)
            {
                IncreaseItem_Gold(1);
            }
            // Type 6 is an item drop: item rarity 1, 2 or 3 adds to bronze, silver or gold, and
            // other rarities add nothing. For example, rows with codes 2 and 6 (rarity 2) show
            // gold 1 and silver 1.
            if (actDropRarity == 6)
            {
                var itemId = takeData.TakeInt("DropTableData", "TargetID", actDropIndex.ToString(), null, null, null);

                string name = takeData.Take("ItemTableData", "ItemName", itemId.ToString(), null, null, null);
                string desc = takeData.Take("ItemTableData", "Description", itemId.ToString(), null, null, null);

                var itemRarity = takeData.TakeInt("ItemTableData", "Rarity", itemId.ToString(), null, null, null);


                Debug.LogError("actDropId:" + actDropId + ", Name:" + name + ", Desc:" + desc + ", actDropRarity:" + actDropRarity);

                Debug.Log("<color=red>drop rarity " + itemRarity + "</color>");
                if (itemRarity == 1)
                {
                    bronze += 1;
                }
                else
                {
                    if (itemRarity == 2)
                    {
                        silver += 1;
                    }
                    else
                    {
                        if (itemRarity == 3)
                        {
                            gold += 1;
                        }
                    }
                }

                // At most one local counter is non-zero per iteration, so each drop changes a
                // single label; all three are reset to zero below for the next row.
                if (bronze > 0)
                {
                    IncreaseItem_Bronze(bronze);
                }
                else
                {
                    if (silver > 0)
                    {
                        IncreaseItem_Silver(silver);
                    }
                    else
                    {
                        if (gold > 0)
                        {
                            IncreaseItem_Gold(gold);
                        }
                    }
                }

                bronze = 0;
                silver = 0;
                gold = 0;

            }
        }

    }

    public void ChangeSituDesc(int typeNo)
    {
        // Options 1 to 6; any other number shows the same text as 1.
        switch (typeNo)
        {
            case 1://Total
                situDesc.text = "増加量の合計が1番多いシチュエーションを選びます";
                break;

            case 2://lower parametre
                situDesc.text = "より低い能力が上昇するシチュエーションを選びます";
                break;

            case 3: //Rondom
                situDesc.text = "値に関係なくランダムでシチュエーションを選びます";
                break;

            case 4://Vocal
                situDesc.text = "Vo.の増加量が多いシチュエーションを選びます";
                break;

            case 5://Art
                situDesc.text = "Ac.の増加量が多いシチュエーションを選びます";
                break;

            case 6://Second
                situDesc.text = "Se.の増加量が多いシチュエーションを選びます";
                break;

            default: //Total
                situDesc.text = "増加量の合計が1番多いシチュエーションを選びます";
                break;

        }
    }

    public void ChangeAcChoiceDesc(int typeNo)
    {
        Debug.Log("TYPE NO : " + typeNo);

        // Options 1 to 4; any other number shows the same text as 1.
        switch (typeNo)
        {
            case 1://ChallengeAuto
                acChoiceDesc.text = "チェックされたコストの時にチャレンジを行います";
                break;

            case 2://SpChallengeAuto
                acChoiceDesc.text = "クラウンスターを使用するSPチャレンジを行います";
                break;

            case 3: //NoChallenge
                acChoiceDesc.text = "アドリブチャンスに挑戦しません";
                break;

            case 4://Manual
                acChoiceDesc.text = "手動で挑戦方法を選択できます";
                break;

            default: //ChallengeAuto
                acChoiceDesc.text = "チェックされたコストの時にチャレンジを行います";
                break;
        }
    }
}
