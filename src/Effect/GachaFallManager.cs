/*
 * Plays a staged reveal animation for a batch of drawn entries, one entry per GachaKyaraInfo.
 * SetGachaInfo copies the entries, detects low-end modes and queues three loading passes through
 * V2ResourceManager. The passes load prefabs and textures, then video files, then local videos,
 * and end in SlowLoad and FastLoad, which build render textures, video players and comet
 * particles. After loading, a tap in Update starts GachaFlowCoroutine, which plays the falling
 * sequence and hands off to CreateStageComet, MoveStageComet and KyaraAppearSequence. For each
 * entry KyaraAppearSequence runs SerifCutin and KyaraCardCutin, then PrepareToEnd unloads assets
 * and switches scene. The shared state is the info array, cometNum, the isLowEnd and
 * is_real_lowEnd flags and the Main1–Main3 render textures, which several video players share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using fentaNor;
using V2Load;
using UnityEngine.Video;
using UnityEngine.UI;
using AudioSystem;
using DG.Tweening;
using Data;



namespace Effect
{
    /// <summary>
    /// A scene component; its serialized references and player templates must be wired in the
    /// scene. Each run begins with exactly one SetGachaInfo call. Nothing in this class clears
    /// doing or end, so one instance plays a single sequence.
    /// </summary>
    public class GachaFallManager : MonoBehaviour
    {


        /// <summary>
        /// Values start at 1. A default (zero) value matches no member and falls to the default
        /// "opal" branch of GetKyaraElementString.
        /// </summary>
        public enum KyaraElement : int
        { Opal = 1, Ruby, Diamond, Sapphire, Emerald, Perl, Alexandrite }


        /// <summary>
        /// Values start at 1. A zero value falls to the "a" default in GetCardElementString and
        /// keeps Color.white in GetColorFromElement.
        /// </summary>
        public enum CardElement : int
        { A = 1, K, Q, J }


        /// <summary>
        /// Set by the first SetGachaInfo call so that any later call returns at once and cannot
        /// start a second load chain.
        /// </summary>
        private bool doing;
        /// <summary>
        /// Read from the PlayerPrefs key "low_end". When set, SetNecessaryResources,
        /// GetObjectDirect and LoadResource all append "_lowend", so the names loaded and the names
        /// looked up later stay in step.
        /// </summary>
        private bool isLowEnd;
        /// <summary>
        /// Set when system memory is under 3000 MB. Unlike isLowEnd it never changes resource
        /// names; it only drops the extra transparent and additive videos and skips the video
        /// Prepare calls in FastLoad.
        /// </summary>
        private bool is_real_lowEnd;
        /// <summary>
        /// Makes PrepareToEnd a one-shot, so EndEffect runs once whether the end comes from
        /// SkipGacha or from the end of KyaraAppearSequence.
        /// </summary>
        private bool end;





        /// <summary>
        /// Names handed to LoadLocalResources in ResourcesLoadComplete rather than to the download
        /// passes. The list is rebuilt by GetAllNecessaryResourcesList and filled only when the
        /// low-end flags allow the extra videos.
        /// </summary>
        private List<string> TransparentVideoResources;
        /// <summary>
        /// Names for the first loading pass, started at the end of SetGachaInfo. It mixes suffixed
        /// prefab and texture names with unsuffixed audio names.
        /// </summary>
        private List<string> necessaryResources = new List<string>();
        /// <summary>
        /// Names for the second loading pass. LoadAllNormalResourcesTest appends ".mp4" to each
        /// entry in place before requesting them.
        /// </summary>
        private List<string> VideoNecessaryResources = new List<string>();
        /// <summary>
        /// Loaded for every run regardless of the entry mix. The names go through
        /// SetNecessaryResourcesList, so in low-end mode each gets the "_lowend" suffix, matching
        /// the GetObjectDirect lookups in SetGachaBG, MakeComet and AddSharedParts.
        /// </summary>
        private string[] alwaysNecessaryResoruces = { "csg_tap_loop_bg" , "csg_tap_loop_comet_mask" , "gacha_r_tail_mat"   , "gacha_r_fog" , "gacha_sr_star" , "gacha_ssr_star" , "gacha_r_stroke1" ,  "gacha_sr_stroke1" , "gacha_sr_shine" , "gacha_ssr_shine" , "gacha_sr_halo" , "gacha_ssr_halo" , "gacha_stage_nr_flash" , "gacha_stage_nr_flash_par" , "gacha_kyara_silouette" , "gacha_silouette_mask" , "gacha_stage_light_r_pr" };



        //SEs
        private string[] audioResource = {"performance_tap" , "wind" , "star" , "star_scatter" , "star_fall_1" , "star_fall_2" , "star_color_change" , "steage_fall" , "stage_light_up" , "stage_smoke" , "sd_light_up" , "n_rarity" , "r_rarity" , "rarity_star" , "rare_voice_1" , "rare_voice_2" , "sr_card_1" , "rare_card_name" , "ssr_card_cutin" , "ssr_card_1" , "stage_cheer_last"};

        /// <summary>
        /// Copied into VideoNecessaryResources as its first entries; LoadAllVideoClip later assigns
        /// these same names to tapPlayer, backPlayer and stage_back_player.
        /// </summary>
        private string[] VideoResources = { "csg_tap_in", "csg_falling_bg", "csg_stage_back_loop2" };

        /// <summary>
        /// Objects handed to Resources.UnloadAsset by UnloadAllResources. MakeComet adds the tail
        /// material's main texture here.
        /// </summary>
        private List<UnityEngine.Object> need_toUnload_tex = new List<UnityEngine.Object>();










        /// <summary>
        /// The three render textures are each 1280x720 ARGB32 and shared. Main1 serves tap, falling
        /// background and stage back videos. Main2 serves the comet, stage front, cut-in and
        /// additive videos. Main3 first receives the gacha camera and later the norm appear videos.
        /// </summary>
        private RenderTexture Main1;
        private RenderTexture Main2;
        private RenderTexture Main3;
        /// <summary>
        /// Number of entries in this run, set to inf.Length or 1 in SetGachaInfo. It sizes info,
        /// comet, stage_comet, kyara_serif_cut_in_str and the cut-in player array. A value of 1
        /// selects the single-entry videos and layout, and a value of 10 selects six star sounds.
        /// </summary>
        private int cometNum = 10;

        /// <summary>
        /// One particle object per entry, built by MakeComet under GachaFallTransform.
        /// GachaFlowCoroutine deactivates them and drops the array once the stage begins.
        /// </summary>
        GameObject[] comet;
        /// <summary>
        /// One landed stage object per entry, built by CreateStageComet; its positions are copied
        /// before the objects are hidden and silhouettes replace them.
        /// </summary>
        GameObject[] stage_comet;
        [SerializeField]
        private Camera gachaCamera;
        [SerializeField]
        private RawImage gachaCameraView;

        /// <summary>
        /// Local offset for every ball child created by AddSharedParts, AddSRPrefab and
        /// AddSSRPrefab.
        /// </summary>
        readonly Vector3 ball_pos = new Vector3(0.0f, -675.0f, 0.0f);
        /// <summary>
        /// Mid-fall positions, indexed by comet index. StartCometFall tweens each comet here in 0.4
        /// s, and the array's ten entries bound the comet indices it can serve.
        /// </summary>
        readonly Vector3[] comet_pos1 = new Vector3[] { new Vector3(1014.0f, 475.0f, -156.0f), new Vector3(128.0f, 294.0f, -952.0f), new Vector3(1030.0f, 595.0f, 589.0f), new Vector3(-87.0f, 404.0f, -437.0f), new Vector3(-414.0f, 496.0f, 128.0f), new Vector3(-855.0f, 867.0f, -74.0f), new Vector3(277.0f, 308.0f, -593.0f), new Vector3(472.0f, 999.0f, 957.0f), new Vector3(-276.0f, 1343.0f, 548.0f), new Vector3(-421.0f, 1039.0f, -624.0f) };

        /// <summary>
        /// Each entry shares x and z with the matching comet_pos1 entry and differs only in y, so
        /// the first move in StartCometFall is a straight vertical drop. For example, the first
        /// comet goes from y 1554 to 475.
        /// </summary>
        readonly Vector3[] start_comet_pos1 = new Vector3[] { new Vector3(1014.0f, 1554.0f, -156.0f), new Vector3(128.0f, 1085.0f, -952.0f), new Vector3(1030.0f, 2322.0f, 589.0f), new Vector3(-87.0f, 890.0f, -437.0f), new Vector3(-414.0f, 1226.0f, 128.0f), new Vector3(-855.0f, 1262.0f, -74.0f), new Vector3(277.0f, 1270.0f, -593.0f), new Vector3(472.0f, 2212.0f, 957.0f), new Vector3(-276.0f, 2110.0f, 548.0f), new Vector3(-421.0f, 1666.0f, -624.0f) };

        /// <summary>
        /// Targets for RegroupComets: x moves first over 2.5 s, then y and z over 0.5 s.
        /// </summary>
        readonly Vector3[] end_comet_pos1 = new Vector3[] { new Vector3(692.0f, -398.0f, 50.0f), new Vector3(237.0f, 178.0f, 213.0f), new Vector3(1030.0f, 65f, 589.0f), new Vector3(-102.0f, -230.0f, 647.0f), new Vector3(-823.0f, 63.0f, 577.0f), new Vector3(-855.0f, -70.0f, 802.0f), new Vector3(157.0f, -466.0f, 704.0f), new Vector3(423.0f, 445.0f, 957.0f), new Vector3(-276.0f, 196.0f, 929.0f), new Vector3(-645.0f, 369.0f, 323.0f) };

        /// <summary>
        /// Stage row layout: the upper row starts at x -390, the lower row at -461, and both are
        /// spaced lat_diff apart. Entry 3 of ten sits at -390 + 3*201 = 213, and a single entry
        /// sits at -461 + 402 = -59 on the lower row.
        /// </summary>
        readonly Vector3 stage_comet_pos_start_up = new Vector3(-390.0f, 537.0f, -50.0f);
        readonly Vector3 stage_comet_pos_start_down = new Vector3(-461.0f, 550.0f, -50.0f);
        readonly Vector3 arrive_par_relative_pos = new Vector3(0f, -100.0f, 0f);
        /// <summary>
        /// Landing heights for MoveStageComet: entries 0–4 stop at y -60. Entries 5 and up, and a
        /// single entry, stop at -200.
        /// </summary>
        readonly float up_endY = -60f;
        readonly float down_endY = -200f;
        readonly float lat_diff = 201f;

        /// <summary>
        /// Starting local positions of the comet root for entries handled by MakeR_, MakeSR_ and
        /// MakeSSR_ respectively.
        /// </summary>
        readonly Vector3 r_pref_pos = new Vector3(-549.0f, 150.0f, -1491.0f);
        readonly Vector3 sr_pref_pos = new Vector3(-105.0f, 150.0f, -1491.0f); 
        readonly Vector3 ssr_pref_pos = new Vector3(794.0f, 150.0f, -1491.0f);

        /// <summary>
        /// Local offset of the fog child placed under each ball in AddSharedParts.
        /// </summary>
        readonly Vector3 base_fog_pos = new Vector3(0.0f, 171.0f, 0.0f);


        /// <summary>
        /// Fixed z tilt of 2.5 degrees given to every silhouette in MoveStageComet.
        /// </summary>
        readonly Vector3 kyara_anim_rot = new Vector3(0f, 0f, 2.5f);

        /// <summary>
        /// Bottom and top gradient colours fed to the silhouette shader as _ColorBot and _ColorTop.
        /// </summary>
        readonly Color silBotCol = new Color(34.0f/255.0f, 34.0f / 255.0f, 84.0f / 255.0f);
        readonly Color silTopCol = new Color(5.0f / 255.0f, 0.0f, 45.0f / 255.0f);


        /// <summary>
        /// Stage light particle anchors, placed per row with the same lat_diff spacing as the stage
        /// comets.
        /// </summary>
        readonly Vector3 stage_light_up_pos = new Vector3(-393.3f, 334.4f, -50.0f);
        readonly Vector3 stage_light_bot_pos = new Vector3(-462.5f, 307.9f, -50.0f);

        /// <summary>
        /// Starting scale of serif_image. SerifCutin grows it to 1 over 3 s for rearity 2 and to
        /// 1.2 for rearity 3.
        /// </summary>
        readonly Vector3 serifu_scale = new Vector3(0.8f, 0.8f, 1f);

        /// <summary>
        /// For rearity 0 and 1 the name plate slides from the start position to the end position in
        /// 0.5 s. SR and SSR entries snap straight to the end position.
        /// </summary>
        readonly Vector3 kyara_plate_end_pos = new Vector3(250.1f, -250.5f, -134.0f);
        readonly Vector3 kyara_plate_nr_start_pos = new Vector3(500.1f, -450.5f, -134.0f);



        /// <summary>
        /// Sorting orders for Kyara_img_canvas. 38 is used while SSRSubAppear runs, 42 for rearity
        /// 2 and 3 cards, and 51 for rearity 0 and 1. The appear canvases take 52 and 53 to draw
        /// above all three.
        /// </summary>
        [SerializeField]
        private readonly int kyara_sub_orderLayer = 38;
        private readonly int kyara_image_orderLayer_sr_ssr = 42;
        private readonly int kyara_image_orderLayer_nr = 51;

        /// <summary>
        /// Rearity 3 three-image slide: the main image rises from y -415 to -365.2 while the two
        /// sub images slide sideways, each moving for ssr_sub_movetime.
        /// </summary>
        readonly Vector2 ssr_sub0_start_pos = new Vector2(128.5f, -415f);
        readonly Vector3 ssr_sub0_scale = new Vector3(2f,2f, 1f);
        readonly float ssr_sub0_Ypos = -365.2f;
        /// <summary>
        /// Fade start offsets used by SSRSubAppear. Sub image 2 starts at 0 s, sub image 1 at 0.084
        /// s, and the main image at 0.25 s, because the last wait is 0.25 - 0.084 = 0.166 s.
        /// </summary>
        readonly float ssr_sub0_alpha_delay = 0.25f;

        readonly Vector2 ssr_sub1_start_pos = new Vector2(1594.5f, -1059f);
        readonly float ssr_sub1_Xpos = 1644.5f;
        readonly float ssr_sub1_alpha_delay = 0.084f;

        readonly Vector2 ssr_sub2_start_pos = new Vector2(-1526.5f, 540f);
        readonly float ssr_sub2_Xpos = -1606.5f;
        readonly float ssr_sub_fadetime = 0.25f;
        readonly float ssr_sub_movetime = 1.1f;
        readonly float ssr_sub2_alpha_delay = 0f;

        /// <summary>
        /// Transparent white; the three SSR images start from this colour and fade to full alpha.
        /// </summary>
        readonly Color sub_img_start_col = new Color(1f, 1f, 1f, 0f);

        /// <summary>
        /// Silhouettes sit 90 units below the stored stage position, and the particles around them
        /// sit 140 above the silhouette.
        /// </summary>
        readonly Vector3 kyara_silouette_offset = new Vector3(0f, -90f, 0f);
        readonly Vector3 kyara_pos_offset = new Vector3(0f, 140f, 0f);

        /// <summary>
        /// Scale for the rearity 3 loop particle and y rotation for the rearity 2 loop particle,
        /// applied in KyaraAppearSequence.
        /// </summary>
        readonly Vector3 loop_par_scale = new Vector3(1.15f, 1.63f, 1f);
        readonly Vector3 loop_par_rot = new Vector3(0f, -46f, 0f);




        /// <summary>
        /// Prefixes joined with the lowercase card letter. For CardElement.K they give "element_k"
        /// and "gacha_name_waku_k", plus "_lowend" when isLowEnd.
        /// </summary>
        readonly string card_element_name = "element_";
        readonly string card_waku_name = "gacha_name_waku_";

        /// <summary>
        /// Reset position for GachaFallTransform at the start of StartCometFall, which then spins
        /// it by the rotation vector over 3 s.
        /// </summary>
        readonly Vector3 gacha_fall_tr_start_pos = new Vector3(10779.0f, -98.62859f, -814.0f);

        readonly Vector3 gacha_fall_tr_rot_vect = new Vector3(0.0f, -555.0f, 0.0f);
        /// <summary>
        /// Swing limits for the selium transforms. The right ones start at -10 degrees and the left
        /// at +10, so the two sets swing opposite to each other.
        /// </summary>
        readonly Vector3 right_rot = new Vector3(0f, 0f, -10f);
        readonly Vector3 left_rot = new Vector3(0f, 0f, 10f);

        /// <summary>
        /// White with zero alpha, used as the start colour before DOFade calls bring images in.
        /// </summary>
        readonly Color white_clear = new Color(1f, 1f, 1f, 0f);

        /// <summary>
        /// Rearity 0/1 background: the parent slides between these points in 2 s. Image alphas are
        /// spread between start_alpha and end_alpha by index in Start_NR_BG.
        /// </summary>
        readonly Vector3 br_bg_start_pos = new Vector3(-163.0f, 63.0f, -287.0f);
        readonly Vector3 br_bg_end_pos = new Vector3(-44.0f, 79.0f, -287.0f);
        readonly float start_alpha = 0.62f;
        readonly float end_alpha = 0f;

        /// <summary>
        /// Tints applied to kyara_name_img by GetColorFromElement, one per card element.
        /// </summary>
        readonly Color king_color = new Color(170.0f / 255.0f, 51.0f / 255.0f, 198.0f / 255.0f);
        readonly Color Ace_color = new Color(40.0f / 255.0f, 191.0f / 255.0f, 67.0f / 255.0f);
        readonly Color Queen_color = new Color(242.0f / 255.0f, 62.0f / 255.0f, 112.0f / 255.0f);
        readonly Color Jack_color = new Color(16.0f / 255.0f, 147.0f / 255.0f, 217.0f / 255.0f);

        /// <summary>
        /// Rarity dots start at double scale and transparent, then shrink to 1 while fading in over
        /// nr_dot_fade_time.
        /// </summary>
        readonly Vector3 nr_dot_start_scale_size = new Vector3(2f, 2f, 1f);
        readonly float nr_dot_fade_time = 0.15f;


        /// <summary>
        /// Where white_sun drifts while scaling to 8.42 during the second half of SerifCutin.
        /// </summary>
        readonly Vector3 white_sun_end_pos = new Vector3(-4727f, -2652f);

        /// <summary>
        /// Public entry point that starts a run. It takes the entry list and an optional batch
        /// background. Only the first call does anything, and the visual sequence waits for the
        /// load chain it starts and then for a tap.
        /// </summary>
        public void SetGachaInfo(GachaKyaraInfo[] inf, Sprite gacha_bg)
        {
            if (doing)
                return;
            doing = true;


            // A null inf still yields one entry: info gets one default struct (rearity 0, default
            // elements), so the rest of the code always has at least one entry.
            cometNum = 1;
            if (inf != null)
                cometNum = inf.Length;

            info = new GachaKyaraInfo[cometNum];
            for (int i = 0; i < cometNum; i++)
            {
                // The copy happens only when inf is non-null; otherwise the single slot keeps its
                // default value.
                if (inf != null && info.Length > i)
                    info[i] = inf[i];
            }

            // Sprite uses Unity's object truth test, so a destroyed or missing sprite leaves the
            // scene's background unchanged.
            if (gacha_bg)
                gacha_batch_bg.sprite = gacha_bg;


            Debug.Log("System Memory is " + SystemInfo.systemMemorySize);
            // Memory is reported in megabytes. Anything below 1600 counts as real low end, and the
            // check after AndroidUseless widens this to below 3000.
            if (SystemInfo.systemMemorySize < 1600)
                is_real_lowEnd = true;



            // PlayerPrefs.GetInt returns 0 for a missing key, so isLowEnd is set only by an
            // explicit value of 1.
            int low_num = PlayerPrefs.GetInt("low_end");
            if (low_num == 1)
                isLowEnd = true;

            // Destroys frontPlayer before loading, so FastLoad and GachaFlowCoroutine later find
            // it null and skip it.
            AndroidUseless();

            if (SystemInfo.systemMemorySize < 3000)
                is_real_lowEnd = true;

            // In either low-end mode the stage front video is switched off and the field cleared.
            // LoadSingleVideo, SetVideoRenderTexture and the playback branch in GachaFlowCoroutine
            // then skip it through their null checks.
            if (isLowEnd || is_real_lowEnd)
            {
                if (stage_front1_player)
                {
                    stage_front1_player.gameObject.SetActive(false);
                    stage_front1_player = null;
                }
            }



            // The list must be complete before the first pass starts. The callback chain then runs
            // LoadAllNormalResourcesTest, then ResourcesLoadComplete, then SlowLoad.
            GetAllNecessaryResourcesList();
            V2ResourceManager.Instance.LoadAllResourcesbyList(0, necessaryResources, LoadAllNormalResourcesTest);

        }




        /// <summary>
        /// Adds one name to the first-pass list. Null or empty names are dropped, and in low-end
        /// mode the "_lowend" suffix is added so later GetObjectDirect lookups find the same key.
        /// </summary>
        private void SetNecessaryResources(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;

            if (isLowEnd)
                filename += "_lowend";

            necessaryResources.Add(filename);
        }

        /// <summary>
        /// Array form of SetNecessaryResources with the same skip and suffix rules.
        /// </summary>
        private void SetNecessaryResourcesList(string[] tmpList)
        {
            for (int i = 0; i < tmpList.Length; i++)
            {
                if (string.IsNullOrEmpty(tmpList[i]))
                    continue;

                string filename = tmpList[i];
                if (isLowEnd)
                    filename += "_lowend";

                necessaryResources.Add(filename);
            }
        }




        /// <summary>
        /// Second loading pass, run as the first pass's completion callback. Names get ".mp4" here,
        /// while LoadSingleVideo later looks up the bare name and adds ".mp4" only for its
        /// cache-path fallback.
        /// </summary>
        private void LoadAllNormalResourcesTest()
        {
            for (int i = 0; i < VideoNecessaryResources.Count; i++)
            {
                if (string.IsNullOrEmpty(VideoNecessaryResources[i]))
                    continue;

                VideoNecessaryResources[i] += ".mp4";
            }

            SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllNormalFilesbyList(0, VideoNecessaryResources, ResourcesLoadComplete, true);
        }


        /// <summary>
        /// Third step, run after the video files are loaded: local videos load, then backgrounds,
        /// players and comets are set up.
        /// </summary>
        private void ResourcesLoadComplete()
        {
            try
            {
                // Loads the transparent video names gathered in GetAllNecessaryResourcesList; the
                // list may be empty in low-end modes.
                SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadLocalResources(TransparentVideoResources);

				SetGachaBG();
                PrepareVideoPlayers();
                MakeComet();
            }
            catch(Exception)
            {
                // Any exception from the setup steps is logged here and the remaining steps in the
                // try block are skipped.
                Debug.LogError("Error loading Gacha fall");
            }


            // Started outside the try block, so the curtain still fades and taps are still
            // accepted even when setup threw.
            StartCoroutine(SlowLoad());

        }





        /// <summary>
        /// Builds all three name lists from cometNum, the low-end flags and each entry's rearity
        /// and elements; must run after info is filled.
        /// </summary>
        private void GetAllNecessaryResourcesList()
        {
            SetNecessaryResourcesList(alwaysNecessaryResoruces);
            // Sound effect names are added without the low-end suffix, since the audio lookups in
            // this class pass bare names to V2ResourceManager.GetObject.
            for (int i = 0; i < audioResource.Length; i++)
            {
                necessaryResources.Add(audioResource[i]);
            }

            VideoNecessaryResources = new List<string>(VideoResources);
            TransparentVideoResources = new List<string>();

            // One entry selects the single shine-ball and smoke videos; any other count selects
            // the multi-entry variants. LoadAllVideoClip makes the same choice later.
            if (cometNum == 1)
            {
                VideoNecessaryResources.Add("csg_tap_in_one_shineball");
                if (!isLowEnd && !is_real_lowEnd)
                    TransparentVideoResources.Add("csg_smoke_and_psy_in_non_one");
            }
            else
            {
                VideoNecessaryResources.Add("csg_tap_in_ten_shineball");
                if (!isLowEnd && !is_real_lowEnd)
                    TransparentVideoResources.Add("csg_smoke_and_psy_in_non");
            }

            // These flags record which comet types the batch contains, so each group of prefabs
            // below is queued only when some entry needs it.
            bool anyN_R = false;
            bool anySR = false;
            bool anySSR = false;
            kyara_serif_cut_in_str = new string[cometNum];
            for (int i = 0; i < cometNum; i++)
            {
                string el = GetKyaraElementString(info[i].element);
                string ce = GetCardElementString(info[i].cardElement);
                // Rearity 2 and 3 each add a cut-in video named from the entry's element, e.g.
                // rearity 2 with Ruby gives "csg_serifcutin_sr_ruby". Every other value counts as
                // rearity 0/1 and leaves the slot null.
                switch(info[i].rearity)
                {
                    case 2:
                        anySR = true;
                        kyara_serif_cut_in_str[i] = "csg_serifcutin_sr_" + el;
                        VideoNecessaryResources.Add(kyara_serif_cut_in_str[i]);
                        break;
                    case 3:
                        kyara_serif_cut_in_str[i] = "csg_serifcutin_ssr_" + el;
                        VideoNecessaryResources.Add(kyara_serif_cut_in_str[i]);
                        anySSR = true;
                        break;
                    default:
                        anyN_R = true;
                        break;
                }
                // Both card textures are queued for every entry. Repeated elements add repeated
                // names, which are not filtered.
                SetNecessaryResources(card_element_name + ce);
                SetNecessaryResources(card_waku_name + ce);



            }


            // Queued unconditionally because AddSharedParts assigns this material to the ball of
            // every comet type.
            SetNecessaryResources("gacha_r_ball_mat");
            if (anyN_R)
            {
                SetNecessaryResources("gacha_r");
                SetNecessaryResources("gacha_stage_r");


                SetNecessaryResources("gacha_r_ball");
            }
            // Rearity 2 and 3 comets are both built from MakeRUpPrefab, and rearity 3 also
            // attaches the rearity 2 prefab, so both need this group.
            if (anySR || anySSR)
            {
                SetNecessaryResources("gacha_r_up");
                SetNecessaryResources("gacha_r_fade_ball");


                SetNecessaryResources("gacha_sr");
                SetNecessaryResources("gacha_sr_ball");
                SetNecessaryResources("gacha_sr_ball_mat");

            }
            if(anySR)
            {
                SetNecessaryResources("gacha_stage_sr");

                SetNecessaryResources("gacha_stage_sr");

                // The norm appear video is dropped only by isLowEnd, while the additive video also
                // needs enough memory. FastLoad mirrors this split when it loads "csg_sr_non" and
                // "csg_sr_add".
                if(!isLowEnd)
                    TransparentVideoResources.Add("csg_sr_non");

                if (!isLowEnd && !is_real_lowEnd)
                    VideoNecessaryResources.Add("csg_sr_add");
            }
            if(anySSR)
            {
                SetNecessaryResources("gacha_ssr");
                SetNecessaryResources("gacha_ssr_ball");
                SetNecessaryResources("gacha_ssr_ball_mat");

                SetNecessaryResources("gacha_stage_ssr");

                // The same split as the rearity 2 branch, applied to the rearity 3 appear videos.
                if (!isLowEnd)
                    TransparentVideoResources.Add("csg_ssr_non");

                if (!isLowEnd && !is_real_lowEnd)
                    VideoNecessaryResources.Add("csg_ssr_add");

				// The SSR light particle and both mask textures are needed only when some entry
				// has rearity 3. FastLoad reads the masks and KyaraAppearSequence reads the light.
				SetNecessaryResources("gacha_stage_light_ssr_pr");

                SetNecessaryResources("csg_serifcutin_ssr_koma_mask_01");
                SetNecessaryResources("csg_serifcutin_ssr_koma_mask_02");

            }




            // Landing and appear particles are used by every stage comet and silhouette, so they
            // are always queued.
            SetNecessaryResources("gacha_stage_arrive_par");

            SetNecessaryResources("gacha_stage_appear_par");

            // Loop particles are queued per rearity to match what KyaraAppearSequence instantiates
            // after each card cut-in.
            if (anySR)
                SetNecessaryResources("gacha_stage_kyara_sr_loop_par");

            if (anySSR)
            {
                SetNecessaryResources("gacha_stage_kyara_ssr_loop_par");
                SetNecessaryResources("gacha_stage_kyara_ssr_uchigawa_loop_par");
                SetNecessaryResources("gacha_stage_kyara_kira_ssr_par");
            }

        }



        /// <summary>
        /// Per-entry cut-in video names filled in GetAllNecessaryResourcesList and used by
        /// FastLoad; entries below rearity 2 stay null.
        /// </summary>
        string[] kyara_serif_cut_in_str;



        /// <summary>
        /// Transforms swung by SeliumLoop once stage_front2 has faded in.
        /// </summary>
        [SerializeField] private Transform[] right_selium;
        [SerializeField] private Transform[] left_selium;


        /// <summary>
        /// Final step. Unloads the tracked textures, then picks the next scene. A non-negative
        /// GachaEffectSceneManager.singleCard is reset to -1, the card list API flag is raised and
        /// Home loads; otherwise Scout loads.
        /// </summary>
        private void EndEffect()
        {
            UnloadAllResources();
            if (GachaEffectSceneManager.singleCard >= 0)
            {
                GachaEffectSceneManager.singleCard = -1;
                LoadSceneDataManager.Instance.callCardListApi = true;
                LoadSceneDataManager.Instance.LoadScene("Home");
            }
            else
                LoadSceneDataManager.Instance.LoadScene("Scout");
        }



        /// <summary>
        /// Set at the end of SlowLoad; Update ignores taps until then.
        /// </summary>
        private bool endload;

        /// <summary>
        /// A released mouse button, or a touch that Unity maps to it, starts the sequence once.
        /// tryFromStart blocks repeats and endload blocks taps made during loading.
        /// </summary>
        private void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (!tryFromStart && endload)
                {
                    tryFromStart = true;
                    V2ResourceManager.Instance.GetObject("performance_tap", (UnityEngine.Object obj) =>
                    {
                        AudioManager.Instance.PlaySe((AudioClip)obj);
                    });
                    StartCoroutine(GachaFlowCoroutine());
                }
            }
        }


        /// <summary>
        /// Destroys frontPlayer immediately and clears the field, on every platform.
        /// </summary>
        private void AndroidUseless()
        {

            if (frontPlayer)
            {
                DestroyImmediate(frontPlayer.gameObject);
            }
            frontPlayer = null;
        }



        /// <summary>
        /// Loading tail. The camera is pointed at Main3 and each particle comet is started and then
        /// paused, FastLoad runs, and the curtain opens. Taps are accepted 0.8 s after FastLoad.
        /// </summary>
        IEnumerator SlowLoad()
        {

            Main3 = CreateRenderTexure("Main3", 1280, 720);
            if (gachaCamera)
            {
                gachaCamera.gameObject.SetActive(true);
                gachaCamera.targetTexture = Main3;
            }
            if (gachaCameraView)
            {
                gachaCameraView.texture = Main3;
            }


            // One frame lets the newly activated camera and Main3 binding take effect before the
            // particles are touched.
            yield return null;

            // Particle comets play for a single frame and then pause. They stay started but frozen
            // until StartCometFall calls Play again. Low-end mode skips this.
            if (!isLowEnd)
            {
                for (int i = 0; i < cometNum; i++)
                {
                    if (comet[i])
                    {
                        ParticleSystem part = comet[i].GetComponent<ParticleSystem>();
                        if (part)
                            part.Play();
                    }
                }

                yield return null;


                for (int i = 0; i < cometNum; i++)
                {
                    if (comet[i])
                    {
                        ParticleSystem part = comet[i].GetComponent<ParticleSystem>();
                        if (part)
                            part.Pause();
                    }
                }
            }

            // A failure in FastLoad is logged and the fade and endload still happen, so the screen
            // never stays behind the curtain.
            try
            {
                FastLoad();
            }
            catch (Exception e)
            {
                Debug.LogError("Error Fast Load " + e);
            }

            // 0.4 s before the curtain starts opening and another 0.4 s before taps count.
            yield return new WaitForSeconds(0.4f);

            LoadSceneDataManager.Instance.FadeCurtainOut();

            yield return new WaitForSeconds(0.4f);
            endload = true;




        }

        /// <summary>
        /// Binds the shared render textures to every scene video player, sets SSR mask textures and
        /// prepares players. It also builds the per-entry cut-in players and the shared appear
        /// players, and the rearity 0/1 flash image and particle.
        /// </summary>
        private void FastLoad()
        {

            Main1 = CreateRenderTexure("Main1", 1280, 720);
            Main2 = CreateRenderTexure("Main2", 1280, 720);
            // Main1 is shared by tap, falling background and stage back videos, which play one
            // after another; GachaFlowCoroutine releases each before the next starts.
            SetVideoRenderTexture(Main1, tapPlayer);
            SetVideoRenderTexture(Main2, cometPlayer);
            SetVideoRenderTexture(Main1, backPlayer);
            SetVideoRenderTexture(Main1, stage_back_player);
            SetVideoRenderTexture(Main2, stage_front1_player);

            // The camera view enabled in SlowLoad is hidden again here; StartCometFall turns the
            // camera and view back on for the fall.
            if (gachaCameraView)
                gachaCameraView.gameObject.SetActive(false);

            if (gachaCamera)
            {
                gachaCamera.gameObject.SetActive(false);

                Transform bg = gachaCamera.transform.GetChild(0);
                if (bg)
                    bg.gameObject.SetActive(false);
            }





            // Mask textures come through GetObjectDirect, so in low-end mode the suffixed names
            // queued by SetNecessaryResources are read.
            UnityEngine.Object obj_tmp = GetObjectDirect("csg_serifcutin_ssr_koma_mask_01");
            if (ssr_mask1 && obj_tmp)
            {
                ssr_mask1.MainTex = (Texture2D)obj_tmp;
            }

            obj_tmp = GetObjectDirect("csg_serifcutin_ssr_koma_mask_02");
            if(ssr_mask2 && obj_tmp)
            {
                ssr_mask2.MainTex = (Texture2D)obj_tmp;
            }



            PrepareVideo(tapPlayer);
            PrepareVideo(cometPlayer);
            PrepareVideo(backPlayer);
            PrepareVideo(stage_back_player);
            PrepareVideo(stage_front1_player);



            if (frontPlayer)
            {
                SetVideoRenderTexture(Main2, frontPlayer);
                PrepareVideo(frontPlayer);
            }

            // One slot per entry. Only entries with rearity above 1 get a cut-in player,
            // instantiated from the scene template next to GachaFallTransform.
            sr_ssr_serifu_cutin_player = new VideoPlayer[cometNum];
            for(int i = 0; i < cometNum; i++)
            {

                if (info[i].rearity > 1)
                {
                    GameObject sr_ssr_serifcut_obj = InstanceGameObject(gacha_stage_serifcutin_player, GachaFallTransform.parent);
                    if (sr_ssr_serifcut_obj)
                    {
                        sr_ssr_serifu_cutin_player[i] = sr_ssr_serifcut_obj.GetComponent<VideoPlayer>();
                    }

                    if (sr_ssr_serifu_cutin_player[i])
                    {
                        // waitForFirstFrame makes Play hold the clock until the first frame is
                        // ready; KyaraAppearSequence and SerifCutin then also poll for frame 3.
                        sr_ssr_serifu_cutin_player[i].waitForFirstFrame = true;
                    }

                    SetVideoRenderTexture(Main2, sr_ssr_serifu_cutin_player[i]);

                    // The norm and additive appear players are built once per rearity type,
                    // guarded by both fields being empty, and reused for every later entry of that
                    // type.
                    if (!isLowEnd)
                    {
                        if (info[i].rearity == 2)
                        {
                            if (!sr_kyara_front_norm_player_single && !sr_kyara_front_add_player_single)
                            {
                                GameObject sr_kyara_appear = InstanceGameObject(gacha_stage_kyara_appear_back, GachaFallTransform.parent);
                                GameObject sr_kyara_appear_add = InstanceGameObject(gacha_stage_kyara_appear_front, GachaFallTransform.parent);
                                if (sr_kyara_appear)
                                    sr_kyara_front_norm_player_single = sr_kyara_appear.GetComponent<VideoPlayer>();

                                if (sr_kyara_appear_add)
                                    sr_kyara_front_add_player_single = sr_kyara_appear_add.GetComponent<VideoPlayer>();

                                // The norm video renders into Main3, now free of the camera. The
                                // additive video gets Main2 only when neither low-end flag is set.
                                SetVideoRenderTexture(Main3, sr_kyara_front_norm_player_single);

                                if (!isLowEnd && !is_real_lowEnd)
                                    SetVideoRenderTexture(Main2, sr_kyara_front_add_player_single);

                                if (sr_kyara_front_norm_player_single)
                                {
                                    sr_norm_canvas = sr_kyara_front_norm_player_single.GetComponent<Canvas>();
                                    sr_kyara_front_norm_player_single.waitForFirstFrame = true;
                                }

                                if (sr_kyara_front_add_player_single)
                                {
                                    sr_add_canvas = sr_kyara_front_add_player_single.GetComponent<Canvas>();
                                    sr_kyara_front_add_player_single.waitForFirstFrame = true;
                                }
                                LoadSingleVideo("csg_sr_non", sr_kyara_front_norm_player_single);
                                if (!isLowEnd && !is_real_lowEnd)
                                    LoadSingleVideo("csg_sr_add", sr_kyara_front_add_player_single);
                            }
                        }

                        else
                        {
                            if (!ssr_kyara_front_norm_player_single && !ssr_kyara_front_add_player_single)
                            {
                                GameObject ssr_kyara_appear = InstanceGameObject(gacha_stage_kyara_appear_back, GachaFallTransform.parent);
                                GameObject ssr_kyara_appear_add = InstanceGameObject(gacha_stage_kyara_appear_front, GachaFallTransform.parent);
                                if (ssr_kyara_appear)
                                    ssr_kyara_front_norm_player_single = ssr_kyara_appear.GetComponent<VideoPlayer>();

                                if (ssr_kyara_appear_add)
                                    ssr_kyara_front_add_player_single = ssr_kyara_appear_add.GetComponent<VideoPlayer>();

                                SetVideoRenderTexture(Main3, ssr_kyara_front_norm_player_single);

                                if (!isLowEnd && !is_real_lowEnd)
                                    SetVideoRenderTexture(Main2, ssr_kyara_front_add_player_single);

                                if (ssr_kyara_front_norm_player_single)
                                {
                                    ssr_norm_canvas = ssr_kyara_front_norm_player_single.GetComponent<Canvas>();
                                    ssr_kyara_front_norm_player_single.waitForFirstFrame = true;
                                }

                                if (ssr_kyara_front_add_player_single)
                                {
                                    ssr_add_canvas = ssr_kyara_front_add_player_single.GetComponent<Canvas>();
                                    ssr_kyara_front_add_player_single.waitForFirstFrame = true;
                                }
                                LoadSingleVideo("csg_ssr_non", ssr_kyara_front_norm_player_single);
                                if (!isLowEnd && !is_real_lowEnd)
                                    LoadSingleVideo("csg_ssr_add", ssr_kyara_front_add_player_single);
                            }

                        }
                    }

                    // Runs for every rearity 2 or 3 entry, including low-end mode, so the cut-in
                    // video is always assigned.
                    LoadSingleVideo(kyara_serif_cut_in_str[i], sr_ssr_serifu_cutin_player[i]);


                }
            }

            // Prepare calls are skipped on real low-end devices, so those players begin decoding
            // only when PlayVideo is called.
            if (!is_real_lowEnd)
            {
                if (sr_ssr_serifu_cutin_player != null)
                {
                    for (int i = 0; i < sr_ssr_serifu_cutin_player.Length; i++)
                    {
                        if (sr_ssr_serifu_cutin_player[i] != null )
                            PrepareVideo(sr_ssr_serifu_cutin_player[i]);
                    }
                }

                if (sr_kyara_front_norm_player_single != null)
                    PrepareVideo(sr_kyara_front_norm_player_single);

                if (ssr_kyara_front_norm_player_single != null)
                    PrepareVideo(ssr_kyara_front_norm_player_single);

                if (!isLowEnd && !is_real_lowEnd)
                {
                    if (sr_kyara_front_add_player_single != null)
                        PrepareVideo(sr_kyara_front_add_player_single);

                    if (ssr_kyara_front_add_player_single != null)
                        PrepareVideo(ssr_kyara_front_add_player_single);
                }
            }



            // The rearity 0/1 flash texture and particle are built here once and reused for every
            // such entry in KyaraCardCutin.
            UnityEngine.Object nr_front_obj = GetObjectDirect("gacha_stage_nr_flash");
            if (nr_front_image && nr_front_obj)
            {
                nr_front_image.texture = (Texture2D)nr_front_obj;
            }

            GameObject nr_par = InstanceDirect("gacha_stage_nr_flash_par", GachaFallTransform.parent);
            if(nr_par)
            {
                ParticleSystem ps = nr_par.GetComponent<ParticleSystem>();
                if(ps)
                {
                    nr_flash_par = ps;
                }
            }

        }




        /// <summary>
        /// Public guard for the tap in Update; once true, the sequence cannot be restarted from a
        /// tap.
        /// </summary>
        public bool tryFromStart;

        [SerializeField]
        private VideoPlayer backPlayer;

        [SerializeField]
        private VideoPlayer frontPlayer;

        [SerializeField]
        private VideoPlayer tapPlayer;

        [SerializeField]
        private VideoPlayer cometPlayer;


        [SerializeField]
        private RawImage tap_Background;


        [SerializeField]
        private VideoPlayer stage_back_player;
        [SerializeField]
        private VideoPlayer stage_front1_player;
        [SerializeField]
        private CanvasGroup stage_front2;
        /// <summary>
        /// Indexed by entry; null where the entry's rearity is 1 or below.
        /// </summary>
        private VideoPlayer[] sr_ssr_serifu_cutin_player;
        [SerializeField]
        private RawImage nr_front_image;

		private ParticleSystem nr_flash_par;

        [SerializeField]
        private Shader gacha_kyara_siluette_shad;
        [SerializeField]
        private Image serif_image;

        /// <summary>
        /// skip_serifcutin is set by a timer 3 s into SerifCutin. skip_cut_in is set only by the
        /// rearity 0/1 timer in KyaraCardCutin, so SR and SSR cards wait for a tap.
        /// </summary>
        private bool skip_serifcutin;
        private bool skip_cut_in;

        /// <summary>
        /// NR_WaitCor holds the latest timer from KyaraCardCutin, so a tap can stop it. NR_BG_Cor
        /// holds the background coroutine that StopNR_BG halts.
        /// </summary>
        private Coroutine NR_WaitCor;
        private Coroutine NR_BG_Cor;


        [SerializeField] private RawImage kyara_element_img;
        [SerializeField]
        private RawImage kyara_name_waku_img;
        [SerializeField]
        private Transform kyara_plate_tr;
        [SerializeField]
        private Canvas Kyara_img_canvas;
        [SerializeField]
        private GameObject KyaraImage;
        [SerializeField]
        private Image KyaraImage_main;

        [SerializeField]
        private Image ssr_subimage1;
        [SerializeField]
        private Image ssr_subimage2;

        [SerializeField] private GameObject nr_bg_move_parent;

        [SerializeField] private Image[] nr_bg_images;

        [SerializeField] private Text card_name_back_text;
        [SerializeField] private Text card_name_front_text;
        [SerializeField] private CanvasGroup card_name_canvas_group;
        [SerializeField] private CanvasGroup kyara_waku_canvas_group;

        [SerializeField] private RawImage kyara_name_img;

        [SerializeField]
        private CanvasGroup n_rearity_img_canv;

        [SerializeField]
        private CanvasGroup r_rearity_img_canv;

        [SerializeField] private GameObject gacha_stage_serifcutin_player;

        [SerializeField] private GameObject gacha_stage_kyara_appear_back;

        [SerializeField] private GameObject gacha_stage_kyara_appear_front;

        [SerializeField] private ToJ.Mask ssr_mask1;

        [SerializeField] private ToJ2.Mask2 ssr_mask2;

        [SerializeField] private Image gacha_n_r_speed_effect;
        [SerializeField] private Image[] N_R_dot_img_tr;

        [SerializeField] private Mask ssr_mask;
        [SerializeField] private Image ssr_mask_img;
        [SerializeField] private GameObject ssr_koma_mask_img;

        [SerializeField] private Image white_sun;
        [SerializeField] private Image fall_sun;

        [SerializeField] private GameObject skip_button;

        [SerializeField] private GameObject tap_obj;

        [SerializeField] private ParticleSystem tap_loop_par;


        /// <summary>
        /// Appear players shared by all entries of the same rearity. Each type has a norm player on
        /// Main3 and an additive player on Main2, with their canvases kept for reordering.
        /// </summary>
        private VideoPlayer sr_kyara_front_norm_player_single;

        private VideoPlayer ssr_kyara_front_norm_player_single;

        private VideoPlayer sr_kyara_front_add_player_single;

        private VideoPlayer ssr_kyara_front_add_player_single;

        private Canvas sr_norm_canvas;
        private Canvas ssr_norm_canvas;

        private Canvas sr_add_canvas;
        private Canvas ssr_add_canvas;

        [SerializeField]
        private RawImage tap_buildings_mask_img;
        [SerializeField]
        private Image gacha_batch_bg;
        [SerializeField]
        private Transform GachaFallTransform;

        [SerializeField] private Image sr_ssr_low_end_img;
        [SerializeField] private Image sr_ssr_low_end_img_add;


        /// <summary>
        /// RawImage of the norm appear player currently showing. Its alpha pulses between 1 and
        /// 0.63 until KyaraAppearSequence kills the tween.
        /// </summary>
        private RawImage sr_ssr_loop_img;






        /// <summary>
        /// Main timeline after the tap. It plays the tap video, the comet video and the falling
        /// background with the particle fall, then fades through fall_sun into the stage. It
        /// releases each finished video and particle set along the way, then lands the stage
        /// comets.
        /// </summary>
        IEnumerator GachaFlowCoroutine()
        {
            if (tap_obj)
            {
                tap_obj.SetActive(false);
                if (tap_loop_par)
                    tap_loop_par.Stop();
            }

            // Fallback wait after the tap video; the comet video later replaces it with its clip
            // length when a clip is assigned.
            float wait_time = 1.66f;

            if (tapPlayer)
            {
                tapPlayer.gameObject.SetActive(true);
                PlayVideo(tapPlayer);

                float ff_test = 0f;
                // Bounded wait: it polls until the player reports playing or 0.8 s of frame time
                // has passed, so a clip that never starts costs at most 0.8 s.
                while (!tapPlayer.isPlaying && ff_test < 0.8f)
                {
                    yield return null;
                    ff_test += Time.deltaTime;
                }
            }

            StartCoroutine(After_tap_sound());

            yield return new WaitForSeconds(wait_time);

            wait_time = 1.48f;
            if (cometPlayer)
            {
                cometPlayer.gameObject.SetActive(true);
                PlayVideo(cometPlayer);
                // URL-based players have no clip, so the 1.48 s fallback is kept for them.
                if (cometPlayer.clip)
                    wait_time = (float)cometPlayer.clip.length;
            }

            StartCoroutine(Star_audio_test());
            if (tap_Background)
                tap_Background.gameObject.SetActive(false);


            yield return new WaitForSeconds(wait_time);
            if (backPlayer)
            {
                backPlayer.gameObject.SetActive(true);
                PlayVideo(backPlayer);
            }
            // Plays only off Android. frontPlayer was cleared by AndroidUseless during
            // SetGachaInfo, so this finds it null.
            if (Application.platform != RuntimePlatform.Android && frontPlayer)
            {
                frontPlayer.gameObject.SetActive(true);
                PlayVideo(frontPlayer);
            }

            StartCometFall();

            StartCoroutine(star_fall_audio());

            // Unbinds Main1 from the tap player and deactivates it, so the background player now
            // using Main1 is its only writer.
            DestroyVideoPlayerRender(tapPlayer);
            tapPlayer = null;

            wait_time = 2.7f;
            // 2.7 s of falling, then fall_sun fades in over 0.3 s to cover the switch to the
            // stage.
            yield return new WaitForSeconds(wait_time);
            if (fall_sun)
            {
                fall_sun.color = white_clear;
                fall_sun.gameObject.SetActive(true);
                fall_sun.DOFade(1f, 0.3f);
            }
            yield return new WaitForSeconds(0.3f);

            DestroyVideoPlayerRender(cometPlayer);
            cometPlayer = null;

            // The particle comets, camera and camera view are switched off and their fields
            // cleared, so nothing renders into Main3 before the appear players use it.
            if (comet != null)
            {
                for (int i = 0; i < cometNum; i++)
                {
                    if (comet[i])
                        comet[i].SetActive(false);
                }
            }
            comet = null;
            if (gachaCamera)
                gachaCamera.gameObject.SetActive(false);

            if (gachaCameraView)
                gachaCameraView.gameObject.SetActive(false);

            gachaCamera = null;
            gachaCameraView = null;

            DestroyVideoPlayerRender(backPlayer);
            backPlayer = null;

            if (stage_back_player)
            {
                stage_back_player.gameObject.SetActive(true);
                gacha_batch_bg.gameObject.SetActive(true);
                PlayVideo(stage_back_player);
                float ff_test = 0f;
                // Waits until the stage video is playing and past frame 2, capped at 0.8 s, before
                // landing comets over it.
                while ((!stage_back_player.isPlaying || stage_back_player.frame < 3) && ff_test < 0.8f)
                {
                    yield return null;
                    ff_test += Time.deltaTime;
                }
                CreateStageComet();
            }




            // The cover fades back out over 0.3 s and is deactivated when the fade completes.
            if (fall_sun)
            {
                fall_sun.DOFade(0f, 0.3f).OnComplete(() =>
                {
                    if(fall_sun)
                        fall_sun.gameObject.SetActive(false);
                });
            }

            wait_time = 0.6f;
            yield return new WaitForSeconds(wait_time);

            // The stage front video starts transparent and fades in over 0.3 s after a 0.15 s
            // delay.
            if (stage_front1_player)
            {
                RawImage mater_f1 = stage_front1_player.GetComponent<RawImage>();
                if (mater_f1)
                {
                    mater_f1.color = white_clear;
                }
                stage_front1_player.gameObject.SetActive(true);
                PlayVideo(stage_front1_player);

                if (mater_f1)
                {
                    mater_f1.DOFade(1f, 0.3f).SetDelay(0.15f);
                }
            }

            wait_time = 0.5f;
            yield return new WaitForSeconds(wait_time);
            // frontPlayer is released after the stage is shown; the null check inside
            // DestroyVideoPlayerRender covers the case where it was removed earlier.
            DestroyVideoPlayerRender(frontPlayer);
            frontPlayer = null;

            wait_time = 1.5f;
            yield return new WaitForSeconds(wait_time);
        }

        /// <summary>
        /// Plays the wind sound 0.3 s after the tap, alongside the tap video.
        /// </summary>
        IEnumerator After_tap_sound()
        {
            yield return new WaitForSeconds(0.3f);

            V2ResourceManager.Instance.GetObject("wind", (UnityEngine.Object obj) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);
            });
        }

        /// <summary>
        /// Star sounds timed with the comet video. Ten entries give six star sounds 0.04 s apart
        /// and other counts give one, then the scatter sound follows 0.2 s later. For ten entries
        /// that is 0.44 s after start.
        /// </summary>
        IEnumerator Star_audio_test()
        {
            int star_se_num = 1;
            if (cometNum == 10)
                star_se_num = 6;

            for (int i = 0; i < star_se_num; i++)
            {
                V2ResourceManager.Instance.GetObject("star", (UnityEngine.Object obj) =>
                {
                    AudioManager.Instance.PlaySe((AudioClip)obj);


                });
                yield return new WaitForSeconds(0.04f);
            }


            yield return new WaitForSeconds(0.2f);

            V2ResourceManager.Instance.GetObject("star_scatter", (UnityEngine.Object obj) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);


            });

        }

        /// <summary>
        /// Falling sound cues at 0, 0.5, 1.25 and 1.5 s after the fall starts; the colour-change
        /// sound plays twice.
        /// </summary>
        IEnumerator star_fall_audio()
        {
            V2ResourceManager.Instance.GetObject("star_fall_1", (UnityEngine.Object obj) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);

            });
            yield return new WaitForSeconds(0.5f);

            V2ResourceManager.Instance.GetObject("star_fall_2", (UnityEngine.Object obj) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);

            });

            yield return new WaitForSeconds(0.75f);

            V2ResourceManager.Instance.GetObject("star_color_change", (UnityEngine.Object obj) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);

            });

            yield return new WaitForSeconds(0.25f);

            V2ResourceManager.Instance.GetObject("star_color_change", (UnityEngine.Object obj) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);

            });

        }

        /// <summary>
        /// After 0.55 s plays star_num star sounds 0.1 s apart. With 4, the last plays at 0.85 s.
        /// </summary>
        IEnumerator StarSound(int star_num)
        {
            yield return new WaitForSeconds(0.55f);

            for (int i = 0; i < star_num; i++)
            {
                V2ResourceManager.Instance.GetObject("rarity_star", (UnityEngine.Object obj2) =>
                {
                    AudioManager.Instance.PlaySe((AudioClip)obj2);

                });
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Plays the card name sound after the given delay. KyaraCardCutin passes 1.1 s, just
        /// before the name fades in at 1.3 s.
        /// </summary>
        IEnumerator card_name_audio(float ti)
        {
            yield return new WaitForSeconds(ti);

            V2ResourceManager.Instance.GetObject("rare_card_name", (UnityEngine.Object obj2) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj2);

            });
        }





        /// <summary>
        /// Entries for this run, sized to cometNum by SetGachaInfo. Each holds rearity, sprites,
        /// name, elements and card id.
        /// </summary>
        GachaKyaraInfo[] info;





        /// <summary>
        /// Creates one stage object per entry with the prefab and ball material matching its
        /// rearity and lays them out in two rows. MoveStageComet starts only after the landing
        /// particle has loaded.
        /// </summary>
        void CreateStageComet()
        {
            stage_comet = new GameObject[cometNum];


            for (int i = 0; i < cometNum; i++)
            {
                if (info[i].rearity == 3)
                {
                    stage_comet[i] = InstanceDirect("gacha_stage_ssr", GachaFallTransform.parent);
                    AddMaterial(stage_comet[i], "gacha_ssr_ball_mat");
                }
                else if (info[i].rearity == 2)
                {
                    stage_comet[i] = InstanceDirect("gacha_stage_sr", GachaFallTransform.parent);
                    AddMaterial(stage_comet[i], "gacha_sr_ball_mat");
                }
                else
                {
                    stage_comet[i] = InstanceDirect("gacha_stage_r", GachaFallTransform.parent);
                    AddMaterial(stage_comet[i], "gacha_r_ball_mat");
                }

                if (stage_comet[i])
                {
                    // A single entry uses the middle slot of the lower row (index 2). With several
                    // entries, 0–4 fill the upper row and 5 and up fill the lower row.
                    if (cometNum == 1)
                        stage_comet[i].transform.localPosition = stage_comet_pos_start_down + new Vector3(lat_diff * 2, 0f, 0f);
                    else if (i < 5)
                        stage_comet[i].transform.localPosition = stage_comet_pos_start_up + new Vector3(lat_diff * i, 0f, 0f);
                    else
                        stage_comet[i].transform.localPosition = stage_comet_pos_start_down + new Vector3(lat_diff * (i - 5), 0f, 0f);
                }


            }



			// MoveStageComet is started from the load callback, so its later InstanceDirect calls
			// look up a name that has already been requested.
			LoadResource("gacha_stage_arrive_par", (UnityEngine.Object w) =>
			{
				StartCoroutine(MoveStageComet());
			});
        }

        /// <summary>
        /// Drops each stage object in turn. Each plays its fall sound and particle and moves to its
        /// row height in 0.1 s, then gets a landing particle. The objects are then replaced by
        /// silhouettes, and KyaraAppearSequence is chained.
        /// </summary>
        IEnumerator MoveStageComet()
        {
            for (int i = 0; i < cometNum; i++)
            {
                if (stage_comet != null && stage_comet.Length > i && stage_comet[i])
                {
                    GameObject c_comet = stage_comet[i];

                    // Captured per iteration through c_comet, so each landing callback parents the
                    // particle to its own object even though the loop has moved on.
                    UnityAction Move_Comet = () => 
                    {
                        if(c_comet)
                        {
                            GameObject arrive_par = InstanceDirect("gacha_stage_arrive_par", c_comet.transform);
                            if (arrive_par)
                            {
                                arrive_par.transform.localPosition = arrive_par_relative_pos;
                            }
                        }
                    };





                    V2ResourceManager.Instance.GetObject("steage_fall", (UnityEngine.Object obj2) =>
                    {
                        AudioManager.Instance.PlaySe((AudioClip)obj2);

                    });
                    ParticleSystem par = c_comet.GetComponent<ParticleSystem>();
                    if (par)
                    {
                        // Sorting order 20 on the Effect layer is set on the object and its direct
                        // children before playing.
                        SetOrderInLayerToAllChildren(c_comet, 20);
                        par.Play();
                    }
                    float refY = 0f;
                    if (cometNum == 1)
                        refY = down_endY;
                    else if (i < 5)
                        refY = up_endY;
                    else
                        refY = down_endY;

                    c_comet.transform.DOLocalMoveY(refY, 0.1f).OnComplete(() => 
                    {
                        Move_Comet();
                    });

                    

                    // 0.05 s between drops and an extra 0.1 s after the fifth, which separates the
                    // upper and lower rows.
                    yield return new WaitForSeconds(0.05f);
                    if (i == 4)
                        yield return new WaitForSeconds(0.1f);
                }
            }



            V2ResourceManager.Instance.GetObject("stage_smoke", (UnityEngine.Object obj2) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj2);

            });
            yield return new WaitForSeconds(0.4f);
            
            // Unloads tracked textures mid-sequence. need_toUnload_tex holds the comet tail
            // texture, and the comets are already hidden at this point.
            UnloadAllResources();
            GameObject[] stage_comet_tmp = stage_comet;
            // Landed positions are copied first because the stage objects are hidden next and the
            // silhouettes are placed from these values.
            Vector3[] store_pos = new Vector3[cometNum];
            if (stage_comet_tmp != null)
            {
                for (int i = 0; i < stage_comet_tmp.Length; i++)
                {
                    store_pos[i] = stage_comet_tmp[i].transform.localPosition;
                    stage_comet_tmp[i].SetActive(false);
                }
            }
            Texture2D silouette_mask = null;
            UnityEngine.Object dumspr = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("gacha_silouette_mask");
            if (dumspr)
            {
                silouette_mask = (Texture2D)dumspr;
            }
            Image[] kyaras = new Image[cometNum];
            for (int i = 0; i < cometNum; i++)
            {
                GameObject silu_obj = InstanceDirect("gacha_kyara_silouette", GachaFallTransform.parent);
                if (silu_obj)
                {
                    silu_obj.transform.localPosition = store_pos[i] + kyara_silouette_offset;
                    silu_obj.transform.localEulerAngles = kyara_anim_rot;
                    Image img = silu_obj.GetComponent<Image>();
                    if (img)
                    {
                        // Each silhouette gets its own material instance, so the per-entry
                        // _AlphaValue fades in KyaraAppearSequence do not affect the others.
                        Material mat = new Material(gacha_kyara_siluette_shad);
                        if (mat)
                        {
                            mat.SetFloat("_FadeRange", 0.2f);
                            mat.SetFloat("_AlphaValue", 1f);
                            mat.SetColor("_ColorTop", silTopCol);
                            mat.SetColor("_ColorBot", silBotCol);
                            mat.SetTexture("_MaskTex", silouette_mask);

                            Sprite kyara_sil = info[i].sd_image;
                            if (kyara_sil)
                            {
                                mat.SetTexture("_MainTex", kyara_sil.texture);
                            }


                            img.material = mat;
                        }
                        kyaras[i] = img;

                        float scale_duration = 0.6f;
                        // Endless Y-scale pulse to 0.95 and back. The random delay of up to one
                        // period keeps the silhouettes out of step.
                        img.transform.DOScaleY(0.95f, scale_duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(UnityEngine.Random.Range(0f, scale_duration));
                    }
                    Canvas cvs = silu_obj.GetComponent<Canvas>();
                    // Silhouette canvases use even orders i*2, while KyaraAppearSequence gives
                    // entry i's particles i*2+1 and i*2+2.
                    if (cvs)
                        cvs.sortingOrder = i * 2;

                }

                Vector3 pos_ref_sub = store_pos[i];
                // The appear particle loads asynchronously. Its position is copied into
                // pos_ref_sub per iteration, and Destroy removes it 0.5 s later.
                Instance("gacha_stage_appear_par", GachaFallTransform.parent, (GameObject app_par) =>
                {
                    if (app_par)
                    {
                        SetOrderInLayerToAllChildren(app_par, 40);
                        app_par.transform.localPosition = pos_ref_sub;
                        Destroy(app_par.gameObject, 0.5f);
                    }
                });
            }


            V2ResourceManager.Instance.GetObject("stage_light_up", (UnityEngine.Object obj2) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj2);

            });
            V2ResourceManager.Instance.GetObject("stage_cheer_first", (UnityEngine.Object obj2) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj2);
            });

            // 1.05 s for the light and cheer, then the selium fade-in, then 0.25 s before the
            // per-entry reveal.
            yield return new WaitForSeconds(1.05f);

            SetSelium();

            yield return new WaitForSeconds(0.25f);

            StartCoroutine(KyaraAppearSequence(kyaras));
        }



        /// <summary>
        /// Reveals entries one at a time. It fades each silhouette and flashes its light, plays the
        /// cut-in for rearity above 1 and the card presentation for every entry. It waits for a
        /// timer or tap, clears the shared UI and resumes the stage video, and after the last entry
        /// ends the effect.
        /// </summary>
        IEnumerator KyaraAppearSequence(Image[] kyaras)
        {
            if (stage_comet != null)
            {
                for (int i = 0; i < stage_comet.Length; i++)
                {
                    stage_comet[i].SetActive(false);
                }

            }
            stage_comet = null;
            DestroyVideoPlayerRender(stage_front1_player);
            if (stage_front1_player)
                stage_front1_player.gameObject.SetActive(false);

            float fadetime = 1f;

            for (int i = 0; i < cometNum; i++)
            {
                if (kyaras[i])
                {
                    // Odd order i*2+1, one above this entry's silhouette canvas, for the light and
                    // loop particles; the ring particle uses one higher still.
                    int orderInLayer = i * 2 + 1;
                    string par_pref_name = "gacha_stage_kyara_kira_r_par";
                    if (info[i].rearity == 3)
                        par_pref_name = "gacha_stage_kyara_kira_ssr_par";
                        

                    // The ring particle loads asynchronously and reads kyaras[i] through the
                    // captured loop variable when the callback runs; it is destroyed after
                    // fadetime.
                    Instance(par_pref_name, GachaFallTransform.parent, (GameObject circle_par) =>
                    {
                        if (circle_par)
                        {
                            circle_par.transform.localPosition = kyaras[i].transform.localPosition + kyara_pos_offset;
                            SetOrderInLayerToAllChildren(circle_par, orderInLayer + 1);
                            Destroy(circle_par, fadetime);
                        }
                    });

                    V2ResourceManager.Instance.GetObject("sd_light_up", (UnityEngine.Object obj2) =>
                    {
                        AudioManager.Instance.PlaySe((AudioClip)obj2);

                    });



                    par_pref_name = "gacha_stage_light_r_pr";
                    if (info[i].rearity == 3)
                        par_pref_name = "gacha_stage_light_ssr_pr";

                    GameObject app_par = InstanceDirect(par_pref_name, GachaFallTransform.parent);
                    ParticleSystem pasy = null;
                    if (app_par)
                    {
                        if (cometNum == 1)
                            app_par.transform.localPosition = stage_light_bot_pos + new Vector3(lat_diff * 2, 0f, 0f);
                        else if (i < 5)
                            app_par.transform.localPosition = stage_light_up_pos + new Vector3(lat_diff * i, 0f, 0f);
                        else
                            app_par.transform.localPosition = stage_light_bot_pos + new Vector3(lat_diff * (i - 5), 0f, 0f);

                        SetOrderInLayerToAllChildren(app_par, orderInLayer);

						pasy = app_par.GetComponent<ParticleSystem>();
                        if (pasy)
                        {
                            // Single entries and the lower row get a taller light:
                            // sizeOverLifetime.y is set to 2.5 through the module handle, which
                            // writes straight to the particle system.
                            if (cometNum == 1 || i > 4)
                            {
                                var psysShape = pasy.sizeOverLifetime;

                                psysShape.y = 2.5f;
                            }
                        }
                    }



                    // The silhouette's shader alpha goes from 1 to 0 over one second while the
                    // light plays, then the loop waits the same second.
                    StartCoroutine(FadeImageFloat(kyaras[i], "_AlphaValue", 1f, 0f, fadetime));


                    yield return new WaitForSeconds(1.0f);


                    // The light plays for 0.13 s and is then paused, holding that frame.
                    if(pasy)
                    {
						pasy.Play();

						yield return new WaitForSeconds(0.13f);
						if (pasy)
							pasy.Pause();
					}

                    if(KyaraImage_main)
                    {
                        KyaraImage_main.sprite = info[i].kyara_fullImage;
                        KyaraImage_main.SetNativeSize();
                    }

                    // Rearity 2 and 3 get the cut-in. The skip button is hidden for its length and
                    // the loop waits until the 3 s timer sets skip_serifcutin or a press is
                    // detected.
                    if (info[i].rearity > 1)
                    {
                        if (skip_button)
                            skip_button.SetActive(false);
                        yield return StartCoroutine(SerifCutin(i));


                        while (!skip_serifcutin)
                        {
                            if (Input.GetMouseButtonDown(0))
                                break;

                            yield return null;
                        }

                    }

                    // The cut-in is paused, rewound to frame 0 and released from Main2, which also
                    // deactivates its object.
                    if (sr_ssr_serifu_cutin_player != null)
                    {
                        if (sr_ssr_serifu_cutin_player.Length > i)
                        {
                            if (sr_ssr_serifu_cutin_player[i] != null)
                            {
                                sr_ssr_serifu_cutin_player[i].Pause();
                                sr_ssr_serifu_cutin_player[i].frame = 0;
                                DestroyVideoPlayerRender(sr_ssr_serifu_cutin_player[i]);

                            }
                        }
                    }
                    if (KyaraImage)
                        KyaraImage.gameObject.SetActive(false);


                    yield return StartCoroutine(KyaraCardCutin(i));

                    // Loop particles are parented to the silhouette. Rearity 3 gets an inner loop
                    // at order 1 and a scaled outer loop, and rearity 2 gets one rotated loop.
                    if (info[i].rearity > 1)
                    {
                        if(pasy)
                            Destroy(pasy.gameObject);
                        
                        Vector3 par_pos = kyara_pos_offset;
                        par_pref_name = "gacha_stage_kyara_sr_loop_par";
                        if(info[i].rearity == 3)
                        {
                            par_pref_name = "gacha_stage_kyara_ssr_loop_par";
                            Instance("gacha_stage_kyara_ssr_uchigawa_loop_par", kyaras[i].transform, (GameObject uchigawa_par) => 
                            {
                                if(uchigawa_par)
                                {
                                    uchigawa_par.transform.localPosition = par_pos;
                                    SetOrderInLayerToAllChildren(uchigawa_par, 1);
                                }
                            });

                            Instance(par_pref_name, kyaras[i].transform, (GameObject loopPar) => 
                            {
                                if (loopPar)
                                {
                                    loopPar.transform.localPosition = par_pos;
                                    SetOrderInLayerToAllChildren(loopPar, orderInLayer);
                                }
                                if (loopPar)
                                {
                                    loopPar.transform.localScale = loop_par_scale;
                                }
                            });
                        }
                        else
                        {
                            Instance(par_pref_name, kyaras[i].transform, (GameObject loopPar) =>
                            {
                                if (loopPar)
                                {
                                    loopPar.transform.localPosition = par_pos;
                                    loopPar.transform.localEulerAngles = loop_par_rot;
                                    SetOrderInLayerToAllChildren(loopPar, orderInLayer);
                                }

                            });
                        }
                    }




                    // Rearity 0/1 entries advance on their 1.85 s timer or a press. SR and SSR
                    // wait for a press, which also stops NR_WaitCor so its pending pause callback
                    // never runs.
                    while (!skip_cut_in)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            if (NR_WaitCor != null)
                                StopCoroutine(NR_WaitCor);
                            break;
                        }
                        yield return null;
                    }

                    if (stage_front2)
                    {
                        if (!stage_front2.gameObject.activeSelf)
                            stage_front2.gameObject.SetActive(true);
                    }
                    // Cleared here so the next entry starts waiting again.
                    skip_cut_in = false;
                    if (white_sun)
                    {
                        if (white_sun.gameObject.activeSelf)
                            white_sun.gameObject.SetActive(false);
                    }

                    // Shared card UI is hidden and tweens are killed so the next entry starts from
                    // a clean state.
                    if (isLowEnd)
                    {
                        if (sr_ssr_low_end_img)
                        {
                            if (sr_ssr_low_end_img.gameObject.activeSelf)
                            {
                                sr_ssr_low_end_img.gameObject.SetActive(false);
                                sr_ssr_low_end_img.sprite = null;
                            }
                        }
                    }
                    if (sr_ssr_low_end_img_add)
                    {
                        if (sr_ssr_low_end_img_add.gameObject.activeSelf)
                            sr_ssr_low_end_img_add.gameObject.SetActive(false);
                    }
                    if(sr_ssr_loop_img)
                    {
                        sr_ssr_loop_img.DOKill();
                    }
                    if(pasy)
                        Destroy(pasy.gameObject);

                    if(KyaraImage)
                    {
                        if(KyaraImage.gameObject.activeSelf)
                            KyaraImage.gameObject.SetActive(false);
                    }


                    if (kyara_element_img && kyara_name_waku_img)
                    {
                        if (kyara_element_img.gameObject.activeSelf)
                            kyara_element_img.gameObject.SetActive(false);

                        if (kyara_name_waku_img.gameObject.activeSelf)
                            kyara_name_waku_img.gameObject.SetActive(false);
                    }

                    if(card_name_canvas_group)
                    {
                        card_name_canvas_group.DOKill(false);
                        card_name_canvas_group.alpha = 0f;


                    }


                    // Rearity 0/1 teardown stops the background coroutine, the flash particle and
                    // the front flash, and hides the badge for 0 or 1.
                    if (info[i].rearity <= 1)
                    {
                        StopNR_BG();
                        if (nr_flash_par)
							nr_flash_par.Stop();

                        if (nr_front_image)
                        {
                            nr_front_image.gameObject.SetActive(false);
                            nr_front_image.DOKill(false);
                        }
                        if (info[i].rearity == 0)
                        {
                            if(n_rearity_img_canv)
                            {
                                n_rearity_img_canv.gameObject.SetActive(false);
                            }
                        }
                        else if (info[i].rearity == 1)
                        {
                            if (r_rearity_img_canv)
                            {
                                r_rearity_img_canv.gameObject.SetActive(false);
                            }
                        }

                    }
                    else
                    {
                        // SR and SSR teardown shows the skip button again, rewinds the shared
                        // appear players and pushes their canvases to order -20, leaving them
                        // active but behind the other layers.
                        if (skip_button)
                            skip_button.SetActive(true);

                        if (!isLowEnd)
                        {
                            if (info[i].rearity == 2)
                            {
                                if (sr_kyara_front_add_player_single && sr_kyara_front_norm_player_single)
                                {
                                    sr_kyara_front_norm_player_single.Pause();
                                    sr_kyara_front_norm_player_single.frame = 0;

                                    if (sr_norm_canvas)
                                        sr_norm_canvas.sortingOrder = -20;

                                    // KyaraCardCutin deactivated the other type's norm player, so
                                    // this rearity 2 branch reactivates the rearity 3 one; the
                                    // rearity 3 branch does the reverse.
                                    if (ssr_kyara_front_norm_player_single)
                                    {
                                        if (!ssr_kyara_front_norm_player_single.gameObject.activeSelf)
                                            ssr_kyara_front_norm_player_single.gameObject.SetActive(true);
                                    }

                                    if (!isLowEnd && !is_real_lowEnd)
                                    {

                                        sr_kyara_front_add_player_single.Pause();
                                        sr_kyara_front_add_player_single.frame = 0;

                                        if (sr_add_canvas)
                                            sr_add_canvas.sortingOrder = -20;
                                    }
                                }
                            }
                            else
                            {
                                if (ssr_kyara_front_add_player_single && ssr_kyara_front_norm_player_single)
                                {
                                    ssr_kyara_front_norm_player_single.Pause();
                                    ssr_kyara_front_norm_player_single.frame = 0;

                                    if (ssr_norm_canvas)
                                        ssr_norm_canvas.sortingOrder = -20;

                                    if (sr_kyara_front_norm_player_single)
                                    {
                                        if (!sr_kyara_front_norm_player_single.gameObject.activeSelf)
                                            sr_kyara_front_norm_player_single.gameObject.SetActive(true);
                                    }

                                    if (!isLowEnd && !is_real_lowEnd)
                                    {

                                        ssr_kyara_front_add_player_single.Pause();
                                        ssr_kyara_front_add_player_single.frame = 0;

                                        if (ssr_add_canvas)
                                            ssr_add_canvas.sortingOrder = -20;
                                    }
                                }
                            }
                        }

                    }
                    // The stage background paused in SerifCutin resumes after every entry.
                    PlayVideo(stage_back_player);
                }
            }

            // After the last entry the final cheer plays and PrepareToEnd runs 1 s later.
            V2ResourceManager.Instance.GetObject("stage_cheer_last", (UnityEngine.Object obj2) =>
            {
                AudioManager.Instance.PlaySe((AudioClip)obj2);

            });
            yield return new WaitForSeconds(1.0f);
            PrepareToEnd();
        }


        /// <summary>
        /// One-shot gate in front of EndEffect, shared by SkipGacha and the natural end.
        /// </summary>
        void PrepareToEnd()
        {
            if (end)
                return;

            end = true;
            EndEffect();
        }



        /// <summary>
        /// Runs callback after time seconds. The Coroutine it returns can be stopped to cancel the
        /// callback, as done with NR_WaitCor.
        /// </summary>
        IEnumerator WaitAndCallBack(float time, UnityAction callback)
        {
            yield return new WaitForSeconds(time);

            if (callback != null)
                callback();
        }




        /// <summary>
        /// Cut-in for one entry with a cut-in player. It pauses the stage, flashes fall_sun, plays
        /// the cut-in video, then shows the rearity 2 or 3 serif and voice and arms the 3 s
        /// skip_serifcutin timer. Entries without a player only wait 0.5 s.
        /// </summary>
        IEnumerator SerifCutin(int kyaraNum)
        {
            skip_serifcutin = false;
            if (sr_ssr_serifu_cutin_player != null)
            {
                if (sr_ssr_serifu_cutin_player.Length > kyaraNum)
                {
                    if (sr_ssr_serifu_cutin_player[kyaraNum] != null)
                    {
                        if (stage_back_player)
                        {
                            stage_back_player.Pause();
                        }
                        if (fall_sun)
                        {
                            fall_sun.color = white_clear;
                            fall_sun.gameObject.SetActive(true);
                            fall_sun.DOFade(1f, 0.2f);
                        }
                        yield return new WaitForSeconds(0.15f);



                        if (info[kyaraNum].rearity == 2 && sr_ssr_serifu_cutin_player[kyaraNum])
                        {
                            // Rearity 2 cut-ins play at 0.75 speed; rearity 3 keeps the player's
                            // current speed.
                            sr_ssr_serifu_cutin_player[kyaraNum].playbackSpeed = 0.75f;
                        }

                        PlayVideo(sr_ssr_serifu_cutin_player[kyaraNum]);
                        sr_ssr_serifu_cutin_player[kyaraNum].gameObject.SetActive(true);



                        if (stage_front2)
                        {
                            stage_front2.gameObject.SetActive(false);
                        }

                        float ff_test = 0f;
                        // Bounded wait for the cut-in to reach frame 3, capped at 0.8 s, before
                        // the cover fades out.
                        while ((!sr_ssr_serifu_cutin_player[kyaraNum].isPlaying || sr_ssr_serifu_cutin_player[kyaraNum].frame < 3) && ff_test < 0.8f)
                        {
                            yield return null;
                            ff_test += Time.deltaTime;
                        }

                        if (fall_sun)
                        {
                            fall_sun.DOFade(0f, 0.2f).OnComplete(() =>
                            {
                                if (fall_sun)
                                    fall_sun.gameObject.SetActive(false);
                            });
                        }


                        V2ResourceManager.Instance.GetObject("rare_voice_1", (UnityEngine.Object obj) =>
                        {
                            AudioManager.Instance.PlaySe((AudioClip)obj);

                        });
                        if (serif_image)
                        {
                            V2ResourceManager.Instance.GetObject("rare_voice_2", (UnityEngine.Object obj) =>
                            {
                                AudioManager.Instance.PlaySe((AudioClip)obj);

                            });


                            serif_image.transform.localScale = serifu_scale;


                            if (info[kyaraNum].serifu)
                            {
                                serif_image.sprite = info[kyaraNum].serifu;
                            }
                            serif_image.SetNativeSize();
                            if (info[kyaraNum].rearity == 2)
                            {
                                // Voice clip name built from the card id, e.g. card_id 123 gives
                                // "audition_judge_card_123_1"; it plays on the voice channel, not
                                // as a sound effect.
                                V2ResourceManager.Instance.GetObject("audition_judge_card_" + info[kyaraNum].card_id + "_1", (UnityEngine.Object obj) =>
                                {
                                    AudioManager.Instance.PlayVoice((AudioClip)obj);

                                });


                                serif_image.gameObject.SetActive(true);

                                if (serif_image.material)
                                {
                                    // The serif starts hidden with a soft edge range, fades in
                                    // over 0.15 s and grows from 0.8 to 1 over 3 s.
                                    serif_image.material.SetFloat("_AlphaValue", 0f);
                                    serif_image.material.SetFloat("_FadeRange", 4f);
                                    StartCoroutine(FadeImageFloat(serif_image, "_AlphaValue", 0f, 1f, 0.15f, 0f));

                                }

                                serif_image.transform.DOScale(1f, 3f);

                                // After 3 s the wait loop in KyaraAppearSequence may move on. The
                                // video is paused earlier, at 2.19 s, holding its frame.
                                StartCoroutine(WaitAndCallBack(3f, () =>
                                {
                                    skip_serifcutin = true;
                                }));

                                StartCoroutine(WaitAndCallBack(2.19f, () =>
                                {
                                    if (sr_ssr_serifu_cutin_player[kyaraNum])
                                    {
                                        sr_ssr_serifu_cutin_player[kyaraNum].Pause();
                                    }
                                }));
                            }
                            else
                            {

                                serif_image.gameObject.SetActive(false);

                            }
                        }



                        // Rearity 3 turns on the panel masks and starts SSRSubAppear. After 1 s it
                        // plays the voices, removes the masks and fades the serif in over 1 s.
                        if (info[kyaraNum].rearity == 3)
                        {
                            if (ssr_mask && ssr_mask_img && ssr_koma_mask_img)
                            {
                                ssr_mask.enabled = true;
                                ssr_mask_img.color = Color.white;
                                ssr_koma_mask_img.SetActive(true);
                            }

                            StartCoroutine(SSRSubAppear(info[kyaraNum].kyara_fullImage));


                            yield return new WaitForSeconds(1f);

                            V2ResourceManager.Instance.GetObject("audition_judge_card_" + info[kyaraNum].card_id + "_1", (UnityEngine.Object obj) =>
                            {
                                AudioManager.Instance.PlayVoice((AudioClip)obj);

                            });

                            V2ResourceManager.Instance.GetObject("rare_voice_2", (UnityEngine.Object obj) =>
                            {
                                AudioManager.Instance.PlaySe((AudioClip)obj);

                            });

                            if (ssr_mask && ssr_mask_img && ssr_koma_mask_img)
                            {
                                ssr_mask.enabled = false;
                                ssr_mask_img.color = white_clear;
                                ssr_koma_mask_img.SetActive(false);
                            }

                            if (KyaraImage)
                                KyaraImage.gameObject.SetActive(false);

                            if (serif_image)
                            {
                                serif_image.gameObject.SetActive(true);
                                if (serif_image.material)
                                {
                                    serif_image.material.SetFloat("_AlphaValue", 0f);
                                }
                                StartCoroutine(FadeImageFloat(serif_image, "_AlphaValue", 0f, 1f, 1.0f, 0f));


                                serif_image.transform.DOScale(1.2f, 3f);


                            }

                            // Both timers start after the 1 s wait, so the video pauses 2.9 s and
                            // the skip flag rises 4 s after the masks appear.
                            StartCoroutine(WaitAndCallBack(1.9f, () =>
                            {
                                if (sr_ssr_serifu_cutin_player[kyaraNum])
                                {
                                    sr_ssr_serifu_cutin_player[kyaraNum].Pause();
                                }
                            }));


                            StartCoroutine(WaitAndCallBack(3f, () =>
                            {
                                skip_serifcutin = true;
                            }));
                        }



                        if (white_sun)
                        {
                            white_sun.transform.localPosition = Vector3.zero;
                            white_sun.transform.localScale = Vector3.one;
                            white_sun.gameObject.SetActive(true);
                            white_sun.color = white_clear;
                            // Fading from transparent to 0 only acts as a 2 s delay. The callback
                            // then fades the sun in while it scales to 8.42 and moves to
                            // white_sun_end_pos over 0.8 s.
                            white_sun.DOFade(0f, 2f).OnComplete(() =>
                            {
                                if (white_sun)
                                {
                                    white_sun.DOFade(1f, 0.8f);
                                    white_sun.transform.DOScale(8.42f, 0.8f);
                                    white_sun.transform.DOLocalMove(white_sun_end_pos, 0.8f);
                                }
                            });
                        }

                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }







        /// <summary>
        /// Card presentation for one entry. It fills the name plate, then either runs the rearity
        /// 0/1 badge, background and timer, or plays the rearity 2/3 appear videos with the flash,
        /// sounds and plate fade. It returns after the setup waits while the looping parts
        /// continue.
        /// </summary>
        IEnumerator KyaraCardCutin(int kyaraNum)
        {

            string el_str = GetCardElementString(info[kyaraNum].cardElement);


            UnityEngine.Object el_obj = GetObjectDirect(card_waku_name + el_str);

            // The name image and frame are filled only when the frame texture exists. The name
            // image is tinted by card element and resized to its native size.
            if (el_obj)
            {
                if (kyara_name_img)
                {
                    if (info[kyaraNum].kyara_name_image)
                    {
                        kyara_name_img.texture = info[kyaraNum].kyara_name_image.texture;
                    }
                    kyara_name_img.color = GetColorFromElement(info[kyaraNum].cardElement);
                    kyara_name_img.SetNativeSize();
                }

                kyara_name_waku_img.texture = (Texture2D)el_obj;

            }




            if (serif_image)
                serif_image.gameObject.SetActive(false);

            skip_serifcutin = false;
            if (KyaraImage && KyaraImage_main)
            {

                // The SSR sub images are hidden and the main image is reset to unit scale, centre
                // and opaque white before the card shows.
                if(ssr_subimage1)
                {
                    ssr_subimage1.gameObject.SetActive(false);
                }
                if (ssr_subimage1)
                {
                    ssr_subimage2.gameObject.SetActive(false);
                }
                KyaraImage_main.transform.localScale = Vector3.one;
                KyaraImage_main.transform.localPosition = Vector3.zero;
                KyaraImage_main.color = Color.white;
                KyaraImage.gameObject.SetActive(true);
            }




            // Rearity 0/1 path: the card canvas moves to order 51, the moving background starts,
            // the rarity sound plays and the flash image pulses in and out.
            if (info[kyaraNum].rearity <= 1)
            {
                if (white_sun)
                {
                    if (white_sun.gameObject.activeSelf)
                        white_sun.gameObject.SetActive(false);

                }

                if (Kyara_img_canvas)
                {
                    Kyara_img_canvas.sortingOrder = kyara_image_orderLayer_nr;
                }
                NR_BG_Cor = StartCoroutine(Start_NR_BG());

                if (info[kyaraNum].rearity == 0)
                {
                    V2ResourceManager.Instance.GetObject("n_rarity", (UnityEngine.Object obj2) =>
                    {
                        AudioManager.Instance.PlaySe((AudioClip)obj2);

                    });
                }
                else
                {
                    V2ResourceManager.Instance.GetObject("r_rarity", (UnityEngine.Object obj2) =>
                    {
                        AudioManager.Instance.PlaySe((AudioClip)obj2);

                    });
                }


                if (nr_flash_par)
                    nr_flash_par.Play();
                if (nr_front_image)
                {
                    nr_front_image.color = white_clear;
                    nr_front_image.gameObject.SetActive(true);
                    // The flash's 0.125 s fade in and out starts when the 0.75 s scale tween
                    // completes.
                    nr_front_image.transform.DOScaleX(1.0f, 0.75f).OnComplete(() =>
                    {
                        nr_front_image.DOFade(1.0f, 0.125f).OnComplete(() =>
                        {
                            nr_front_image.DOFade(0f, 0.125f);
                        });
                    });
                }

                // Rearity 0 lights dot 0 after its badge fades in. Rearity 1 lights dot 1 and then
                // dot 2 when dot 1's shrink completes, each with a star sound.
                if (info[kyaraNum].rearity == 0)
                {
                    if(n_rearity_img_canv)
                    {
                        n_rearity_img_canv.alpha = 0f;
                        n_rearity_img_canv.gameObject.SetActive(true);
                        if (N_R_dot_img_tr[0])
                        {
                            N_R_dot_img_tr[0].color = white_clear;
                            N_R_dot_img_tr[0].transform.localScale = nr_dot_start_scale_size;
                        }


                        n_rearity_img_canv.transform.DOScaleX(1.0f, 0.8f).OnComplete(() =>
                        {
                            n_rearity_img_canv.DOFade(1.0f, 0.125f).OnComplete(() =>
                            {
                                if (N_R_dot_img_tr[0])
                                {
                                    V2ResourceManager.Instance.GetObject("rarity_star", (UnityEngine.Object obj2) =>
                                    {
                                        AudioManager.Instance.PlaySe((AudioClip)obj2);

                                    });
                                    N_R_dot_img_tr[0].DOFade(1.0f, nr_dot_fade_time);
                                    N_R_dot_img_tr[0].transform.DOScale(1.0f, nr_dot_fade_time);
                                }
                            });
                        });
                    }

                    

                }
                else if (info[kyaraNum].rearity == 1)
                {
                    if(r_rearity_img_canv)
                    {
                        r_rearity_img_canv.alpha = 0f;
                        r_rearity_img_canv.gameObject.SetActive(true);
                        if (N_R_dot_img_tr[1] && N_R_dot_img_tr[2])
                        {
                            N_R_dot_img_tr[1].color = white_clear;
                            N_R_dot_img_tr[1].transform.localScale = nr_dot_start_scale_size;
                            N_R_dot_img_tr[2].color = white_clear;
                            N_R_dot_img_tr[2].transform.localScale = nr_dot_start_scale_size;
                        }

                        r_rearity_img_canv.transform.DOScaleX(1.0f, 0.8f).OnComplete(() =>
                        {
                            r_rearity_img_canv.DOFade(1.0f, 0.125f).OnComplete(() =>
                            {
                                if (N_R_dot_img_tr[1])
                                {
                                    V2ResourceManager.Instance.GetObject("rarity_star", (UnityEngine.Object obj2) =>
                                    {
                                        AudioManager.Instance.PlaySe((AudioClip)obj2);

                                    });
                                    N_R_dot_img_tr[1].DOFade(1.0f, nr_dot_fade_time);
                                    N_R_dot_img_tr[1].transform.DOScale(1.0f, nr_dot_fade_time).OnComplete(() =>
                                    {
                                        if (N_R_dot_img_tr[2])
                                        {
                                            V2ResourceManager.Instance.GetObject("rarity_star", (UnityEngine.Object obj2) =>
                                            {
                                                AudioManager.Instance.PlaySe((AudioClip)obj2);

                                            });
                                            N_R_dot_img_tr[2].DOFade(1.0f, nr_dot_fade_time);
                                            N_R_dot_img_tr[2].transform.DOScale(1.0f, nr_dot_fade_time);
                                        }
                                    });
                                }
                            });
                        });
                    }
                }
                
                
                
                yield return new WaitForSeconds(0.15f);



                // The timer starts 0.15 s into this path, so the entry advances 2.0 s after the
                // card begins unless a press comes first.
                NR_WaitCor = StartCoroutine(WaitAndCallBack(1.85f, () =>
                {
                    skip_cut_in = true;
                }));

                if (kyara_plate_tr)
                {
                    // The plate slides in over 0.5 s while the speed effect fades in over 0.2 s
                    // and out over 0.4 s.
                    kyara_plate_tr.localPosition = kyara_plate_nr_start_pos;
                    kyara_plate_tr.DOLocalMove(kyara_plate_end_pos, 0.5f);

                    if(gacha_n_r_speed_effect)
                    {
                        gacha_n_r_speed_effect.gameObject.SetActive(true);
                        gacha_n_r_speed_effect.DOFade(1.0f, 0.2f).OnComplete(() => {
                            if(gacha_n_r_speed_effect)
                            {
                                gacha_n_r_speed_effect.DOFade(0.0f, 0.4f);
                            }
                        });
                    }
                }

                if(kyara_name_waku_img)
                {
                    kyara_name_waku_img.gameObject.SetActive(true);
                }

                if (card_name_back_text && card_name_front_text && card_name_canvas_group)
                {
                    card_name_back_text.text = info[kyaraNum].card_name;
                    card_name_front_text.text = info[kyaraNum].card_name;
                    // Fades the name group to 0 over 0.5 s, then up to 1 over 0.4 s.
                    DOTweenModuleUI.DOFade(card_name_canvas_group, 0, 0.5f).OnComplete(() => 
                    {
                        DOTweenModuleUI.DOFade(card_name_canvas_group, 1, 0.4f);
                    });
                }

            }
            else
            {
                if (gacha_n_r_speed_effect)
                {
                    if (gacha_n_r_speed_effect.gameObject.activeSelf)
                    {
                        gacha_n_r_speed_effect.gameObject.SetActive(false);
                    }
                }

                if (Kyara_img_canvas)
                {
                    Kyara_img_canvas.sortingOrder = kyara_image_orderLayer_sr_ssr;
                }
                // Rearity 2 in isLowEnd mode shows a static frame sprite instead of video. The
                // overlay starts at half alpha, yoyos to 1 for five 0.7 s loops (3.5 s) and then
                // fades out over 1.4 s.
                if (info[kyaraNum].rearity == 2)
                {
                    if (isLowEnd)
                    {
                        V2ResourceManager.Instance.GetSprite("gacha_rarity_frame_sr", (Sprite spr) =>
                        {
                            if (sr_ssr_low_end_img && spr)
                            {
                                sr_ssr_low_end_img.color = white_clear;
                                sr_ssr_low_end_img.sprite = spr;
                                sr_ssr_low_end_img.gameObject.SetActive(true);
                                sr_ssr_low_end_img.DOFade(1f, 1f).SetDelay(0.3f);

                                Sprite kira = Resources.Load<Sprite>("CSG_SR_LowEnd_add");
                                if (sr_ssr_low_end_img_add)
                                {
                                    sr_ssr_low_end_img_add.DOKill(false);
                                    sr_ssr_low_end_img_add.gameObject.SetActive(true);
                                    sr_ssr_low_end_img_add.color = new Color(1f, 1f, 1f, 0.5f);
                                    sr_ssr_low_end_img_add.sprite = kira;
                                    sr_ssr_low_end_img_add.DOFade(1f, 0.7f).SetLoops(5, LoopType.Yoyo).OnComplete(() => 
                                    {
                                        if(sr_ssr_low_end_img_add)
                                            sr_ssr_low_end_img_add.DOFade(0f, 1.4f);
                                    });
                                }
                            }

                        });
                    }
                    else if (sr_kyara_front_norm_player_single)
                    {


                        // Orders 52 and 53 put the norm and additive videos above the card canvas
                        // set just before.
                        if (sr_norm_canvas)
                        {
                            sr_norm_canvas.sortingOrder = 52;
                        }
                        if (sr_add_canvas)
                        {
                            sr_add_canvas.sortingOrder = 53;
                        }

                        if (!isLowEnd && !is_real_lowEnd)
                        {
                            if (!sr_kyara_front_add_player_single.gameObject.activeSelf)
                                sr_kyara_front_add_player_single.gameObject.SetActive(true);
                        }
                        else if (is_real_lowEnd)
                        {
                            if(sr_kyara_front_add_player_single.gameObject.activeSelf)
                                sr_kyara_front_add_player_single.gameObject.SetActive(false);
                        }
                        if (!sr_kyara_front_norm_player_single.gameObject.activeSelf)
                            sr_kyara_front_norm_player_single.gameObject.SetActive(true);

                        if (ssr_kyara_front_norm_player_single)
                        {
                            if (ssr_kyara_front_norm_player_single.gameObject.activeSelf)
                                ssr_kyara_front_norm_player_single.gameObject.SetActive(false);
                        }
                        


                        // Rebinds the additive player to Main2, since the cut-in player released
                        // the same texture earlier in the sequence.
                        SetVideoRenderTexture(Main2, sr_kyara_front_add_player_single);
                        if (!isLowEnd && !is_real_lowEnd)
                            PlayVideo(sr_kyara_front_add_player_single);
                        PlayVideo(sr_kyara_front_norm_player_single);
                        float ff_test = 0f;
                        // Bounded wait for the norm video to reach frame 3, at most 0.8 s.
                        while((!sr_kyara_front_norm_player_single.isPlaying || sr_kyara_front_norm_player_single.frame < 3) && ff_test < 0.8f)
                        {
                            yield return null;
                            ff_test += Time.deltaTime;
                        }
                    }
                }
                else
                {
                    // The rearity 3 low-end frame uses the same overlay pulse as rearity 2 with
                    // the SSR sprite. The norm video block below still runs when that player
                    // exists.
                    if (isLowEnd)
                    {
                        V2ResourceManager.Instance.GetSprite("gacha_rarity_frame_ssr", (Sprite spr) =>
                        {
                            if (sr_ssr_low_end_img && spr)
                            {
                                sr_ssr_low_end_img_add.DOKill(false);
                                sr_ssr_low_end_img.color = white_clear;
                                sr_ssr_low_end_img.sprite = spr;
                                sr_ssr_low_end_img.gameObject.SetActive(true);
                                sr_ssr_low_end_img.DOFade(1f, 1f).SetDelay(0.3f);

                                Sprite kira = Resources.Load<Sprite>("CSG_SSR_LowEnd_add");
                                if (sr_ssr_low_end_img_add)
                                {
                                    sr_ssr_low_end_img_add.gameObject.SetActive(true);
                                    sr_ssr_low_end_img_add.color = new Color(1f, 1f, 1f, 0.5f);
                                    sr_ssr_low_end_img_add.sprite = kira;
                                    sr_ssr_low_end_img_add.DOFade(1f, 0.7f).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
                                    {
                                        if (sr_ssr_low_end_img_add)
                                            sr_ssr_low_end_img_add.DOFade(0f, 1.4f);
                                    });
                                }
                            }

                        }, false);
                    }

                    if (ssr_kyara_front_norm_player_single)
                    {
                        if (ssr_norm_canvas)
                        {
                            ssr_norm_canvas.sortingOrder = 52;
                        }
                        if (ssr_add_canvas)
                        {
                            ssr_add_canvas.sortingOrder = 53;
                        }

                        // Outside full mode the rearity 3 additive player is always hidden; the
                        // rearity 2 branch hides it only for real low-end devices.
                        if (!isLowEnd && !is_real_lowEnd)
                        {
                            if (!ssr_kyara_front_add_player_single.gameObject.activeSelf)
                                ssr_kyara_front_add_player_single.gameObject.SetActive(true);
                        }
                        else
                        {
                            if (ssr_kyara_front_add_player_single.gameObject.activeSelf)
                                ssr_kyara_front_add_player_single.gameObject.SetActive(false);
                        }

                        if (!ssr_kyara_front_norm_player_single.gameObject.activeSelf)
                            ssr_kyara_front_norm_player_single.gameObject.SetActive(true);

                        if (sr_kyara_front_norm_player_single)
                        {
                            if (sr_kyara_front_norm_player_single.gameObject.activeSelf)
                                sr_kyara_front_norm_player_single.gameObject.SetActive(false);
                        }
                        

                        SetVideoRenderTexture(Main2, ssr_kyara_front_add_player_single);
                        if (!isLowEnd)
                            PlayVideo(ssr_kyara_front_add_player_single);
                        PlayVideo(ssr_kyara_front_norm_player_single);
                        float ff_test = 0f;
                        while ((!ssr_kyara_front_norm_player_single.isPlaying || ssr_kyara_front_norm_player_single.frame < 3) && ff_test < 0.8f)
                        {
                            yield return null;
                            ff_test += Time.deltaTime;
                        }
                    }
                }




                // The sun starts fully opaque and fades out after 0.15 s, over 1 s in low-end mode
                // or 0.25 s otherwise, then deactivates.
                if (white_sun)
                {
                    if (!white_sun.gameObject.activeSelf)
                        white_sun.gameObject.SetActive(true);

                    white_sun.DOKill(false);
                    white_sun.color = Color.white;
                    if(isLowEnd)
                        white_sun.DOFade(0f, 1f).SetDelay(0.15f).OnComplete(() =>
                            {
                                white_sun.gameObject.SetActive(false);
                            });
                    else
                        white_sun.DOFade(0f, 0.25f).SetDelay(0.15f).OnComplete(() =>
                            {
                                white_sun.gameObject.SetActive(false);
                            });
                    
                }


                V2ResourceManager.Instance.GetObject("sr_card_1", (UnityEngine.Object obj) =>
                {
                    AudioManager.Instance.PlaySe((AudioClip)obj);

                });


                if (info[kyaraNum].rearity == 2)
                {
                    // After 3 s, outside isLowEnd, the additive video stops and hides and the norm
                    // video pauses. A norm video still before frame 40 jumps to frameCount - 2,
                    // e.g. frame 118 of 120.
                    NR_WaitCor = StartCoroutine(WaitAndCallBack(3f, () =>
                    {
                        if (isLowEnd)
                            return;

                        if (sr_kyara_front_add_player_single)
                        {
                            sr_kyara_front_add_player_single.Pause();
                            sr_kyara_front_add_player_single.gameObject.SetActive(false);
                        }

                        if (sr_kyara_front_norm_player_single)
                        {
                            sr_kyara_front_norm_player_single.Pause();

                            if (sr_kyara_front_norm_player_single.frame < 40)
                                sr_kyara_front_norm_player_single.frame = (long)sr_kyara_front_norm_player_single.frameCount - 2;
                        }
                    }));
                }
                else
                {
                    V2ResourceManager.Instance.GetObject("ssr_card_1", (UnityEngine.Object obj) =>
                    {
                        AudioManager.Instance.PlaySe((AudioClip)obj);

                    });
                    // The rearity 3 counterpart of the rearity 2 timer, firing after 3.5 s.
                    NR_WaitCor = StartCoroutine(WaitAndCallBack(3.5f, () =>
                    {
                        if (isLowEnd)
                            return;
                        if (ssr_kyara_front_add_player_single)
                        {
                            ssr_kyara_front_add_player_single.Pause();
                            ssr_kyara_front_add_player_single.gameObject.SetActive(false);
                        }

                        if (ssr_kyara_front_norm_player_single)
                        {
                            ssr_kyara_front_norm_player_single.Pause();
                            if (ssr_kyara_front_norm_player_single.frame < 40)
                                ssr_kyara_front_norm_player_single.frame = (long)ssr_kyara_front_norm_player_single.frameCount - 2;
                        }
                    }));
                }
                // 0.15 s after the flash the element texture is set. The name sound plays at 1.1
                // s, and at 1.3 s the star sounds, plate, name and frame appear.
                yield return new WaitForSeconds(0.15f);


                if (kyara_element_img && kyara_name_waku_img)
                {
                    el_obj = GetObjectDirect(card_element_name + el_str);
                    if (el_obj)
                    {
                        kyara_element_img.texture = (Texture2D)el_obj;
                    }



                    StartCoroutine(card_name_audio(1.1f));

                    yield return new WaitForSeconds(1.3f);

                    if (info[kyaraNum].rearity == 2)
                    {
                        // Star sound count by rearity: three for 2 and four for 3.
                        StartCoroutine(StarSound(3));
                    }
                    else
                    {
                        StartCoroutine(StarSound(4));
                    }

                    if (kyara_plate_tr)
                    {
                        kyara_plate_tr.localPosition = kyara_plate_end_pos;
                    }

                    if(card_name_back_text && card_name_front_text && card_name_canvas_group)
                    {
                        card_name_back_text.text = info[kyaraNum].card_name;
                        card_name_front_text.text = info[kyaraNum].card_name;
                        DOTweenModuleUI.DOFade(card_name_canvas_group, 1, 0.5f);
                    }

                    if(kyara_element_img && kyara_name_waku_img)
                    {
                        // The frame group is reset to transparent before the two images are shown,
                        // then fades in over 0.2 s.
                        kyara_waku_canvas_group.alpha = 0f;
                        kyara_element_img.gameObject.SetActive(true);
                        kyara_name_waku_img.gameObject.SetActive(true);

                        DOTweenModuleUI.DOFade(kyara_waku_canvas_group, 1, 0.2f);
                    }

                    if (info[kyaraNum].rearity == 3)
                    {
                        if (ssr_kyara_front_norm_player_single)
                            sr_ssr_loop_img = ssr_kyara_front_norm_player_single.GetComponent<RawImage>();
                    }
                    else
                    {
                        if (sr_kyara_front_norm_player_single)
                            sr_ssr_loop_img = sr_kyara_front_norm_player_single.GetComponent<RawImage>();
                    }
                    // Starts the endless alpha pulse between 1 and 0.63 on the current norm video
                    // image; KyaraAppearSequence kills it before the next entry.
                    if(sr_ssr_loop_img)
                    {
                        sr_ssr_loop_img.DOKill(false);
                        sr_ssr_loop_img.color = Color.white;
                        sr_ssr_loop_img.DOFade(0.63f, 0.9f).SetLoops(-1, LoopType.Yoyo);
                    }

                }
            }

        }

        /// <summary>
        /// Three-image entrance for rearity 3. The main image and both sub images get the same
        /// sprite, start transparent, slide from their start points for 1.1 s and fade in 0.25 s
        /// each, at 0, 0.084 and 0.25 s.
        /// </summary>
        IEnumerator SSRSubAppear(Sprite kyara_sprite)
        {
            if (KyaraImage && KyaraImage_main && ssr_subimage1 && ssr_subimage2)
            {
                if (Kyara_img_canvas)
                {
                    // Order 38 keeps the card canvas under the other layers while the panels are
                    // shown; KyaraCardCutin sets it to 42 afterwards.
                    Kyara_img_canvas.sortingOrder = kyara_sub_orderLayer;
                }



                RectTransform rect = KyaraImage_main.GetComponent<RectTransform>();
                if(rect)
                {
                    rect.anchoredPosition = ssr_sub0_start_pos;
                    rect.DOAnchorPosY(ssr_sub0_Ypos, ssr_sub_movetime);
                }
                rect = ssr_subimage1.GetComponent<RectTransform>();
                if(rect)
                {
                    rect.anchoredPosition = ssr_sub1_start_pos;
                    rect.DOAnchorPosX(ssr_sub1_Xpos, ssr_sub_movetime);
                }
                rect = ssr_subimage2.GetComponent<RectTransform>();
                if (rect)
                {
                    rect.anchoredPosition = ssr_sub2_start_pos;
                    rect.DOAnchorPosX(ssr_sub2_Xpos, ssr_sub_movetime);


                }
                
                KyaraImage_main.transform.localScale = ssr_sub0_scale;
                KyaraImage_main.color = sub_img_start_col;
                ssr_subimage1.color = sub_img_start_col;
                ssr_subimage2.color = sub_img_start_col;
                KyaraImage_main.sprite = kyara_sprite;
                ssr_subimage1.sprite = kyara_sprite;
                ssr_subimage2.sprite = kyara_sprite;

                KyaraImage.gameObject.SetActive(true);

                ssr_subimage1.gameObject.SetActive(true);
                ssr_subimage2.gameObject.SetActive(true);


                yield return new WaitForSeconds(ssr_sub2_alpha_delay);
                DOTweenModuleUI.DOFade(ssr_subimage2, 1f, ssr_sub_fadetime);
                yield return new WaitForSeconds(ssr_sub1_alpha_delay);
                DOTweenModuleUI.DOFade(ssr_subimage1, 1f, ssr_sub_fadetime);

                yield return new WaitForSeconds(ssr_sub0_alpha_delay - ssr_sub1_alpha_delay);
                DOTweenModuleUI.DOFade(KyaraImage_main, 1f, ssr_sub_fadetime);

            }

            yield return 0.75f;
        }


        /// <summary>
        /// Rearity 0/1 background: slides the parent for 2 s and gives each image a grey tint whose
        /// alpha falls with its index. Each image gets a short fade to that alpha and then an
        /// endless random-depth yoyo.
        /// </summary>
        IEnumerator Start_NR_BG()
        {
            if (nr_bg_move_parent)
            {
                nr_bg_move_parent.transform.localPosition = br_bg_start_pos;
                nr_bg_move_parent.transform.DOLocalMove(br_bg_end_pos, 2.0f).SetEase(Ease.Linear);
            }

            if (nr_bg_images != null)
            {
                LoopType lt = LoopType.Yoyo;
                for (int i = 0; i < nr_bg_images.Length; i++)
                {
                    // Handles two images per frame: the inner loop advances i after each image,
                    // and the i-- before the yield undoes the outer loop's extra step. With four
                    // images, 0 and 1 go in the first frame and 2 and 3 in the next.
                    for (int j = 0; i < nr_bg_images.Length && j < 2; j++)
                    {
                        Image img = nr_bg_images[i];
                        if (img)
                        {
                            int num = nr_bg_images.Length;
                            // Alpha by index: with four images, i = 0, 1, 2, 3 give pre 1, 0.75,
                            // 0.5, 0.25 and alphas 0.62, 0.465, 0.31, 0.155.
                            float pre = (float)(num - i) / (float)num;
                            float set_alpha = Mathf.Lerp(end_alpha, start_alpha, pre);

                            Color set_col = new Color(47.0f / 255.0f, 47.0f / 255.0f, 51.0f / 255.0f, set_alpha);
                            img.color = set_col;
                            img.gameObject.SetActive(true);
                            if (set_alpha > 0f)
                            {
                                float rand = UnityEngine.Random.Range(0f, set_alpha);
                                float time_rand = UnityEngine.Random.Range(0f, 0.5f);
                                // Fades to the set alpha over a random 0–0.5 s, then loops between
                                // it and a random lower alpha once per second.
                                img.DOFade(set_alpha, time_rand).OnComplete(() =>
                                {
                                    img.DOFade(rand, 1f).SetLoops(-1, lt);
                                });
                            }
                        }

                        i++;
                    }
                    i--;
                    yield return null;
                }

            }
        }


        /// <summary>
        /// Undoes Start_NR_BG: stops the coroutine, kills the parent move and each image's tweens,
        /// and deactivates the images.
        /// </summary>
        void StopNR_BG()
        {
            if (NR_BG_Cor != null)
                StopCoroutine(NR_BG_Cor);

            if (nr_bg_move_parent)
                nr_bg_move_parent.transform.DOKill(false);

            if (nr_bg_images != null)
            {
                for (int i = 0; i < nr_bg_images.Length; i++)
                {
                    Image img = nr_bg_images[i];
                    if (img)
                    {
                        img.DOKill(false);
                        img.gameObject.SetActive(false);
                    }
                }
            }
        }








        /// <summary>
        /// Synchronous lookup of an already loaded asset. It adds "_lowend" in low-end mode and
        /// returns null for an empty name or a missing asset.
        /// </summary>
        UnityEngine.Object GetObjectDirect(string filename)
        {
            UnityEngine.Object obj = null;
            if (!string.IsNullOrEmpty(filename))
            {

                if(isLowEnd)
                    filename += "_lowend";

                obj = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(filename);
            }

            return obj;
        }

        /// <summary>
        /// Sets the tap screen background and the mask texture, each only when both the texture and
        /// its target image exist.
        /// </summary>
        void SetGachaBG()
        {
            UnityEngine.Object obj;
            obj = GetObjectDirect("csg_tap_loop_bg");
            if (obj)
            {
                if (tap_Background)
                    tap_Background.texture = (Texture2D)obj;
            }
            obj = GetObjectDirect("csg_tap_loop_comet_mask");
            if (obj)
            {
                if (tap_buildings_mask_img)
                    tap_buildings_mask_img.texture = (Texture2D)obj;
            }

        }




        private void PrepareVideoPlayers()
        {
            LoadAllVideoClip();
        }

        /// <summary>
        /// Assigns clips to the scene players. The single or multi-entry and low-end choices here
        /// match the names queued by GetAllNecessaryResourcesList.
        /// </summary>
        private void LoadAllVideoClip()
        {
            LoadSingleVideo("csg_tap_in", tapPlayer);
            LoadSingleVideo("csg_falling_bg", backPlayer);
            if (cometNum == 1)
            {
                LoadSingleVideo("csg_tap_in_one_shineball", cometPlayer);
                if (!isLowEnd && !is_real_lowEnd)
                    LoadSingleVideo("csg_smoke_and_psy_in_non_one", stage_front1_player);
            }
            else
            {
                LoadSingleVideo("csg_tap_in_ten_shineball", cometPlayer);
                if (!isLowEnd && !is_real_lowEnd)
                    LoadSingleVideo("csg_smoke_and_psy_in_non", stage_front1_player);

            }
            LoadSingleVideo("csg_stage_back_loop2", stage_back_player);

        }


        /// <summary>
        /// Fades the stage front group in over 0.35 s, then starts the selium swing.
        /// </summary>
        private void SetSelium()
        {
            if (stage_front2)
            {
                stage_front2.gameObject.SetActive(true);
                stage_front2.DOFade(1, 0.35f).OnComplete(SeliumLoop);
            }
        }

        /// <summary>
        /// Each selium first turns to its starting side in 0.125 s, then swings to the other side
        /// and back every 0.25 s while scaling by 1.065. The right and left sets start on opposite
        /// sides.
        /// </summary>
        void SeliumLoop()
        {
            float move_time = 0.125f;

            float full_time = 0.25f;
            Ease back_e = Ease.InOutSine;
            Ease rebound_e = Ease.InOutSine;

            if (right_selium != null)
            {
                for (int i = 0; i < right_selium.Length; i++)
                {
                    Transform sel = right_selium[i];

                    if (sel)
                    {
                        sel.DORotate(right_rot, move_time).OnComplete(() =>
                        {
                            if (sel)
                            {
                                sel.DORotate(left_rot, full_time, RotateMode.Fast).SetEase(back_e).SetLoops(-1, LoopType.Yoyo);
                                // The scale target is taken from the transform's scale at callback
                                // time, so repeated calls would compound.
                                sel.DOScale(sel.localScale * 1.065f, full_time).SetEase(rebound_e).SetLoops(-1, LoopType.Yoyo);
                            }
                        });
                    }
                }
            }


            if (left_selium != null)
            {
                for (int i = 0; i < left_selium.Length; i++)
                {
                    Transform sel = left_selium[i];

                    if (sel)
                    {
                        sel.DORotate(left_rot, move_time).OnComplete(() =>
                        {
                            if (sel)
                            {
                                sel.DORotate(right_rot, full_time, RotateMode.Fast).SetEase(back_e).SetLoops(-1, LoopType.Yoyo);
                                sel.DOScale(sel.localScale * 1.065f, full_time).SetEase(rebound_e).SetLoops(-1, LoopType.Yoyo);
                            }
                        });
                    }
                }
            }

        }




        /// <summary>
        /// Builds one particle comet per entry. The tail material is shared by all of them, and its
        /// main texture is recorded for UnloadAllResources.
        /// </summary>
        void MakeComet()
        {
            comet = new GameObject[cometNum];
            UnityEngine.Object obj = GetObjectDirect("gacha_r_tail_mat");
            Material mat = null;
            if (obj)
            {
                mat = (Material)obj;
                need_toUnload_tex.Add(mat.mainTexture);
                obj = null;
            }

            for (int i = 0; i < cometNum; i++)
            {
                comet[i] = MakeSingleComet(i);
                if (comet[i])
                {
                    ParticleSystemRenderer parsys = comet[i].GetComponent<ParticleSystemRenderer>();
                    if (parsys)
                    {
                        // Assigned even when mat is null, which leaves that renderer without a
                        // material.
                        parsys.material = mat;
                    }


                }
            }
            mat = null;
        }

        /// <summary>
        /// Starts the fall: reactivates the camera, drops each comet in 0.4 s and plays its
        /// particles, and resets GachaFallTransform and spins it -555 degrees about y over 3 s. It
        /// then schedules RegroupComets.
        /// </summary>
        void StartCometFall()
        {
            if (gachaCamera)
                gachaCamera.gameObject.SetActive(true);

            if (gachaCameraView)
                gachaCameraView.gameObject.SetActive(true);

            for (int i = 0; i < cometNum; i++)
            {
                if (comet[i])
                {

                    comet[i].transform.localPosition = start_comet_pos1[i];
                    comet[i].transform.DOLocalMove(comet_pos1[i], 0.4f);

                    ParticleSystem part = comet[i].GetComponent<ParticleSystem>();
                    if (part)
                    {
                        part.Play();
                    }

                }
            }


            if (GachaFallTransform)
            {
                GachaFallTransform.localPosition = gacha_fall_tr_start_pos;
                GachaFallTransform.DOLocalMoveY(-98.6286f, 0.35f);
                GachaFallTransform.DOLocalRotate(gacha_fall_tr_rot_vect, 3.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            }
            StartCoroutine(RegroupComets());
        }

        /// <summary>
        /// Second phase of the fall. From 0.5 s x moves over 2.5 s, and from 2.5 s y and z move
        /// over 0.5 s, so every axis lands at 3.0 s, together with the end of the spin.
        /// </summary>
        IEnumerator RegroupComets()
        {
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < cometNum; i++)
            {
                // The array is checked each time because GachaFlowCoroutine may already have
                // cleared comet.
                if (comet != null && comet[i])
                    comet[i].transform.DOLocalMoveX(end_comet_pos1[i].x, 2.5f).SetEase(Ease.Linear);
            }


            yield return new WaitForSeconds(2f);
            for (int i = 0; i < cometNum; i++)
            {
                if (comet != null && comet[i])
                {
                    comet[i].transform.DOLocalMoveY(end_comet_pos1[i].y, 0.5f).SetEase(Ease.Linear);
                    comet[i].transform.DOLocalMoveZ(end_comet_pos1[i].z, 0.5f).SetEase(Ease.Linear);
                }

            }
        }


        /// <summary>
        /// Chooses the comet builder by rearity: 2 and 3 have their own builders and any other
        /// value uses the basic one.
        /// </summary>
        GameObject MakeSingleComet(int num)
        {
            GameObject cm = null;
            switch (info[num].rearity)
            {
                case 2:
                    cm = MakeSR_();
                    break;
                case 3:
                    cm = MakeSSR_();
                    break;
                default:
                    cm = MakeR_();
                    break;
            }



            return cm;
        }

        /// <summary>
        /// Basic comet: gacha_r with the shared ball parts, placed at r_pref_pos.
        /// </summary>
        GameObject MakeR_()
        {
            GameObject gachaComet_main = MakeRPrefab();

            if (gachaComet_main)
            {

                gachaComet_main.transform.localPosition = r_pref_pos;
            }

            return gachaComet_main;
        }

        /// <summary>
        /// Rearity 2 comet: the gacha_r_up base with fade ball parts, plus the SR prefab attached
        /// under it.
        /// </summary>
        GameObject MakeSR_()
        {
            GameObject gachaComet_main = MakeRUpPrefab();

            if (gachaComet_main)
            {
                gachaComet_main.transform.localPosition = sr_pref_pos;

                AddSRPrefab(gachaComet_main.transform);

            }


            return gachaComet_main;
        }

        /// <summary>
        /// Rearity 3 comet: same base as rearity 2. Its SR child is destroyed after 1.5 s and the
        /// SSR child stays.
        /// </summary>
        GameObject MakeSSR_()
        {
            GameObject gachaComet_main = MakeRUpPrefab();

            if (gachaComet_main)
            {
                gachaComet_main.transform.localPosition = ssr_pref_pos;
                GameObject sr_star_obj = AddSRPrefab(gachaComet_main.transform);
                if (sr_star_obj)
                {
                    Destroy(sr_star_obj, 1.5f);
                }
                AddSSRPrefab(gachaComet_main.transform);
            }

            return gachaComet_main;
        }

        /// <summary>
        /// Instantiates gacha_r under GachaFallTransform and adds the shared ball; a missing prefab
        /// returns null and AddSharedParts then does nothing.
        /// </summary>
        GameObject MakeRPrefab()
        {

            GameObject gachaComet_main = InstanceDirect("gacha_r", GachaFallTransform);
            AddSharedParts("gacha_r_ball", gachaComet_main);

            return gachaComet_main;




        }


        GameObject MakeRUpPrefab()
        {

            GameObject gachaComet_main = InstanceDirect("gacha_r_up", GachaFallTransform);

            AddSharedParts("gacha_r_fade_ball", gachaComet_main);


            return gachaComet_main;

       }

        /// <summary>
        /// Adds the SR layer: gacha_sr under the comet with its own ball and ball material at
        /// ball_pos. Returns the SR object so MakeSSR_ can time its removal.
        /// </summary>
        GameObject AddSRPrefab(Transform gachaComet_main)
        {
            GameObject gachaComet = InstanceDirect("gacha_sr", gachaComet_main);
            if (gachaComet)
            {
                GameObject ball = InstanceDirect("gacha_sr_ball", gachaComet.transform);
                AddMaterial(ball, "gacha_sr_ball_mat");

                if (ball)
                {
                    ball.transform.localPosition = ball_pos;
                }

            }

            return gachaComet;
        }

        /// <summary>
        /// Adds the SSR layer with its own ball and ball material, in the same pattern as
        /// AddSRPrefab.
        /// </summary>
        GameObject AddSSRPrefab(Transform gachaComet_main)
        {
            GameObject gachaComet = InstanceDirect("gacha_ssr", gachaComet_main);
            if (gachaComet)
            {
                GameObject ball = InstanceDirect("gacha_ssr_ball", gachaComet.transform);
                AddMaterial(ball, "gacha_ssr_ball_mat");
                if (ball)
                {
                    ball.transform.localPosition = ball_pos;
                }
            }
            return gachaComet;
        }


        /// <summary>
        /// Puts the named material asset, found through GetObjectDirect and its low-end suffix, on
        /// the object's particle renderer. Missing objects, materials or renderers are skipped.
        /// </summary>
        void AddMaterial(GameObject obj, string matname)
        {
            if (obj == null)
                return;

            UnityEngine.Object r_ball_obj = GetObjectDirect(matname);
            Material ball_mat = null;
            if (r_ball_obj)
            {
                ball_mat = (Material)r_ball_obj;
                ParticleSystemRenderer ps = obj.GetComponent<ParticleSystemRenderer>();
                if (ps)
                {
                    ps.material = ball_mat;
                }

                ball_mat = null;
            }

        }

        /// <summary>
        /// Adds a ball with the basic ball material, a fog child at base_fog_pos and eight star,
        /// stroke, shine and halo children. Every comet type gets them.
        /// </summary>
        void AddSharedParts(string ballname, GameObject comet)
        {


            if (comet)
            {
                GameObject ball = InstanceDirect(ballname, comet.transform);


                if (ball)
                {
                    AddMaterial(ball, "gacha_r_ball_mat");

                    ball.transform.localPosition = ball_pos;




                    Transform ball_trs = ball.transform;

                    GameObject fog = InstanceDirect("gacha_r_fog", ball_trs);
                    if (fog)
                    {
                        fog.transform.localPosition = base_fog_pos;
                    }

                    InstanceDirect("gacha_sr_star", ball_trs);
                    InstanceDirect("gacha_ssr_star", ball_trs);
                    InstanceDirect("gacha_r_stroke1", ball_trs);
                    InstanceDirect("gacha_sr_stroke1", ball_trs);
                    InstanceDirect("gacha_sr_shine", ball_trs);
                    InstanceDirect("gacha_ssr_shine", ball_trs);
                    InstanceDirect("gacha_sr_halo", ball_trs);
                    InstanceDirect("gacha_ssr_halo", ball_trs);
                }
            }


        }












        /// <summary>
        /// Asynchronous instantiation: the callback receives the new object after the resource
        /// load, or null when loading or instantiation fails.
        /// </summary>
        protected void Instance(string filename, Transform transf, UnityAction<GameObject> callback)
        {
            GameObject obj = null;
            LoadResource(filename, (UnityEngine.Object rsc) =>
            {
                obj = InstanceGameObject(rsc, transf);


                if (callback != null)
                    callback(obj);
            });
        }

        /// <summary>
        /// Synchronous version that needs the asset already loaded. It returns null when
        /// GetObjectDirect finds nothing.
        /// </summary>
        private GameObject InstanceDirect(string filename, Transform transf)
        {
            GameObject obj = null;
            UnityEngine.Object rsc = GetObjectDirect(filename);

            obj = InstanceGameObject(rsc, transf);


            return obj;
        }

        /// <summary>
        /// Instantiates under the given parent, resets the local position to zero and adds
        /// shaderFixer. Any exception, including a null parent, is logged and gives null.
        /// </summary>
        GameObject InstanceGameObject(UnityEngine.Object rsc, Transform transf)
        {
            GameObject obj = null;
            try
            {
                if (rsc)
                {
                    obj = (GameObject)Instantiate(rsc, Vector3.zero, Quaternion.identity, transf.transform);

                    if (obj)
                    {
                        obj.transform.localPosition = Vector3.zero;
                        
                        obj.AddComponent<shaderFixer>();

                    }
                }

            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            return obj;
        }

        /// <summary>
        /// Loads through V2ResourceManager with the low-end suffix. An empty name invokes the
        /// callback immediately with null.
        /// </summary>
        void LoadResource(string filename, UnityAction<UnityEngine.Object> callback)
        {
            UnityEngine.Object rsc = null;
            if (!string.IsNullOrEmpty(filename))
            {
                if (isLowEnd)
                    filename += "_lowend";

                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(filename, (UnityEngine.Object obj) =>
                {
                    if (callback != null)
                        callback(obj);
                });
            }
            else if (callback != null)
            {
                callback(rsc);
            }
        }




        private void UnloadSingleResource(UnityEngine.Object need_to_unload)
        {
            Resources.UnloadAsset(need_to_unload);
        }

        /// <summary>
        /// Unloads every tracked object and nulls its slot, keeping the list length.
        /// </summary>
        private void UnloadAllResources()
        {
            for (int i = 0; i < need_toUnload_tex.Count; i++)
            {
                UnloadSingleResource(need_toUnload_tex[i]);
                need_toUnload_tex[i] = null;
            }
        }

        /// <summary>
        /// Gives a player its video. A loaded VideoClip under the bare name is used first;
        /// otherwise the cached "&lt;name&gt;.mp4" path is used when CheckFile finds it. If neither
        /// exists the player is left unchanged.
        /// </summary>
        private void LoadSingleVideo(string filename, VideoPlayer vp)
        {
            if (vp)
            {
                UnityEngine.Object obj = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(filename);
                if (obj)
                {
                    vp.clip = (VideoClip)obj;
                }
                else
                {

                    string pa = SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + filename + ".mp4"; 
                    if (SingletonMonoBehaviour<V2ResourceManager>.Instance.CheckFile(filename + ".mp4"))
                    {
                        vp.url = pa;
                    }
                }
            }
        }

        /// <summary>
        /// Makes a render texture sized to the player's clip, or 1280x720 without one, and sizes
        /// the RectTransform to match. It destroys any texture the RawImage held before binding the
        /// new one.
        /// </summary>
        private RenderTexture CreateVideoRenderTexture(string texture_name, VideoPlayer vp)
        {
            RenderTexture rendt = null;
            int video_width = 1280;
            int video_height = 720;
            if (vp != null)
            {
                if (vp.clip != null)
                {
                    video_width = (int)vp.clip.width;
                    video_height = (int)vp.clip.height;
                }

                RectTransform recta = vp.GetComponent<RectTransform>();
                if (recta)
                {
                    recta.sizeDelta = new Vector2(video_width, video_height);
                }

                rendt = CreateRenderTexure(texture_name, video_width, video_height);

                RawImage rai = vp.GetComponent<RawImage>();
                if (rai)
                {
                    if (rai.texture != null)
                        Destroy(rai.texture);
                    rai.texture = null;
                    rai.texture = rendt;
                }

                vp.targetTexture = rendt;


            }

            return rendt;
        }

        /// <summary>
        /// Binds a shared render texture to both the player output and its RawImage; a null player
        /// is ignored.
        /// </summary>
        private void SetVideoRenderTexture(RenderTexture rt, VideoPlayer vp)
        {
            if (vp != null)
            {
                vp.targetTexture = rt;
                RawImage rai = vp.GetComponent<RawImage>();
                if (rai)
                {
                    rai.texture = rt;
                }
            }
        }

        /// <summary>
        /// Unbinds a player and deactivates its object. The texture is destroyed only when asked,
        /// since the Main textures stay shared by other players.
        /// </summary>
        private void DestroyVideoPlayerRender(VideoPlayer vp, bool destroy_image = false)
        {
            if (vp != null)
            {
                RawImage rai = vp.GetComponent<RawImage>();
                if (rai)
                {
                    if (destroy_image)
                    {
                        if (rai.texture != null)
                            Destroy(rai.texture);
                    }
                    rai.texture = null;
                }
                vp.targetTexture = null;
                vp.gameObject.SetActive(false);

            }
        }


        /// <summary>
        /// Allocates an ARGB32 render texture on the GPU at once, so the first frame written into
        /// it has storage.
        /// </summary>
        private RenderTexture CreateRenderTexure(string texture_name, int width, int height)
        {
            RenderTexture rt = null;
            rt = new RenderTexture(width, height, -1, RenderTextureFormat.ARGB32);
            if (rt)
            {
                rt.name = texture_name;
                rt.Create();
            }
            return rt;
        }

        /// <summary>
        /// Maps an element to the lowercase suffix used in cut-in video names, e.g. Ruby gives
        /// "csg_serifcutin_sr_ruby". Unknown values give "opal".
        /// </summary>
        private string GetKyaraElementString(KyaraElement el)
        {
            string el_n = "diamond";
            switch (el)
            {
                case KyaraElement.Diamond:
                    el_n = "diamond";
                    break;
                case KyaraElement.Emerald:
                    el_n = "emeral";
                    break;
                case KyaraElement.Opal:
                    el_n = "opal";
                    break;
                case KyaraElement.Perl:
                    el_n = "perl";
                    break;
                case KyaraElement.Ruby:
                    el_n = "ruby";
                    break;
                case KyaraElement.Sapphire:
                    el_n = "sapphire";
                    break;
                case KyaraElement.Alexandrite:
                    el_n = "perl";
                    break;
                default:
                    el_n = "opal";
                    break;

            }
            return el_n;
        }

        /// <summary>
        /// Maps a card element to one lowercase letter for texture names; unknown values give "a".
        /// </summary>
        private string GetCardElementString(CardElement el)
        {
            string el_n = string.Empty;
            switch (el)
            {
                case CardElement.A:
                    el_n = "a";
                    break;
                case CardElement.K:
                    el_n = "k";
                    break;
                case CardElement.Q:
                    el_n = "q";
                    break;
                case CardElement.J:
                    el_n = "j";
                    break;
                default:
                    el_n = "a";
                    break;
            }

            return el_n;
        }


        /// <summary>
        /// Tint for the name image; unknown values stay white.
        /// </summary>
        private Color GetColorFromElement(CardElement el)
        {
            Color col = Color.white;
            switch (el)
            {
                case CardElement.A:
                    col = Ace_color;
                    break;
                case CardElement.Q:
                    col = Queen_color;
                    break;
                case CardElement.K:
                    col = king_color;
                    break;
                case CardElement.J:
                    col = Jack_color;
                    break;
            }
            return col;

        }


        /// <summary>
        /// Puts the parent's particle renderer and those of its direct children (not deeper ones)
        /// on the "Effect" layer at the given order.
        /// </summary>
        private void SetOrderInLayerToAllChildren(GameObject parent, int orderInLayer)
        {
            if (parent)
            {
                ParticleSystemRenderer rend = parent.GetComponent<ParticleSystemRenderer>();
                if (rend)
                {
                    rend.sortingLayerName = "Effect";
                    rend.sortingOrder = orderInLayer;
                }

                int i = parent.transform.childCount;
                for (int j = 0; j < i; j++)
                {
                    Transform camChildren = parent.transform.GetChild(j);
                    if (camChildren)
                    {
                        ParticleSystemRenderer ren = camChildren.GetComponent<ParticleSystemRenderer>();
                        if (ren)
                        {
                            ren.sortingLayerName = "Effect";
                            ren.sortingOrder = orderInLayer;
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Animates a float on the image material from start to end over time seconds, after an
        /// optional delay. The value is linear in Time.time, e.g. 0→1 over 0.15 s is 0.5 at 0.075
        /// s, and the last step clamps to end. With time 0 only start is written.
        /// </summary>
        public IEnumerator FadeImageFloat(Image img, string value_name, float start, float end, float time, float waitStartTime = 0f)
        {
            yield return new WaitForSeconds(waitStartTime);
            if(img)
            {


                img.material.SetFloat(value_name, start);
                float startTime = Time.time; // Time.time contains current frame time, so remember starting point  
                float deltaValue = end - start; // Determine how far must value go in successfull time  
                float time_difference = 0.0f;
                while (time_difference < time)
                {
                    // The value is written once per frame after rendering, until the elapsed time
                    // reaches time.
                    yield return new WaitForEndOfFrame();

                    time_difference = (Time.time - startTime);
                    if (time_difference > 0.0f)
                    {
                        float rate = (time_difference / time);
                        float test_color = start + deltaValue * rate; // Get value interpolated on current game time  

                        if (time_difference >= time)
                            test_color = end;


                        img.material.SetFloat(value_name, test_color);
                    }
                }
            }
        }

        /// <summary>
        /// Per-entry input. rearity 0 and 1 take the badge path, and 2 and 3 take the cut-in and
        /// appear-video paths.
        /// </summary>
        [System.Serializable]
        public struct GachaKyaraInfo
        {
            public int rearity;
            public Sprite sd_image;
            public Sprite kyara_fullImage;
            public Sprite kyara_name_image;
            public string card_name;
            public Sprite serifu;
            public KyaraElement element;
            public CardElement cardElement;
            public int card_id;

            public GachaKyaraInfo(int r, Sprite sd, Sprite kfi, Sprite kni, string cni, Sprite srf, KyaraElement el, CardElement ce, int ci)
            {
                // The constructor stores r - 1, so r 1 to 4 gives rearity 0 to 3; r = 3 gives
                // rearity 2 and the "csg_serifcutin_sr_" videos.
                rearity = r - 1;
                sd_image = sd;
                kyara_fullImage = kfi;
                kyara_name_image = kni;
                card_name = cni;
                serifu = srf;
                element = el;
                cardElement = ce;
                card_id = ci;
            }


        }

        /// <summary>
        /// Public skip: ends at once through PrepareToEnd, so the usual unload and scene change
        /// happen even mid-sequence.
        /// </summary>
        public void SkipGacha()
        {
            Debug.Log("skip");
            PrepareToEnd();
        }












        /// <summary>
        /// Plays only when there is a clip longer than two frames, or a URL for a file that exists.
        /// &amp;&amp; binds before ||, so either condition alone is enough. Exceptions, such as a
        /// null player, are logged.
        /// </summary>
        private void PlayVideo(VideoPlayer vp)
        {
            try
            {
                if (vp.clip != null && vp.clip.frameCount > 2L ||
                    !string.IsNullOrEmpty(vp.url) && File.Exists(vp.url))
                    vp.Play();

            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

        }
        /// <summary>
        /// Same conditions as PlayVideo, but only prepares the player.
        /// </summary>
        private void PrepareVideo(VideoPlayer vp)
        {
            try
            {
                if (vp.clip != null && vp.clip.frameCount > 2L ||
                    !string.IsNullOrEmpty(vp.url) && File.Exists(vp.url))
                    vp.Prepare();

            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }


    }
}
