/*
 * Menu scene start-up coroutine: it waits for the rank update call, shows the saved background,
 * can reopen the shop on a chosen tab, then fades the loading curtain out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using Data;

public class MenuSceneManager : SingletonMonoBehaviour<MenuSceneManager>
{

    [Header("〇初期化")]
    [SerializeField] PlayerRankController rankController;
    [SerializeField] BackgroundCtrl backgroundImage;
    [SerializeField] private ItemShopManager itemShop;
    public bool BuyBackgroundImage = false;
    public bool ReturnEventTop = false; //トップ確認用

    public readonly string[] CardFrameFileNames = new string[]
    {
        "card_frame_n",
        "card_frame_r",
        "card_frame_sr",
        "card_frame_ssr",
    };

    public readonly string[] ItemFrameFileNames = new string[]
    {
        "item_icon_frame_n",
        "item_icon_frame_r",
        "item_icon_frame_sr",
    };

    IEnumerator Start()
    {
        yield return StartCoroutine(rankController.UpdateUserRankShortCallAPI());

        backgroundImage.GetFileName();
        backgroundImage.SetImage();

        if(PlayerPrefs.GetInt("IsFromEventTop",0) == 1)
        {
            // The flag is cleared first, so the shop opens this way only once for each time the
            // flag was set.
            PlayerPrefs.SetInt("IsFromEventTop",0);
            ReturnEventTop = true;
            itemShop.OpenWindow();
            
            // Polls each frame until the shop reports its setup done, so the tab is not selected
            // on an unbuilt shop.
            yield return new WaitUntil(() => {
                var test = true;
                return itemShop.IsFinishedSetup() == test;
            });
            
            itemShop.OnClickShopTabButton(2);
        }

        // Runs last in both branches, so the curtain lifts only after the shop, if opened, is
        // ready.
        LoadSceneDataManager.Instance.FadeCurtainOut();

        
    }

    public void GoTitle()
    {
        LoadSceneDataManager.Instance.LoadScene("Title");
    }

}
