/*
 * Runs a Unity modal that lets the player restore one of two stamina values, IP (the G1Stamina
 * keys) or AP (the G2Stamina keys), either by spending crown stars or by using an owned recovery
 * item. One of the two public initializers sets the mode and calls Initialize, which resets every
 * sub-window, snapshots current and maximum stamina and loads shared sprites before OpenMainWin
 * fades the modal in. Button handlers share the main_flag lock through CheckFlag, and each
 * window's fade-in callback releases it, so only one transition runs at a time. The item path
 * calls the item-list API once, builds a filtered item_list and goes through select and confirm
 * windows. Both paths end in CallRecoverApi, which opens the end window, shows an "already at
 * maximum" dialog, or returns to the start window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using fentaNor;
using V2Load;
using Data;
using AudioSystem;

public class IPAPWindowController : MonoBehaviour
{
    /// <summary>
    /// One recovery item that matches the current mode: its id, rarity (field name kept as
    /// "rearity"), display text, owned count, the amount it restores (ItemTypeParam2) and the
    /// sprite key built from its id.
    /// </summary>
    struct item_info
    {
        public int item_id;
        public int rearity;
        public string item_name;
        public string item_desc;
        public int item_poss;
        public int item_use_value;
        public string sprite_name;
    }

    /// <summary>
    /// OpenMainWin fades main_win in and CloseWin fades it out. The other groups are activated and
    /// faded one at a time as the flow moves between steps.
    /// </summary>
    [Header("Main Info")]
    [SerializeField] CanvasGroup main_win;
    [SerializeField] CanvasGroup start_win;
    [SerializeField] CanvasGroup crown_kaif_win;
    [SerializeField] CanvasGroup crown_fail_win;
    [SerializeField] CanvasGroup end_win;
    [SerializeField] CanvasGroup item_fail_win;
    [SerializeField] CanvasGroup item_select_win;
    [SerializeField] CanvasGroup item_kaif_win;
    [SerializeField] Text win_title;

    /// <summary>
    /// Holds "IP" or "AP" once Initialize sets it, and is used in every displayed text.
    /// LoadItemImage declares a local with the same name that hides this field inside its loop.
    /// </summary>
    private string item_name = "IP";
    /// <summary>
    /// Input lock. While true, every guarded button handler returns early. Initialize sets it,
    /// CheckFlag sets it on each accepted press, and window fade-in callbacks clear it.
    /// </summary>
    private bool main_flag = false;
    /// <summary>
    /// When true, cancelling from the start window loads the Home scene after the fade-out.
    /// </summary>
    private bool back_to_home = false;

    private PlayerRankController rank_controller = null;

    /// <summary>
    /// Each initializer sets exactly one of these flags. They choose the stamina keys, the item
    /// filter, the recovery type sent to the API, and the AP preview cap of 10.
    /// </summary>
    private bool is_IP;
    private bool is_AP;

    /// <summary>
    /// Backing field for crown_star_num. Each get re-reads Money3, so a value written through the
    /// setter is replaced on the next read.
    /// </summary>
    int crn = 0;
    int crown_star_num
    {
        get
        {
            // Reset first so a zero or negative balance reads as 0; for example, Money3 = -5 gives
            // 0.
            crn = 0;
            int num = TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo", "Money3");
            if(0 < num)
            {
                crn = num;
            }

            return crn;
        }
        set
        {
            crn = value;
        }
    }

    //IP回復量
    int val_num;
    /// <summary>
    /// val_num and Val_Max_num are current and maximum stamina, read once in Initialize. They are
    /// not re-read after a recovery while the modal stays open.
    /// </summary>
    int Val_Max_num;

    /// <summary>
    /// Stays null until LoadItemImage runs. OpenItemKaif_s only reads it after that first build,
    /// because calleditemApi sends the first press through the API path.
    /// </summary>
    List<item_info> item_list;

    [Header("Start Win")]
    [SerializeField] Text start_win_desc;
    /// <summary>
    /// Set on the first item button press and never reset, not even in Initialize. Later openings
    /// of this component reuse the item_list built the first time.
    /// </summary>
    private bool calleditemApi = false;

    [Header("Crown Kaif Win")]
    [SerializeField] Text kaif_crown_poss;
    [SerializeField] Text kaif_crown_remain;
    [SerializeField] Text kaif_crown_win_desc;
    [SerializeField] Text kaif_crown_val_name;
    [SerializeField] Text kaif_crown_val_poss;
    [SerializeField] Text kaif_crown_val_remain;

    [Header("Crown Fail Win")]
    [SerializeField] Text fail_crown_poss;
    [SerializeField] Text fail_crown_remain;
    [SerializeField] Text fail_crown_win_desc;

    [Header("Item Select Win")]
    [SerializeField] GameObject [] item_group;
    [SerializeField] Text [] select_item_name;
    [SerializeField] Text [] select_item_desc;
    [SerializeField] Text [] select_item_poss;
    [SerializeField] Image [] select_item_frame;
    [SerializeField] Image [] select_item_img;
    [SerializeField] Image [] item_base_img;

    /// <summary>
    /// Index into item_list chosen in SelectItem and read by OpenItemUseWin and UseItem.
    /// </summary>
    private int sel_item_index;

    [Header("Item Kaif Win")]
    [SerializeField] Text kaif_item_poss;
    [SerializeField] Text kaif_item_remain;
    [SerializeField] Text kaif_item_win_desc;
    [SerializeField] Text kaif_item_item_name;
    [SerializeField] Text kaif_item_val_name;
    [SerializeField] Text kaif_item_val_poss;
    [SerializeField] Text kaif_item_val_remain;
    [SerializeField] Image kaif_item_frame_img;
    [SerializeField] Image kaif_item_img;
    [SerializeField] Text end_win_text;

    public void InitializeIPWin( PlayerRankController rank_ct ,bool go_home)
    {
        is_IP = true;
        is_AP = false;
        rank_controller = rank_ct;
        // The mode flags and rank_controller must be set before Initialize, because Initialize
        // reads is_IP to pick the stamina keys.
        Initialize("IP", go_home);
    }

    /// <summary>
    /// Both parameters are optional. With no rank controller, OpenEndWin skips the rank update.
    /// </summary>
    public void InitializeAPWin(PlayerRankController rank_ct = null, bool go_home = false)
    {
        is_IP = false;
        is_AP = true;
        rank_controller = rank_ct;
        Initialize("AP", go_home);
    }

    /// <summary>
    /// Leaves start_win visible at alpha 1 inside main_win at alpha 0, so nothing shows until
    /// sprites finish loading and OpenMainWin fades main_win in.
    /// </summary>
    private void Initialize( string item_system_name,bool go_home )
    {
        //メインウインドウSE
        V2ResourceManager.Instance.GetObject(
            "menu_open_se",
            (obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });

        main_win.gameObject.SetActive(true);
        start_win.gameObject.SetActive(true);
        crown_kaif_win.gameObject.SetActive(false);
        crown_fail_win.gameObject.SetActive(false);
        end_win.gameObject.SetActive(false);
        item_fail_win.gameObject.SetActive(false);
        item_select_win.gameObject.SetActive(false);
        item_kaif_win.gameObject.SetActive(false);

        main_win.alpha = 0;
        start_win.alpha = 1;
        crown_kaif_win.alpha = 0;
        crown_fail_win.alpha = 0;
        end_win.alpha = 0;
        item_fail_win.alpha = 0;
        item_select_win.alpha = 0;
        item_kaif_win.alpha = 0;

        item_name = item_system_name;
        win_title.text = item_name + "回復";

        back_to_home = go_home;
        // Locks every button until OpenMainWin runs, so nothing can be pressed while sprites are
        // still loading.
        main_flag = true;

        TotalDataTake td = TotalDataManager.Instance.TakeData;
        if (is_IP)
        {
            val_num = td.TakeInt("PlayerGameInfo", "G1Stamina");
            Val_Max_num = td.TakeInt("PlayerGameInfo", "G1StaminaMax");
        }
        else
        {
            val_num = td.TakeInt("PlayerGameInfo", "G2Stamina");
            Val_Max_num = td.TakeInt("PlayerGameInfo", "G2StaminaMax");
        }
        // This count is only logged here. LoadItemImage re-reads it after the item API call.
        int itemnum = td.TakeInt("ItemInfo", "MyItemCount");
        Debug.Log("itemnum= " + itemnum);
        // Loading is asynchronous, and OpenMainWin is the completion callback that shows the
        // modal.
        LoadMainImages();
    }

    /// <summary>
    /// Waits for the item-list API coroutine to finish so LoadItemImage reads the refreshed
    /// ItemInfo data. The API error code is not checked here.
    /// </summary>
    IEnumerator CallItemApi()
    {
        //所持アイテム取得
        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallItemListAPI());

        LoadItemImage();
    }

    private void LoadMainImages()
    {
        //画像のロードとモーダルを開く
        List<string> file_list = new List<string>();
        file_list.Add("item_icon_frame_n");
        file_list.Add("item_icon_frame_r");
        file_list.Add("item_icon_frame_sr");
        file_list.Add("item_base");
        file_list.Add("crown_star");
        // Loads the three rarity frames used by GetRearityFrame, the slot background used by
        // OpenItemSelectWin, and the crown star image. OpenMainWin runs when loading is done.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, file_list, OpenMainWin,true,false);
    }

    /// <summary>
    /// Row i of ItemInfo gives an item id. The owned count and all table data are then keyed by
    /// that id as a string. Qualifying items go into item_list in row order, and their icons are
    /// queued for one batch load.
    /// </summary>
    private void LoadItemImage()
    {
        //画像のロードとモーダルを開く
        List<string> file_list = new List<string>();
        item_list = new List<item_info>();

        TotalDataTake td = TotalDataManager.Instance.TakeData;
        int itemnum = td.TakeInt("ItemInfo", "MyItemCount");
        Debug.Log("itemnum= " + itemnum);

        //アイテムリストを作る
        for (int i = 0; i < itemnum; i++)
        {
            int item_id = td.TakeInt("ItemInfo", "ItemID", i.ToString());

            string item_id_s = item_id.ToString();
            int item_poss = td.TakeInt("ItemInfo", "PossessionCount", item_id_s);
            // Items the player no longer owns are skipped.
            if (item_poss <= 0) continue;


            int item_type = td.TakeInt("ItemTableData", "ItemTypeCode", item_id_s);
            // Only item type 1 is considered. Items of any other type never reach item_list.
            if (item_type == 1)
            //ip / ap 回復なのか
            {
                int recover_type = td.TakeInt("ItemTableData", "ItemTypeParam1", item_id_s);
                Debug.Log("is ip / ap" + recover_type);

                // A parameter of 1 marks an IP item and 2 an AP item. For example, recover_type 1
                // in AP mode has is_IP false, so the item is skipped. Values other than 1 or 2
                // pass in both modes.
                if ( (recover_type == 1 && !is_IP) ||
                     (recover_type == 2 && !is_AP) )
                    continue;

                // This local hides the item_name field, so item_info gets the item's own name, not
                // "IP" or "AP".
                string item_name = td.Take("ItemTableData", "ItemName", item_id_s);
                string item_desc = td.Take("ItemTableData", "Description", item_id_s);
                int rarity = td.TakeInt("ItemTableData", "Rarity", item_id_s);
                int item_use_value = td.TakeInt("ItemTableData", "ItemTypeParam2", item_id_s);
                Debug.Log(item_name);

                //画像ロードリスト作成
                string s_name = "item_icon_illust_" + item_id;
                file_list.Add(s_name);

                item_info s = new item_info();
                s.item_id = item_id;
                s.item_poss = item_poss;
                s.item_name = item_name;
                s.rearity = rarity;
                s.item_desc = item_desc;
                s.item_use_value = item_use_value;
                s.sprite_name = s_name;

                item_list.Add(s);

            }
        }
        // OpenItemKaif_s runs as the load callback once the icons are loaded.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, file_list, OpenItemKaif_s,true,false);
    }

    //押してないかチェック
    private bool CheckFlag(ref bool flag)
    {
        // Test-and-set. If the lock is already held it returns true so the caller aborts;
        // otherwise it takes the lock and returns false so the caller proceeds.
        if(flag)
        {
            return true;
        }
        else
        {
            flag = true;
            return false;
        }
    }

    //最初のウインドウを閉じる
    public void CloseWin(bool is_cancel, bool is_to_home)
    {
        // Called by the cancel, end and error-dialog paths. Picks the cancel or tap sound, fades
        // the whole modal out, and optionally loads Home.
        if (CheckFlag(ref main_flag)) return;

        //キャンセルSEならばキャンセルSE
        string se = "tap_small_se";
        if (is_cancel)
            se = "cancel_se";

        V2ResourceManager.Instance.GetObject(
            se,
            (obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });

        //フェードアウト
        main_win.DOFade(0f, 0.35f).OnComplete(() =>
        {
            // The scene load runs only after the 0.35s fade completes. main_flag stays set after
            // closing until the next Initialize and OpenMainWin.
            if(is_to_home)
            LoadSceneDataManager.Instance.LoadScene("Home");
            main_win.gameObject.SetActive(false);
        });
    }

    //---------------------------------------------------
    //サウンド
    //---------------------------------------------------
    private void TapSound()
    {
        // TapSound and CancelSound load their clip by key and play it through AudioManager in the
        // load callback.
        V2ResourceManager.Instance.GetObject(
                "tap_small_se",
                (obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });
    }

    private void CancelSound()
    {
         V2ResourceManager.Instance.GetObject(
                "cancel_se",
                (obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });
    }

    //---------------------------------------------------
    //モーダルを開く
    //---------------------------------------------------
    private void OpenMainWin()
    {
        //最初のウインドウ
        start_win_desc.text = "必要な"+ item_name + "が不足しています\n" + item_name + "を回復しますか？";
        // Unlike the other windows, this one releases the lock immediately instead of waiting for
        // its 0.7s fade to finish.
        main_flag = false;
        main_win.DOFade(1f, 0.7f);
    }

    //スタートウインドウを開く
    private void OpenStartWin()
    {
        // Restarts from alpha 0. The 0.35s delay lets the window being closed (a 0.4s fade) mostly
        // disappear first, and the lock is released only when the fade-in completes.
        start_win.gameObject.SetActive(true);
        start_win.alpha = 0f;
        start_win.DOFade(1f, 0.4f).SetDelay(0.35f).OnComplete(() =>
        {
            main_flag = false;
        });

    }

    //キャンセルウインドウ
    public void CancelStartWin()
    {
        // Cancel sound, and go Home only if Initialize received go_home.
        CloseWin(true, back_to_home);
    }


    //-----------------------------------------------------
    //アイテム回復
    //-----------------------------------------------------
    //アイテム回復の確認ウインドウ
    public void OpenItemKaif()
    {
        // The first press runs CallItemApi, then LoadItemImage, then OpenItemKaif_s. Later presses
        // go straight to OpenItemKaif_s with the list already built.
        if (CheckFlag(ref main_flag)) return;

        TapSound();

        if(!calleditemApi)
        {
            calleditemApi = true;
            StartCoroutine( CallItemApi() );
        }
        else
        {
            OpenItemKaif_s();
        }


    }

    /// <summary>
    /// Fades the start window out, then opens the fail window if no owned item matches this mode,
    /// or the select window otherwise.
    /// </summary>
    private void OpenItemKaif_s()
    {
        start_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            start_win.gameObject.SetActive(false);
        });

        if (item_list.Count == 0)
        {
            OpenItemFailWin();
        }
        else
        {
            OpenItemSelectWin();
        }
    }


    //-----------------------------------------------------
    //クラウンスター回復
    //-----------------------------------------------------
    //クラウンスター回復の確認ウインドウ
    public void OpenCrownKaif()
    {
        if (CheckFlag(ref main_flag)) return;

        TapSound();

        start_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            start_win.gameObject.SetActive(false);
        });

        // Compares the balance against the server-side cost count. For example, with a cost of 5
        // and 3 stars, the fail window opens.
        if (crown_star_num < TotalDataManager.Instance.staminaRecoveryCostCount)
        {
            OpenCrownStarFailWin();

        }
        else
        {
            OpenCrownStarKaifWin();
        }

    }

    //クラウンスター回復の確認ウインドウ
    private void OpenCrownStarKaifWin()
    {
        // Preview of stamina after recovery: current plus maximum. In AP mode it is capped at 10;
        // for example, 2 + 10 = 12 is shown as 10. In IP mode no cap is applied.
        int remain_num = val_num + Val_Max_num;
        if(is_AP && remain_num > 10)
        {
            remain_num = 10;
        }

        kaif_crown_poss.text = crown_star_num.ToString();
        // Stars left after paying the cost.
        kaif_crown_remain.text = (crown_star_num - TotalDataManager.Instance.staminaRecoveryCostCount).ToString();
        kaif_crown_win_desc.text = "クラウンスター" + IFCode.ColorStartPink + TotalDataManager.Instance.staminaRecoveryCostCount + "個</color>を消費して\n" +
            item_name + "を" + IFCode.ColorStartPink + "全回復</color>しますか？";

        kaif_crown_val_name.text = item_name; 
        kaif_crown_val_poss.text = val_num + "/" + Val_Max_num;
        kaif_crown_val_remain.text = IFCode.ColorStartPink + string.Empty + remain_num + "</color>" + "/" + Val_Max_num;

        crown_kaif_win.gameObject.SetActive(true);
        crown_kaif_win.alpha = 0f;
        crown_kaif_win.DOFade(1f, 0.35f).SetDelay(0.3f).OnComplete(() =>
        {
            main_flag = false;
        });
    }

    /// <summary>
    /// Fades this window out while OpenStartWin fades the start window back in after its delay.
    /// </summary>
    public void CloseCrownKaifWin()
    {
        if (CheckFlag(ref main_flag)) return;

        //キャンセルSE
        CancelSound();

        crown_kaif_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            crown_kaif_win.gameObject.SetActive(false);
        });
        //最初のウインドウを開く
        OpenStartWin();
    }

    public void UseCrownKaif()
    {
        if (CheckFlag(ref main_flag)) return;

        TapSound();

        // Recovery type codes sent to the API: 2 is a crown recovery of IP, 3 a crown recovery of
        // AP, and UseItem sends 1. The lock stays held until CallRecoverApi opens the next window.
        int rec_type = 2;
        if (is_AP) rec_type = 3;

        StartCoroutine(CallRecoverApi(rec_type));

        crown_kaif_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            crown_kaif_win.gameObject.SetActive(false);
        });
    }

    //クラウンスター不足ウインドウ
    private void OpenCrownStarFailWin()
    {
        fail_crown_poss.text = crown_star_num.ToString();
        // Shows the balance as it would be after paying, which is negative here; for example, 3
        // stars and a cost of 5 show -2.
        fail_crown_remain.text = (crown_star_num - TotalDataManager.Instance.staminaRecoveryCostCount).ToString();
        fail_crown_win_desc.text = "クラウンスター" + IFCode.ColorStartPink + TotalDataManager.Instance.staminaRecoveryCostCount + "個</color>を消費して\n" +
            item_name + "を" + IFCode.ColorStartPink + "全回復</color>しますか？";

        crown_fail_win.gameObject.SetActive(true);
        crown_fail_win.alpha = 0f;
        crown_fail_win.DOFade(1f, 0.4f).SetDelay(0.3f).OnComplete(() =>
        {
            main_flag = false;
        });
    }

    public void CloseCrownFailWin()
    {
        if (CheckFlag(ref main_flag)) return;

        //キャンセルSE
        CancelSound();

        crown_fail_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            crown_fail_win.gameObject.SetActive(false);
        });
        //最初のウインドウを開く
        OpenStartWin();
    }

    /// <summary>
    /// Opens the shop and, in parallel, swaps the fail window back to the start window.
    /// </summary>
    public void OpenShopWin()
    {
        if (CheckFlag(ref main_flag)) return;

        TapSound();

        //ショップウインドウ
        ShopManager.Instance.Open();

        crown_fail_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            crown_fail_win.gameObject.SetActive(false);
        });

        //最初のウインドウを開く
        OpenStartWin();
    }


    //アイテム選択ウインドウ
    private void OpenItemSelectWin()
    {
        // Hides every slot first so slots filled by an earlier call don't stay visible.
        for(int i = 0; i<item_group.Length; i++)
        {
            item_group[i].SetActive(false);
        }

        int notabsnum = item_list.Count;
        // At most three items are shown, the first three in item_list. Each slot array must have
        // at least that many entries, because they are indexed by the same i.
        if(notabsnum > 3)
        {
            notabsnum = 3;
        }

        for(int i = 0; i<notabsnum; i++)
        {
            item_group[i].SetActive(true);

            select_item_name[i].text = item_list[i].item_name;
            select_item_desc[i].text = item_list[i].item_desc;
            select_item_frame[i].sprite = GetRearityFrame(item_list[i].rearity);
            select_item_img[i].sprite = V2ResourceManager.Instance.GetSprite(item_list[i].sprite_name);
            item_base_img[i].sprite = V2ResourceManager.Instance.GetSprite("item_base");

            string poss = item_list[i].item_poss.ToString();
            // Large counts are shortened; for example, 150 is shown as "99+".
            if (item_list[i].item_poss > 99)
            {
                poss = "99+";
            }

            select_item_poss[i].text = poss;

        }

        item_select_win.gameObject.SetActive(true);
        item_select_win.alpha = 0f;
        item_select_win.DOFade(1f, 0.4f).SetDelay(0.3f).OnComplete(() =>
        {
            main_flag = false;
        });

    }

    /// <summary>
    /// The index comes from the slot button and must be below the number of shown items, because
    /// OpenItemUseWin and UseItem read item_list at it.
    /// </summary>
    public void SelectItem(int index)
    {
        if (CheckFlag(ref main_flag)) return;

        TapSound();

        sel_item_index = index;

        item_select_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            item_select_win.gameObject.SetActive(false);
        });

        OpenItemUseWin();

    }

    public void CloseItemSelectWin()
    {
        if (CheckFlag(ref main_flag)) return;

        CancelSound();

        item_select_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            item_select_win.gameObject.SetActive(false);
        });

        OpenStartWin();
    }

    /// <summary>
    /// Rarity 2 gets the r frame and 3 gets the sr frame. Any other value, including 0 or 1, gets
    /// the n frame.
    /// </summary>
    private Sprite GetRearityFrame(int rarity)
    {

        switch (rarity)
        {
            case 2:
                return V2ResourceManager.Instance.GetSprite("item_icon_frame_r");
            case 3:
                return V2ResourceManager.Instance.GetSprite("item_icon_frame_sr");
            default:
                return V2ResourceManager.Instance.GetSprite("item_icon_frame_n");
        }
    }


    private void OpenItemUseWin()
    {
        // Preview of stamina after using the item, capped at 10 only in AP mode. For example, AP 4
        // with an item worth 3 shows 7, and AP 9 with 3 shows 10.
        int remain_num = val_num + item_list[sel_item_index].item_use_value;
        if (is_AP && remain_num > 10)
        {
            remain_num = 10;
        }

        kaif_item_poss.text = item_list[sel_item_index].item_poss.ToString();
        // Owned count after one use.
        kaif_item_remain.text = (item_list[sel_item_index].item_poss - 1).ToString();
        kaif_item_win_desc.text = IFCode.ColorStartPink + string.Empty + item_list[sel_item_index].item_name + "</color>を消費して\n" +
           item_name + "を" + IFCode.ColorStartPink + string.Empty + item_list[sel_item_index].item_use_value + "</color>回復しますか？";

        kaif_item_item_name.text = item_list[sel_item_index].item_name;
        kaif_item_val_name.text = item_name;
        kaif_item_val_poss.text = val_num + "/" + Val_Max_num;
        kaif_item_val_remain.text = IFCode.ColorStartPink + string.Empty + remain_num + "</color>" + "/" + Val_Max_num;

        kaif_item_frame_img.sprite = GetRearityFrame(item_list[sel_item_index].rearity); 
        kaif_item_img.sprite = V2ResourceManager.Instance.GetSprite(item_list[sel_item_index].sprite_name);

        item_kaif_win.gameObject.SetActive(true);
        item_kaif_win.alpha = 0f;
        item_kaif_win.DOFade(1f, 0.4f).SetDelay(0.3f).OnComplete(() =>
        {
            main_flag = false;
        });
    }

    public void UseItem()
    {
        if (CheckFlag(ref main_flag)) return;

        TapSound();

        int rec_type = 1;
        // Uses exactly one of the selected item, sent as recovery type 1.
        StartCoroutine(CallRecoverApi(rec_type,  item_list[sel_item_index].item_id,1));

        item_kaif_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            item_kaif_win.gameObject.SetActive(false);
        });


    }

    /// <summary>
    /// Returns to the select window, which is rebuilt from the same item_list, so owned counts are
    /// unchanged.
    /// </summary>
    public void CloseItemUseWin()
    {
        if (CheckFlag(ref main_flag)) return;

        CancelSound();

        item_kaif_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            item_kaif_win.gameObject.SetActive(false);
        });

        OpenItemSelectWin();
    }


    /// <summary>
    /// Reached when item_list is empty. Its close button returns to the start window.
    /// </summary>
    private void OpenItemFailWin()
    {
        item_fail_win.gameObject.SetActive(true);
        item_fail_win.alpha = 0f;
        item_fail_win.DOFade(1f, 0.4f).SetDelay(0.3f).OnComplete(() =>
        {
            main_flag = false;
        });

    }

    public void CloseItemFailWin()
    {
        if (CheckFlag(ref main_flag)) return;

        //キャンセルSE
        CancelSound();

        item_fail_win.DOFade(0f, 0.4f).OnComplete(() =>
        {
            item_fail_win.gameObject.SetActive(false);
        });
        //最初のウインドウを開く
        OpenStartWin();
    }

    //--------------------------------------------------------------
    //API呼び出し
    //--------------------------------------------------------------
    IEnumerator CallRecoverApi(int type, int item_id = 0, int item_count = 0)
    {
        // After the recovery coroutine finishes, ErrorManager's code decides the next step: 0
        // opens the end window, 20002 opens a dialog, and any other value returns to the start
        // window.
        yield return StartCoroutine(TotalDataManager.Instance.CallAPI.CallStaminaRecoveryAPI(type,item_id,item_count));
        if (ErrorManager.Instance.APIErrorCode != 0)
        {

            if (ErrorManager.Instance.APIErrorCode == 20002)
            {
                //既に最大値です
                ErrorWinInfo info = new ErrorWinInfo(false);
                info.wintext = item_name + "はすでに最大値です。";
                info.Button1Text = "はい";
                info.Button1IsPink = true;
                // The lock is still held from UseItem or UseCrownKaif, so it must be cleared first
                // or CloseWin's CheckFlag would return without closing. The modal then closes with
                // the cancel sound and never goes Home.
                info.func1 = () =>
                {
                    main_flag = false;
                    CloseWin(true,false);//キャンセルSEにしたいのでtrue
                };

                ErrorManager.Instance.InstanceWindow().SetWindow(info);
            }
            else
            {
                OpenStartWin();
            }

        }
        else
        {
            OpenEndWin();

        }

    }

    /// <summary>
    /// Shows the success message. The rank refresh runs only when a rank controller was passed to
    /// the initializer; Unity's object check also treats a destroyed one as absent.
    /// </summary>
    private void OpenEndWin()
    {
        end_win_text.text = item_name + "を回復しました！";
        end_win.gameObject.SetActive(true);
        end_win.alpha = 0f;
        end_win.DOFade(1f, 0.4f).SetDelay(0.3f).OnComplete(() =>
        {
            main_flag = false;
        });
        //ユーザーランク更新
        if (rank_controller)
        {
            StartCoroutine(rank_controller.UpdateUserRankShortNotCallAPI());
        }
    }

    //終了
    public void CloseEndWin()
    {
        // Closes with the tap sound and never loads Home, whatever go_home was.
        CloseWin(false, false);
    }

}
