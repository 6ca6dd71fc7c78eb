/*
 * Serves as a single modal for several scout prompts, reconfigured on each use. openConfirmWindow,
 * OpenDorm and OpenLackStar each fill the title, body and counts, switch on their own set of
 * buttons, position the window, and call openWin to pop it in with a fade and scale tween. Only
 * the confirmation layout shows the low-end toggle. Its state is loaded from the PlayerPrefs key
 * low_end and written back on Close only if the player changed it. Close reverses the tween and
 * deactivates the object when the scale-down ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

//スカウトの確認ウィンドウ
public class ScoutPopUpWindow : MonoBehaviour
{
    public enum OpenType : int
    {
        Confirmation,

        DormOver,
    }

    [SerializeField] private GameObject pnl_Common;  //ウィンドウ 
    [SerializeField] private Text title;               //ウィンドウタイトル 
    [SerializeField] private Text desk;                //ウィンドウ説明文
    [SerializeField] private Text poss_value;          //使用前
    [SerializeField] private Text remain_value;        //使用後
    [SerializeField] private GameObject btn_cancel;    //キャンセルボタン
    [SerializeField] private GameObject btn_goDorm;    //脱出ボタン
    [SerializeField] private GameObject btn_No;        //否定ボタン
    [SerializeField] private GameObject btn_Yes;       //承認ボタン
    [SerializeField] private GameObject btn_goto_shop;       //ショップボタン
    [SerializeField] private Image item_img;       //アイテム画像
    [SerializeField] private Image star_type_img;
    /// <summary>
    /// Element 0 is the badge for code 4 and element 1 the badge for code 5 in GetItemName.
    /// </summary>
    [SerializeField] private Sprite[] star_type_sprite;

    [SerializeField] private GameObject low_end_group;
    [SerializeField] private GameObject low_end_check_true;
    [SerializeField] private Text low_end_check_text;

    [SerializeField] private Text money_text_name;

    [SerializeField] private GameObject win_group;

    /// <summary>
    /// Set by the toggle handler; tells Close to persist isLowEnd.
    /// </summary>
    private bool settingChanged;  // LE

    private bool isLowEnd;

    private readonly Vector3 win_pos_standard = Vector3.zero;
    /// <summary>
    /// Layouts that hide the low-end group move the window 20 units down, while the confirmation
    /// layout stays at the origin.
    /// </summary>
    private readonly Vector3 win_pos_nolowend = new Vector3(0,-20,0);

    /// <summary>
    /// The toggle label is 65% opaque black when off and fully opaque pink when on.
    /// </summary>
    private readonly Color normal_text_color = new Color(0.0f, 0.0f, 0.0f, 0.65f);
    private readonly Color select_text_color = new Color(1f,0.157f,0.63f,1f);

    /// <summary>
    /// Besides returning a label, this hides star_type_img and shows it again with the matching
    /// sprite only for codes 4 and 5. Calling it therefore also resets the badge, and unknown codes
    /// return an empty string.
    /// </summary>
    private string GetItemName( int type ){
        star_type_img.gameObject.SetActive(false);
        switch( type ){
        case 1: return "ピース";
        case 2: return "ピース";
        case 3: return "クラウンスター";
        case 4:
            star_type_img.sprite=star_type_sprite[0];
            star_type_img.gameObject.SetActive(true);
            return "有償クラウンスター";

        case 5:
            star_type_img.sprite=star_type_sprite[1];
            star_type_img.gameObject.SetActive(true);
            return "無償クラウンスター";

        case 6: return "チケット";
        default: return string.Empty;
        }
    }

    /// <summary>
    /// Codes 3 to 5 all share one name here for the balance label, while GetItemName keeps them
    /// apart in the body text.
    /// </summary>
    private string GetItemName2(int type)
    {
        switch (type)
        {
            case 1: return "ピース";
            case 2: return "ピース";
            case 3: return "クラウンスター";
            case 4: return "クラウンスター";
            case 5: return "クラウンスター";
            case 6: return "チケット";
            default: return string.Empty;
        }
    }

    /// <summary>確認用ウィンドウを開く</summary>
    public void openConfirmWindow( int itemType, int itemCount, int beforeItemCount, int afterItemCount, int getCount, Sprite itemSprite ) {
        gameObject.SetActive( true );

        title.text = "確認";
        // Example: itemCount 10 and getCount 10 produce a sentence about using 10 of the item for
        // a 10-person scout, with the item count shown in pink.
        desk.text = GetItemName(itemType) + "を " + IFCode.ColorStartPink + itemCount + "個" + "</color>使って\n" + getCount + "人スカウトを行います";

        money_text_name.text = GetItemName2(itemType);
        poss_value.text = beforeItemCount.ToString();
        remain_value.text = IFCode.ColorStartPink + (afterItemCount).ToString() + "</color>";

        item_img.sprite = itemSprite;

        btn_cancel.SetActive( false );
        btn_goto_shop.SetActive(false);
        btn_goDorm.SetActive( false );

        btn_No.SetActive( true );
        btn_Yes.SetActive( true );

        win_group.transform.localPosition = win_pos_standard;


        // Only this layout shows the low-end group, and CheckLowEndSetting then syncs the toggle
        // with the saved value.
        low_end_group.SetActive(true);

        CheckLowEndSetting();

        openWin();
    }

    /// <summary>学生寮がいっぱい警告ウィンドウをひらく</summary>
    public void OpenDorm( int scoutnum, int scoutLimit ) {
        gameObject.SetActive( true );

        title.text = "入寮上限";
        desk.text = "学生寮が入寮上限に達しています\n\n" + IFCode.ColorStartPink + scoutnum + "</color> / " + scoutLimit;

        btn_cancel.SetActive( true );
        btn_goto_shop.SetActive(false);
        btn_goDorm.SetActive( true );

        btn_No.SetActive( false );
        btn_Yes.SetActive( false );

        low_end_group.SetActive(false);

        win_group.transform.localPosition = win_pos_nolowend;

        openWin();
    }

    /// <summary>ガチャアイテムが足りなかったときのウィンドウをひらく</summary>
    public void OpenLackStar(int itemType, int beforeItemCount, int afterItemCount, Sprite itemSprite )
    {
        gameObject.SetActive( true );

        title.text = "不足";
        desk.text = "スカウトに必要な" + GetItemName( itemType ) + "が不足しています\nショップへ行きますか？";

        money_text_name.text = GetItemName2(itemType);

        poss_value.text = beforeItemCount.ToString();
        remain_value.text = IFCode.ColorStartPink + (afterItemCount).ToString() + "</color>";

        btn_cancel.SetActive(true);
        btn_goto_shop.SetActive(true);
        btn_goDorm.SetActive(false);
        btn_No.SetActive(false);
        btn_Yes.SetActive(false);
        item_img.sprite = itemSprite;

        low_end_group.SetActive(false);

        win_group.transform.localPosition = win_pos_nolowend;

        openWin();
    }

    private void openWin(){
        item_img.SetNativeSize();
        // The scale is reset to zero on every open so the 0.3 s DOScale always grows from nothing,
        // while this object's own Image fades to 0.65 alpha.
        pnl_Common.transform.localScale = Vector3.zero;
        GetComponent<Image>().DOFade(0.65f, 0.3f);
        pnl_Common.transform.DOScale(Vector3.one, 0.3f);
    }
    
    //閉じる
    public void Close(bool is_cancel)
    {

        // The setting is saved before the close animation starts, and only if the toggle was
        // tapped.
        if (settingChanged)
        {
            SaveLowEnd();
        }

        if (is_cancel)
        {
            V2Load.V2ResourceManager.Instance.GetObject("cancel_se", (UnityEngine.Object obj) => {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj);
            });
        }

        GetComponent<Image>().DOFade(0, 0.3f);
        // Deactivation waits until the 0.3 s scale-down finishes.
        pnl_Common.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    //LEの効果の確認必要か取得
    private void CheckLowEndSetting()
    {
        // GetInt returns 0 when the key is missing, so the default is off and only a stored 1
        // turns it on.
        int le_code = PlayerPrefs.GetInt("low_end");

        if (le_code == 1)
        {
            isLowEnd = true;

        }

        ChangeToggle();

    }

    // LEをオンにするかどうか
    private void ChangeToggle()
    {
        if (isLowEnd)
        {
            low_end_check_text.color = select_text_color;
            low_end_check_true.SetActive(true);

        }
        else
        {
            low_end_check_text.color = normal_text_color;
            low_end_check_true.SetActive(false);
        }
    }

    /// <summary>
    /// Flips isLowEnd and refreshes the toggle visuals; nothing is written until Close.
    /// </summary>
    public void EndLowEffectToggle()
    {
        settingChanged = true;

        if (isLowEnd)
        {
            isLowEnd = false;
        }
        else
        {
            isLowEnd = true;
        }

        ChangeToggle();

    }

    // 設定をセーブする
    private void SaveLowEnd()
    {
        // Stored as 1 for on and 0 for off, the same encoding that CheckLowEndSetting reads.
        int value = 0;
        if(isLowEnd)
        {
            value = 1;
        }

        PlayerPrefs.SetInt("low_end", value);
        PlayerPrefs.Save();
    }
}
