/*
 * Shows the outcome of a scout draw. OpenDisplayer reads the drawn card IDs, rarities and new
 * flags from the GachaResultInfo data into character icons, then re-initializes the trailing scout
 * buttons so the player can draw again. card_uid_st keeps the drawn IDs so that TapKyara can open
 * card details. Load builds a present list from a group ID, and OpenPresentPopup shows it with
 * every scout button and the close action disabled until the popup's callback restores them. In
 * tutorial mode the buttons stay hidden, closing is blocked for 1.1 s while a guide dialogue
 * opens, and closing offers a prologue choice instead of hiding the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// スカウトガチャ結果表示
public class ScoutGachaResultDisplayer : MonoBehaviour {
    /// <summary>
    /// Filled from the end of the array: when fewer tab records are given than there are slots, the
    /// leading slots stay hidden.
    /// </summary>
    [SerializeField] private ScoutButton[] scout_gacha_buttons;
    [SerializeField] private HorizontalLayoutGroup button_layout;
    [SerializeField] private Image[] kyara_images;  // ガチャ結果のキャラクター画像
    [SerializeField] private Image displayer_bg;

    [SerializeField] private GameObject close_button;    // 閉じるボタン
    [SerializeField] private GameObject rank_view;

    /// <summary>
    /// One entry per drawn card, in draw order. It is rebuilt by SetKyaraSprites and indexed by
    /// TapKyara.
    /// </summary>
    private int[] card_uid_st;  //カードの一時保存(このウィンドウを閉じたら0に戻す)

    [SerializeField] private ScoutPresentsPopup presentsPopup;
    /// <summary>
    /// Set when Load gets no group ID or an empty group, which makes OpenPresentPopup return
    /// without opening anything.
    /// </summary>
    private bool isPresentsCanceled = false;
    private bool isTutorial = false;


    [SerializeField] private MissionAwardItem itemTemplate;
    [SerializeField] private Transform itemContent;

    [SerializeField] private CardDetailManager card_detail;
    [SerializeField] private GameObject card_detail_group;

    /// <summary>
    /// Gates CloseWin. It is cleared during the tutorial wait, while the present popup is open, and
    /// on the first close tap, so a repeated tap cannot run the close logic twice.
    /// </summary>
    bool buttonInteractable = true;
    
    /// <summary>
    /// Present lines are numbered from 1 up to the group's count, so the loop requests each number
    /// in turn. Example: a group with 3 lines makes three MissionAwardItem copies under
    /// itemContent.
    /// </summary>
    public void Load(int? presentsGroupID = null)
    {
        if (presentsGroupID == null)
        {
            isPresentsCanceled = true;
            return;
        }

        int totalItemLinesOfPresents =
            fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Presents.GetCountByGroupID(presentsGroupID.Value);
        if(totalItemLinesOfPresents <= 0)
        {
            isPresentsCanceled = true;
            return;
        }

        for (int i = 1; i <= totalItemLinesOfPresents; i++)
        {
            Data.MST_Present_TableLineData lineData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Presents.GetDataByGroupIDAndNo(presentsGroupID.Value, i);
            // Each copy is placed at the world origin under itemContent, then its local z is
            // zeroed while x and y are kept, keeping it in the UI plane.
            MissionAwardItem thisItem = (Instantiate(itemTemplate, Vector3.zero, Quaternion.identity, itemContent)).GetComponent<MissionAwardItem>();
            thisItem.gameObject.SetActive(true);
            thisItem.transform.localPosition = new Vector3(thisItem.transform.localPosition.x, thisItem.transform.localPosition.y, 0);

            // The icon, name and frame all derive from the line's target ID. The frame name uses
            // the lowercased rarity name returned by IFCode.GetCardRarity.
            string img_name = "item_icon_illust_" + lineData.GetTargetID();
            string item_name = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.Take("ItemTableData", "ItemName", lineData.GetTargetID().ToString());
            int item_rare_code = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemTableData", "Rarity", lineData.GetTargetID().ToString());
            string item_frame_name = "item_icon_frame_" + IFCode.GetCardRarity(item_rare_code).ToLower();

            thisItem.DataSet(item_name, img_name, item_frame_name, lineData.GetTargetCount());
        }

    }

    /// <summary>ガチャ結果を表示する</summary>
    public void OpenDisplayer( ScoutSceneManager.TabButton[] button, bool isTut )
    {
        isTutorial = isTut;
        this.gameObject.SetActive( true );
        if( displayer_bg ){
            displayer_bg.gameObject.SetActive( true );
        }

        // Runs before the tutorial branch, so the drawn cards are shown in the tutorial as well.
        SetKyaraSprites();

        int button_num = scout_gacha_buttons.Length;
        // All buttons are hidden first; only the ones that Initialize later re-shows in its fade
        // callback become visible again.
        for( int i = 0; i < button_num; i++ ){
            if( scout_gacha_buttons[i] != null ){
                scout_gacha_buttons[i].gameObject.SetActive( false );
            }
        }

        if (isTutorial)
        {
            close_button.SetActive(false);
            rank_view.SetActive(false);
            buttonInteractable = false;
            StartCoroutine(WaitOpenSensei());
            return;
        }

        if( button == null ){ return; }


        int on_active_button_num = button.Length;
        ResizeLayout( on_active_button_num );

        // Records map to the rightmost slots. With 4 slots and 2 records the difference is 2, so
        // slots 2 and 3 get records 0 and 1 with indexes 0 and 1, which gives fade delays of 0.2 s
        // and 0.4 s. button.Length must not exceed the slot count.
        int button_num_diff = button_num - on_active_button_num;

        int button_info_st_num = 0;
        for( int i = button_num_diff; i < scout_gacha_buttons.Length; i++ ){
            if( scout_gacha_buttons[i] != null ){
                scout_gacha_buttons[i].Initialize( button[button_info_st_num], button_info_st_num );

                // Advances only for non-null slots, so each null slot in range leaves one record
                // at the end unused.
                button_info_st_num += 1;
            }
        }
    }

    public void OpenPresentPopup()
    {
        if (isPresentsCanceled) { return;  }

        // Disabling first keeps scout button taps and CloseWin out while the popup is open; the
        // close callback restores both.
        SetButtonInteractable(false);
        presentsPopup.Open(() => {
            SetButtonInteractable(true);
        });
    }

    private void SetButtonInteractable( bool interactable )
    {
        foreach (var button in scout_gacha_buttons){
            if (button == null) { continue; }
            button.Interactable = interactable;
        }
        buttonInteractable = interactable;
    }

    public void CloseWin()
    {
        if (!buttonInteractable){ return; }
        buttonInteractable = false;
        
        V2Load.V2ResourceManager.Instance.GetObject("tap_small_se", (UnityEngine.Object obj) => {
            AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj);
        });


        // In the tutorial, closing does not hide the window. It opens a two-button dialog labelled
        // with and without voice, and both choices start story 0 through GoToStorySceneByIDandNo,
        // differing only in the third argument: 1 for button 1, 0 for button 2.
        if (isTutorial)
        {
            ErrorWinInfo errorWin = new ErrorWinInfo(false);

            errorWin.func2 = () => {
                StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.GoToStorySceneByIDandNo(0, 2, 0, 0));
            };
            errorWin.func1 = () => {
                StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.GoToStorySceneByIDandNo(0, 2, 1, 0));
            };
            errorWin.wintext = "これからプロローグを再生します";
            errorWin.Button2Text = "ボイスあり";
            errorWin.Button2IsPink = true;
            errorWin.Button1Text = "ボイスなし";
            errorWin.Button1IsPink = false;
            errorWin.Button2IsActive = true;
            errorWin.titleText = "プロローグ";

            fentaNor.SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindow().SetWindow(errorWin);
        }
        else
        {
            this.gameObject.SetActive(false);
            if (displayer_bg)
            {
                displayer_bg.gameObject.SetActive(false);
            }
        }

    }

    // スカウトボタンの数に応じてレイアウトを調整する
    private void ResizeLayout( int buttons_num ){
        // Spacing tightens as the button count drops so the shown buttons sit together; four or
        // more buttons, or none, use zero spacing.
        switch( buttons_num ){
        case 1:
            button_layout.spacing = -410f;
            break;
        case 2:
            button_layout.spacing = -190f;
            break;
        case 3:
            button_layout.spacing = -40f;
            break;
        default:
            button_layout.spacing = 0;
            break;
        }
    }

    // ガチャ結果の表示用キャラクター画像をセットする
    private void SetKyaraSprites(){
        // Re-shows the card detail group if something has hidden it, before the icons are filled.
        if( !card_detail_group.gameObject.activeSelf ){
            card_detail_group.gameObject.SetActive(true);
        }
        displayer_bg.sprite = fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite( "gacha_scout_result_bg" );

        Data.TotalDataTake take = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;

        // IDs are stored for every result, even beyond kyara_images.Length, so card_uid_st always
        // has result_count entries.
        int result_count = take.TakeInt( "GachaResultInfo", "ResultCount" );

        this.card_uid_st = new int[result_count];

        for( int i = 0; i < result_count; i++ ) {
            int card_id = take.TakeInt( "GachaResultInfo", "CardID", i.ToString() );
            int card_rarity = take.TakeInt( "CardTableData", "Rarity", card_id.ToString() );

            this.card_uid_st[i] = card_id;
            if (i < this.kyara_images.Length && this.kyara_images[i] != null) {
                this.kyara_images[i].gameObject.SetActive(true);
                this.kyara_images[i].sprite = fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + card_id);

                int new_flag = take.TakeInt("GachaResultInfo", "NewFlag", i.ToString());
                if(new_flag == 1)
                {
                    // Each icon expects child 0 to be the rarity frame and child 1 the new marker,
                    // so the prefab must keep this child order.
                    Transform newCrown = this.kyara_images[i].transform.GetChild(1);
                    if (newCrown)
                    {
                        newCrown.gameObject.SetActive(true);

                    }
                }

                Transform frame = this.kyara_images[i].transform.GetChild(0);
                if (frame){
                    Image frameImage = frame.GetComponent<Image>();
                    if (frameImage){
                        frameImage.sprite = this.GetRearityFrame(card_rarity);
                        frameImage.gameObject.SetActive(true);
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Rarity codes 2 to 4 map to the R, SR and SSR frames. Any other value, including unknown
    /// codes, falls back to the N frame.
    /// </summary>
    private Sprite GetRearityFrame( int rarity ){
        switch( rarity ) {
        case 2://R
            return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite( "card_frame_r" );
        case 3://SR
            return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite( "card_frame_sr" );
        case 4://SSR
            return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite( "card_frame_ssr" );
        default://N
            return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite( "card_frame_n" );
        }
    }

    // キャラカード押してキャラクター詳細開く
    public void TapKyara( int index ) {
        // Only the upper bound is checked, so callers must pass a non-negative index and call this
        // only after a result has been shown.
        if( index >= card_uid_st.Length){
            return;
        }
        Debug.LogWarning( card_uid_st[index] );
        card_detail.ShowCardDetailByUID( card_uid_st[index] );
    }

    private IEnumerator WaitOpenSensei()
    {
        // Close stays blocked for 1.1 s, and the guide dialogue opens only after that wait.
        yield return new WaitForSeconds(1.1f);

        buttonInteractable = true;
        OpenSenseiHelp();
    }

    private void OpenSenseiHelp()
    {
        // Three lines are queued in order, each pairing a text with an image name and a voice clip
        // name, then handed to the dialogue controller singleton.
        List<KyaraDialogueInfo> kyara_dialogue_infos = new List<KyaraDialogueInfo>();

        KyaraDialogueInfo kyara_dialogue_info;


        kyara_dialogue_info = new KyaraDialogueInfo();
        kyara_dialogue_info.kyara_serifu  = "おー、さすが特待生だ、\nゴロッゴロした原石たちを\nスカウトしてきたな";
        kyara_dialogue_info.kyara_img_name = "tutorial_chara_6";
        kyara_dialogue_info.kyara_audio_name = "alt_voice_chara_30_5";
        kyara_dialogue_infos.Add(kyara_dialogue_info);

        kyara_dialogue_info.kyara_serifu = "生徒たちを育成すると\n特別な" + IFCode.ColorStartPink + "オフレコストーリー" + "</color>も\n解放されるってわけだ";
        kyara_dialogue_info.kyara_img_name = "tutorial_chara_6";
        kyara_dialogue_info.kyara_audio_name = "alt_voice_chara_30_11";
        kyara_dialogue_infos.Add(kyara_dialogue_info);

        kyara_dialogue_info.kyara_serifu  = "まずは、入学式に行ってきな\n原石たちが今か今かと\n特待生を待ってるぜ";
        kyara_dialogue_info.kyara_img_name = "tutorial_chara_3";
        kyara_dialogue_info.kyara_audio_name = "alt_voice_chara_30_4";
        kyara_dialogue_infos.Add(kyara_dialogue_info);


        fentaNor.SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize( kyara_dialogue_infos, null);
    }
}
