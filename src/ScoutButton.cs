/*
 * Runs one scout tab button. Initialize fades the button out, and only when that fade completes
 * does it swap sprites, icons and digit images from a TabButton record. It then applies or clears
 * a shared material according to isActive and fades back in after a delay staggered by index.
 * SetNum runs inside that same callback after isPurple is set, because it picks the purple or blue
 * digit set from that flag. While enabled, badthing copies the button image's alpha into the
 * material's _Alpha float every frame. OnBtnTap is gated by Interactable and forwards Index to
 * ScoutSceneManager.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
 
public class ScoutButton : MonoBehaviour {

    /// <summary>
    /// Position passed to Initialize and sent back through TapScoutButton on tap, so the manager
    /// knows which tab was chosen.
    /// </summary>
    public int Index;

    [SerializeField] private Button this_button;
    [SerializeField] private Image button_img;
    [SerializeField] private Image detail_img;
    [SerializeField] private Material material;
    /// <summary>
    /// Two digit slots for scout_num: element 0 holds the leading digit, and element 1 is hidden
    /// for single-digit values.
    /// </summary>
    [SerializeField] private Image[] top_num_img;
    [SerializeField] private Image hito_moji_img;
    [SerializeField] private Image money_icon_img;
    [SerializeField] private Image yushou_kimit_img;
    /// <summary>
    /// Four digit slots for cost_count: element 0 holds the leading digit and each higher index the
    /// next digit.
    /// </summary>
    [SerializeField] private Image[] bot_num;
    [SerializeField] private CanvasGroup button_canvas_group;

    /// <summary>
    /// Index 0 is the normal background and index 1 the one used when limit_count is positive;
    /// hito_sprites uses the same indexing.
    /// </summary>
    [SerializeField] private Sprite[] button_images;
    /// <summary>
    /// Digit sprite tables indexed by the digit's value, so each needs entries for 0 through 9.
    /// </summary>
    [SerializeField] private Sprite[] purple_num;
    [SerializeField] private Sprite[] blue_num;
    [SerializeField] private Sprite[] hito_sprites;

    /// <summary>
    /// Written inside Initialize's fade callback and read by SetNum to choose purple_num or
    /// blue_num.
    /// </summary>
    bool isPurple = false;

    // 動作中かどうか
    public bool Interactable { get; set; }

    /// <summary>初期化</summary>
    public void Initialize(ScoutSceneManager.TabButton info, int index) {

        // バッファボタンをおしたらSetActive false になるように
        if ( (object)info == null ) { gameObject.SetActive( false ); return; }

        Debug.Log("info.scout_num.ToString():" + info.scout_num.ToString());

        Index = index;

        Interactable = true;

        // Killing earlier tweens first stops a previous Initialize's fade-in or completion
        // callback from running over this one when the button is re-initialized quickly.
        button_canvas_group.DOKill( false );
        button_img.DOKill( false );
        button_img.DOFade( 0, 0.2f );
        // All visual setup waits for this 0.2 s fade-out to complete. If Reset or a later
        // Initialize kills the tween first, the callback never runs.
        button_canvas_group.DOFade(0, 0.2f).OnComplete(() => {
            button_img.sprite = info.sprite;
            // Alpha starts at 0 so the delayed fade-in at the end begins from invisible.
            button_img.color = new Color(1, 1, 1, 0);
            this.gameObject.SetActive(true);
            if (info.detail_spr)
            {
                detail_img.gameObject.SetActive(true);
                detail_img.sprite = info.detail_spr;
            }
            else
                detail_img.gameObject.SetActive(false);
            if(info.cost_type_code == 4)
            {
                yushou_kimit_img.gameObject.SetActive(true);
            }
            else
            {
                yushou_kimit_img.gameObject.SetActive(false);
            }
            // A positive limit_count selects the purple variant (index 1) for background, label
            // and digits. Zero or negative selects index 0 and blue digits.
            if(info.limit_count > 0)
            {
                isPurple = true;
                button_img.sprite = button_images[1];
                hito_moji_img.sprite = hito_sprites[1];
            }
            else
            {
                isPurple = false;
                button_img.sprite = button_images[0];
                hito_moji_img.sprite = hito_sprites[0];
            }

            // Cost type 6 looks its icon up by cost_id; every other type is looked up by the cost
            // type code itself.
            if( info.cost_type_code == 6 ){
                money_icon_img.sprite = ScoutSceneManager.Instance.GetGachaTicketSprite(info.cost_id);
            }else{
                money_icon_img.sprite = ScoutSceneManager.Instance.GetGachaItemSprite( info.cost_type_code ); // スカウトアイテム
            }
            money_icon_img.SetNativeSize();

            SetNum(info);
            // An inactive tab gets the serialized material on every visible image and a
            // non-interactable Button, while an active tab sets them back to null. Interactable
            // stays true in both cases, so only the Button component blocks clicks.
            if (!info.isActive)//isActiveがfalseだったとき
            {
                Debug.Log("button inactive");
                button_img.material = material;
                detail_img.material = material;
                for(int i = 0; i < top_num_img.Length; i++)
                {
                    top_num_img[i].material = material;
                }
                for(int i = 0; i < bot_num.Length; i++)
                {
                    bot_num[i].material = material;
                }
                hito_moji_img.material = material;
                yushou_kimit_img.material = material;
                this_button.interactable = false;
            }
            else
            {
                Debug.Log("button active");
                button_img.material = null;
                detail_img.material = null;
                for (int i = 0; i < top_num_img.Length; i++)
                {
                    top_num_img[i].material = null;
                }
                for (int i = 0; i < bot_num.Length; i++)
                {
                    bot_num[i].material = null;
                }
                hito_moji_img.material = null;
                yushou_kimit_img.material = null;
                this_button.interactable = true;
            }
            // The delay grows with index: index 0 waits 0.2 s and index 2 waits 0.6 s, so the
            // buttons appear one after another. Both the image and the canvas group fade over 1 s.
            button_img.DOFade(1, 1f).SetDelay((index+1)*0.2f);
            button_canvas_group.DOFade(1, 1f).SetDelay((index + 1) * 0.2f);
            
        });
        
    }
    /// <summary>
    /// Each enable starts a new badthing loop. Unity stops the object's coroutines when it is
    /// deactivated, so repeated enables do not stack loops.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(badthing());
    }
    /// <summary>
    /// Turns scout_num and cost_count into per-digit sprites by reading the characters of their
    /// decimal strings. Example: cost_count 250 gives "250"; the &gt;= 100 and &gt;= 10 tests
    /// enable bot_num[2] and bot_num[1], which yields bot_num[0]=2, bot_num[1]=5 and bot_num[2]=0.
    /// Only two top slots and four bottom slots exist, so at most the first two and first four
    /// digits are drawn.
    /// </summary>
    void SetNum(ScoutSceneManager.TabButton info)
    {
        Debug.Log("info.scout_num.ToString():" + info.scout_num.ToString());
        if (isPurple)
        {
            string str1 = (info.scout_num).ToString();
            if (info.scout_num >= 10)
            {
                top_num_img[0].gameObject.SetActive(true);
                top_num_img[1].gameObject.SetActive(true);
                top_num_img[0].sprite = purple_num[(int)char.GetNumericValue(str1[0])];
                top_num_img[1].sprite = purple_num[(int)char.GetNumericValue(str1[1])];
            }
            else
            {
                top_num_img[1].gameObject.SetActive(false);
                top_num_img[0].sprite = purple_num[(int)char.GetNumericValue(str1[0])];
            }

            string str2 = (info.cost_count).ToString();

            // All four cost slots are reset first and then re-enabled from the highest threshold
            // down, so a short number shown after a long one leaves no stale digits.
            bot_num[0].gameObject.SetActive(true);
            bot_num[1].gameObject.SetActive(false);
            bot_num[2].gameObject.SetActive(false);
            bot_num[3].gameObject.SetActive(false);

            if (info.cost_count >= 1000)
            {
                bot_num[3].gameObject.SetActive(true);
                bot_num[3].sprite = purple_num[(int)char.GetNumericValue(str2[3])];
            }
            if (info.cost_count >= 100)
            {
                bot_num[2].gameObject.SetActive(true);
                bot_num[2].sprite = purple_num[(int)char.GetNumericValue(str2[2])];
            }
            if (info.cost_count >= 10)
            {
                bot_num[1].gameObject.SetActive(true);
                bot_num[1].sprite = purple_num[(int)char.GetNumericValue(str2[1])];
            }
            bot_num[0].sprite = purple_num[(int)char.GetNumericValue(str2[0])];
        }
        else
        {
            string str1 = (info.scout_num).ToString();
            if (info.scout_num >= 10)
            {
                top_num_img[0].gameObject.SetActive(true);
                top_num_img[1].gameObject.SetActive(true);
                top_num_img[0].sprite = blue_num[(int)char.GetNumericValue(str1[0])];
                top_num_img[1].sprite = blue_num[(int)char.GetNumericValue(str1[1])];
            }
            else
            {
                top_num_img[1].gameObject.SetActive(false);
                Debug.Log("str1[0]：" + str1[0]);
                Debug.Log("(int)char.GetNumericValue(str1[0]：" + (int)char.GetNumericValue(str1[0]));
                Debug.Log("blue_num[(int)char.GetNumericValue(str1[0])]：" + blue_num[(int)char.GetNumericValue(str1[0])]);
                top_num_img[0].sprite = blue_num[(int)char.GetNumericValue(str1[0])];
            }

            string str2 = (info.cost_count).ToString();
            
            bot_num[0].gameObject.SetActive(true);
            bot_num[1].gameObject.SetActive(false);
            bot_num[2].gameObject.SetActive(false);
            bot_num[3].gameObject.SetActive(false);

            if (info.cost_count >= 1000)
            {
                bot_num[3].gameObject.SetActive(true);
                bot_num[3].sprite = blue_num[(int)char.GetNumericValue(str2[3])];
            }
            if (info.cost_count >= 100)
            {
                bot_num[2].gameObject.SetActive(true);
                bot_num[2].sprite = blue_num[(int)char.GetNumericValue(str2[2])];
            }
            if (info.cost_count >= 10)
            {
                bot_num[1].gameObject.SetActive(true);
                bot_num[1].sprite = blue_num[(int)char.GetNumericValue(str2[1])];
            }
            bot_num[0].sprite = blue_num[(int)char.GetNumericValue(str2[0])];
        }

       
        // Native size is applied to all six slots, including hidden ones, so each digit image
        // matches its sprite's pixel size.
        top_num_img[0].SetNativeSize();
        top_num_img[1].SetNativeSize();
        bot_num[0].SetNativeSize();
        bot_num[1].SetNativeSize();
        bot_num[2].SetNativeSize();
        bot_num[3].SetNativeSize();
    }

    /// <summary>リセット</summary>
    public void Reset() {
        // Kills the tweens without completing them, so a pending Initialize callback never fires
        // and the button stays hidden.
        button_canvas_group.DOKill(false);
        button_img.DOKill(false);
        this.gameObject.SetActive(false);
    }

    public void OnBtnTap()
    {
        // Blocks taps while the owner has switched interaction off, for example while the present
        // popup is open.
        if (!Interactable) { return; }
        // The tap is forwarded right after the sound is requested; it does not wait for the load
        // callback.
        V2Load.V2ResourceManager.Instance.GetObject("menu_open_se", (UnityEngine.Object obj) => {
            AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj);
        });
        ScoutSceneManager.Instance.TapScoutButton( Index );
    }
    /// <summary>
    /// Loops once per frame while enabled, pushing button_img's colour alpha into the material's
    /// _Alpha float. This lets a material-drawn button follow the DOFade tweens on button_img.
    /// </summary>
    private IEnumerator badthing()
    {
        while (true)
        {
            if (button_img.material != null)
            {
                button_img.material.SetFloat("_Alpha", button_img.color.a);
            }

            yield return null;
        }

    }
}
