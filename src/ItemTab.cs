/*
 * Switches a tab: shows every object in appear, hides every object in disappear, then plays a tap
 * sound only when isSoundSE is true.
 */
using UnityEngine;

/// <summary>
/// SNSゲームのメニュータブ処理
/// </summary>
public class ItemTab : MonoBehaviour
{
    //管理する画像
    public GameObject[] appear;
    public GameObject[] disappear;

    //タブがクリックされたときに実行
    public void OnClick(bool isSoundSE)
    {
        //App処理
        foreach (GameObject item in appear)
        {
            item.SetActive(true);
        }
        //ディス
        foreach (GameObject item in disappear)
        {
            item.SetActive(false);
        }

        // When false, visibility still switches but no sound plays.
        if (!isSoundSE) return;
        // SE
        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("tap_small_se", obj =>
        {
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
        });
    }
}
