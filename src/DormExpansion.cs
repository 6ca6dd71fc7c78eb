/*
 * Runs the dialog that raises the card possession limit in steps of 10 slots for 50 crystals each.
 * OpenWindow reads the current limit and the sum of paid and free crystals. It then shows one of
 * three windows: limit reached, too few crystals, or a confirmation preset to one step. Plus and
 * Minus move useCS and upper together and refresh the preview through ChangeTexts. Expand waits
 * for the server call, then pushes the new limit to the card list and copies the confirmation
 * texts into the result window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;
using V2Load;
using AudioSystem;

public class DormExpansion : MonoBehaviour
{
    /// <summary>
    /// Fetched on the first OpenWindow call and reused after that.
    /// </summary>
    TotalDataTake TakeData;
    public CardListDirector _CardListDirector;

    public GameObject[] ExpansionWindows; // 拡張窓

    public Text upperBefore; // 現在の最大所持数(確認窓)
    public Text upperAfter; // 拡張後の最大所持数(確認窓)
    public Text csBefore; // 現在の所持クリスタル数(確認窓)
    public Text csAfter; // 拡張後の所持クリスタル数(確認窓)
    public Text PlusText; // 「+10」の部分

    public GameObject ResultWindow; // 強化結果窓

    public Text resultUpperBefore; // 現在の最大所持数(結果窓)
    public Text resultUpperAfter; // 強化後の最大所持数(結果窓)
    public Text resultCsBefore; // 現在のクリスタルの数(結果窓)
    public Text resultCsAfter; // 強化後のクリスタルの数(結果窓)

    /// <summary>
    /// Set by OpenWindow and read by Plus, Minus, ChangeTexts and Expand, so OpenWindow must run
    /// first. useCS stays a multiple of 50, and upper minus currentUpper stays useCS / 5.
    /// </summary>
    int currentUpper;
    int possessCS;
    int useCS;
    int upper;

    public void OpenWindow() /// 窓を開く
    {
        if (TakeData == null)
        {
            TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        }

        currentUpper = TakeData.TakeInt("PlayerCardInfo", "CardPossession"); // 現在の最大所持数を取得
        
        // Only an exact 500 counts as full; window 0 is the no-more-expansion message.
        if( currentUpper == 500 ) // 500枚所持していたら拡張不可
        {
            // 「これ以上拡張できません」と表示する
            ExpansionWindows[0].SetActive(true);
            ExpansionWindows[1].SetActive(false);
            ExpansionWindows[2].SetActive(false);
        }
        else
        {
            // CS所持数を取得
            possessCS = TakeData.TakeInt("PlayerBasicInfo", "Money3Paid") + TakeData.TakeInt("PlayerBasicInfo", "Money3Free");
            
            // 50 crystals buy the smallest step, so below that only window 1 is shown and useCS
            // keeps its previous value.
            if( possessCS < 50 )
            {
                ExpansionWindows[0].SetActive(false);
                ExpansionWindows[1].SetActive(true);
                ExpansionWindows[2].SetActive(false);

            }
            else // 所持クリスタルが足りたら
            {
                ExpansionWindows[0].SetActive(false);
                ExpansionWindows[1].SetActive(false);
                ExpansionWindows[2].SetActive(true);

                upperBefore.text = currentUpper + "";
                upperAfter.text = (currentUpper + 10) + "";
                csBefore.text = possessCS + "";
                csAfter.text = (possessCS - 50) + "";

                useCS = 50;
                upper = currentUpper + 10;
                PlusText.text = "+10";
            }
            
        }
    }

    
    public void OpenCSShop() // CSショップを開く
    {
        SingletonMonoBehaviour<ShopManager>.Instance.Open();
    }

    public void Plus() // CSを10個多く使う
    {
        // Blocks a step that would leave under 50 crystals. Example: with 130 held and 50 in use,
        // 80 remain, so useCS goes to 100 and the preview to +20; then 30 remain and further
        // presses do nothing. The cap test is exact equality with 500.
        if(possessCS - useCS < 50 || upper == 500) // 所持クリスタルが足りないか、これ以上カードを増やせない時
        {
        }
        else
        {
            useCS += 50;
            upper += 10;

            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj));

            ChangeTexts();
        }
    }

    public void Minus() // CSを10個少なく使う
    {
        // Keeps useCS at one 50-crystal step or more.
        if(useCS <= 50) // 最低50CS使う
        {
        }
        else
        {
            useCS -= 50;
            upper -= 10;

            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (Object obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj));

            ChangeTexts();
        }
    }

    void ChangeTexts() // 表示しているテキストを変更する
    {
        PlusText.text = ("+" + (upper - currentUpper));
        upperAfter.text = upper + "";
        csAfter.text = (possessCS - useCS) + "";
    }

    public void Expand() // 拡張する
    {
        StartCoroutine(ExpandDorm());
    }

    IEnumerator ExpandDorm()
    {
        // useCS/50 is the number of 10-slot steps bought; the card list and result window change
        // only after this coroutine finishes.
        yield return StartCoroutine(SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI.CallCardPossessionAddAPI(useCS/50));

        _CardListDirector.ChangeUpperCardsCount(upper);
        ExpansionWindows[2].SetActive(false);

        // The confirmation texts already hold the chosen values, because ChangeTexts rewrites the
        // after-texts on every step.
        resultUpperBefore.text = upperBefore.text;
        resultUpperAfter.text = upperAfter.text;
        resultCsBefore.text = csBefore.text;
        resultCsAfter.text = csAfter.text;
        ResultWindow.SetActive(true);

    }

    
}
