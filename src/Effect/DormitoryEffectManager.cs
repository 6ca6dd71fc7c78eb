/*
 * Declares the serialized references, shared state and fixed layout values used by the effect
 * coroutines of DormitoryEffectManager. The state field gates every Init method, and Update polls
 * the public try flags to launch test runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;
using V2Load;
using AudioSystem;
using UnityEngine.Events;

namespace Effect
{
    public partial class DormitoryEffectManager : MonoBehaviour
    {
        #region variables
        static UnityAction<Object> bav;
        #region editional
        [SerializeField] Sprite KyaraTestSprite;
        [SerializeField] Sprite ItemTestSprite;
        [SerializeField] Material additive_mat;
        #endregion

        #region callback function
        UnityAction Callback;
        #endregion

        #region effect state
        /// <summary>
        /// Ready accepts a new effect; Doing is the normal running state; DoingDrag is the present
        /// effect's drag phase, where clicks do not end it; Finalizing blocks both new effects and
        /// repeat finalization until EndEffect returns to Ready.
        /// </summary>
        enum DormEffState
        {
            Ready,
            Doing,
            DoingDrag,
            Finalizing
        }
        DormEffState state = DormEffState.Ready;
        //initiate flag
        public bool tryFromStart = false;
        #endregion

        #region shinka info
        /// <summary>
        /// Input to InitShinka: items fill the ring, and kyara_fullSprite supplies the old sprite
        /// at index 0 and the new one at index 1 when it has at least two entries.
        /// </summary>
        public struct ShinkaInfo
        {
            public Sprite[] items;
            public Sprite[] kyara_fullSprite;
        }

        public bool tryShinka = false;
        public bool tryShinka2 = false;
        #endregion

        #region present info
        public bool tryPresent = false;
        #endregion

        #region Common Ui variables
        [SerializeField] Image KyaraSprite;//comimon image
        /// <summary>
        /// Number of item copies the test runs create; with the default of 10 the ring spacing is
        /// 36 degrees.
        /// </summary>
        public int testnum = 10;
        /// <summary>
        /// Sprites for the current run; kept between runs because InitKyoka leaves it unchanged
        /// when given null.
        /// </summary>
        Sprite[] item_sprites;
        [SerializeField] GameObject itemPrefab;//dont foget to prepare this item
        [SerializeField] Transform itemsParent;//and this
        /// <summary>
        /// Offset of each item from its rotated ring parent, 280 units along the parent's local up
        /// axis.
        /// </summary>
        private readonly Vector3 itemPos = new Vector3(0f, 280f, 0f);
        private readonly Vector3 itemScale = new Vector3(0.5f, 0.5f, 1f);
        readonly Color clear_white = new Color(1f, 1f, 1f, 0f);
        readonly Color little_white = new Color(1f, 1f, 1f, 0.25f);
        readonly Vector3 particle_resize = new Vector3(1.25f, 1.25f, 1.25f);
        #endregion

        #region kyoka Ui variables
        Coroutine pop_up_cor = null;
        /// <summary>
        /// Needs at least four entries: 0 to 2 hold the text overlays and 3 the shared flash image.
        /// </summary>
        [SerializeField] RawImage[] large_img_ef;//large images for big Texts
        [SerializeField] RawImage pop_up_eff_title = null;//for diplaing title of effect
        #endregion

        #region Shinka Ui variables
        [SerializeField] Sprite old_kyara_sprite;
        [SerializeField] Sprite new_kyara_sprite;
        [SerializeField] Image old_kyara_image;
        [SerializeField] Image new_kyara_image;
        [SerializeField] GameObject shinka_particle;
        [SerializeField] Transform par_end_pos;
        [SerializeField] Transform shinka_flash_loop_tr;
        [SerializeField] GameObject shinka_anim;
        [SerializeField] ParticleSystem shinka_loop_par;

        /// <summary>
        /// is_real_shinka makes a click set skip_shinka instead of finalizing; ResetEffect clears
        /// both.
        /// </summary>
        bool is_real_shinka = false;
        bool skip_shinka = false;
        [SerializeField] CanvasGroup flash_group;
        [SerializeField] Image flash;
        readonly float shinka_move_time = .7f;

        readonly Vector3 flash_start_pos = new Vector3(-1068, 0, 0);
        readonly float flash_x_end = 2840;
        #endregion

        #region Present Ui variables
        readonly Vector3 present_item_start_pos = new Vector3(0, -480, -30);
        readonly Vector3 present_item_end_pos = new Vector3(0, -270, -30);
        readonly Vector3 present_item_end__loop_pos = new Vector3(0, -250, -30);
        #endregion
        #endregion
    }
}
