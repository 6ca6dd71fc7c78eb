/*
 * Drives one quiz-show stage scene: a host asks each guest a question, the guest answers, linked
 * partners react, and the player's good/bad stamps set each speaker's reaction face. Start gathers
 * table data from TotalDataManager, PuReDataManager and _data, lays out the host and up to five
 * guest slots, and queues every sprite name in necessarySprites_name. Once V2ResourceManager has
 * loaded that list, flow runs the intro, then mainFlow visits each slot in turn, then result. Each
 * step adds that slot's points to the gauge, and the gauge level drives the crowd animations. Skip
 * can cut in at any time: it sets m_skipped, which flow and mainFlow check between steps, and
 * starts result itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using fentaNor;
using V2Load;
using Data;
using AudioSystem;

public class PuReController : SingletonMonoBehaviour <PuReController> {
    /// <summary>
    /// Which looping crowd animation is running. updateAudienceAmount compares the band it wants
    /// with this value so it does not restart a loop that is already playing.
    /// </summary>
    private enum animationType {
        fidget=0,
        jump,
        wave,
    }
    [Header("ゲスト")]
    [SerializeField] private PuReGuest[] m_guests= new PuReGuest[k_maxNumberOfActiveGuests];
    /// <summary>
    /// Scene-layout position of each guest slot, read in Start. setGuestsPos hands these out to the
    /// active guests, left to right.
    /// </summary>
    private Vector2[] m_guestsDestination= new Vector2[k_maxNumberOfActiveGuests];
    /// <summary>
    /// Host entrance targets: [0] the scene position, [1] x = 0 for a solo host, [2] x = -200 when
    /// fewer than three guests are active.
    /// </summary>
    private Vector2[] m_hostDestination=new Vector2[3];
    /// <summary>
    /// Holds the enum's default value, fidget, until one of the play methods sets it.
    /// </summary>
    private animationType m_currentAnimationType;
    /// <summary>
    /// Six distinct question indexes in 0..9, built in Start. A slot's index picks both the host
    /// question and the matching guest answer.
    /// </summary>
    private List<int> m_randomQuestionID=new List<int>();
    /// <summary>
    /// Distinct self-talk indexes built in Start. mainFlow reads entry i when slot i has nobody to
    /// answer and the host talks alone.
    /// </summary>
    private List<int> m_randomSelfTalk =new List<int>();

    [Header("Start Animation")]
    [SerializeField]Effect.OpeningStartEffect effccccc;
    [SerializeField]S3Effect.EchoParent m_echoPlayer;

    [Header("Stage")]
    [SerializeField] private GameObject[] m_stage=new GameObject[2];

    [Header("Audience")]
    [SerializeField] private RectTransform[] m_audienceMove = new RectTransform[6];
    [SerializeField] private  RectTransform[] m_audienceGroup1=new RectTransform[4];
    [SerializeField] private  RectTransform[] m_audienceGroup2=new RectTransform[4];
    [SerializeField] private  RectTransform[] m_audienceGroup3=new RectTransform[2];
    /// <summary>
    /// Resting positions of m_audienceMove, read in Start before those groups are moved 1000 units
    /// down. updateAudienceAmount raises them back to these points.
    /// </summary>
    private Vector2[] m_audienceMoveTo = new Vector2[6];
    /// <summary>
    /// Points each slot adds to the gauge: Up_1 + Up_2 from that slot's DepositUps entry. Audience
    /// slots have an entry too.
    /// </summary>
    private int[] m_pointSystem= new int[k_maxNumberOfActiveGuests];
    [SerializeField] private CanvasGroup[] m_itemsFadeForResult=new CanvasGroup[5];

    //----------------------------------
    private int m_activeGuest;
    [Header("ホスト")]
    [SerializeField]PuReHost m_host;
    [SerializeField]RectTransform m_hostTable;
    int m_randomSelfTalkCounter;
    int m_randomQuestionCounter;

    //----------------------------------
    [Header("リンクスキル")]
    [SerializeField] RectTransform m_linkSkillBanner;
    [SerializeField] Image m_linkBannerImg;
    [SerializeField] Text m_linkText;
    [SerializeField] CanvasGroup m_linkSkillCanvasGroup;
    [SerializeField] GameObject[] m_linkSkillParam;
    [SerializeField] RectTransform m_linkSkillParamRect;
    [SerializeField] CanvasGroup m_linkSkillParamCanvasGroup;
    [SerializeField] Text m_linkSkillParamText;
    /// <summary>
    /// Resting positions of the link banner and the parameter popup. Both animations snap back to
    /// these when they finish, so the next run starts from the same place.
    /// </summary>
    Vector2 m_linkSkillBannerOGpos;
    Vector2 m_linkSkillParamOGpos;

    [SerializeField]private Transform m_audienceParent;
    private RectTransform[] m_allAudience;
    /// <summary>
    /// Original position of every child of m_audienceParent. The wave animation returns each member
    /// to its own y before the groups start bobbing.
    /// </summary>
    private Vector2[] m_allAduienceOrgPos;
    /// <summary>
    /// Fidget target rotation: every crowd member rocks 3 degrees about z and back.
    /// </summary>
    static Vector3 m_audienceRotationRight =new Vector3(0,0,3);
    private int m_audiencePointCounter;

    //----------------------------------
    [Header("ゲージ")]
    [SerializeField] private Image m_guage;
    [SerializeField] private Image m_starGuage;
    [SerializeField] Text m_guagePercent;
    /// <summary>
    /// Gauge value in points. It starts at the deposit read in Start and grows by m_pointSystem
    /// entries as turns finish.
    /// </summary>
    float m_guageCurrentAmount;
    /// <summary>
    /// Gauge value at scene start. Skip rebuilds the final total from this plus every slot's
    /// points.
    /// </summary>
    float m_guageOGAmount;
    /// <summary>
    /// Gauge value that means 100%. Comes from _data, or from PuReDataManager's success hurdle when
    /// _data gives 0.
    /// </summary>
    float m_gaugeMaxAmount;
    float m_totalPointAmount;

    //----------------------------------
    [Header("Link Skill Factory")]
    [SerializeField] private LinkSkillFactory m_linkSkillFactory;

    //----------------------------------
    [Header("Iphone X")]
    bool m_isIphoneX;

    //----------------------------------
    [Header("Result")]
    [SerializeField] RectTransform m_successBanner;
    [SerializeField] RectTransform m_hostTachieResult;
    [SerializeField] RectTransform m_failBanner;
    [SerializeField] RectTransform m_additionalBanner;
    [SerializeField] RectTransform m_bgAMEAME_rect;
    [SerializeField] Image m_resultBanner;
    [SerializeField] Image m_touchMe;
    [SerializeField] RectTransform m_resultWindow;
    [SerializeField] Image m_bgAMEAME_img;
    [SerializeField] PuReResult m_resultClass;
    [SerializeField] Sprite[] m_currencies;
    [SerializeField] cardFrameFactory m_cardFrame;
    [SerializeField] Sprite m_storyIcon;
    [SerializeField] Image m_BGOnAir;
    [SerializeField] Image m_resultCurtain;
    [SerializeField] Image m_failCurtain;
    [SerializeField] RectTransform m_failPopUp;

    [Header("Particle Effect")]
    [SerializeField] private ParticleSystem m_goodParticleSys;
    [SerializeField] private ParticleSystem m_badParticleSys;
    /// <summary>
    /// Shared lockout for the stamp particles. canPlayEffect clears both flags, so a good press
    /// also blocks a bad burst for a few frames, and the reverse.
    /// </summary>
    bool goodIsPlaying=true;
    bool badIsPlaying=true;
    /// <summary>
    /// Frame countdown used by canPlayEffect. It starts at 1, so the first lockout is shorter than
    /// later ones, which restart from 5.
    /// </summary>
    int particleTimer=1;

    [Header("circle of death")]
    [SerializeField] pure_shitshow m_effect;
    [SerializeField] RectTransform m_effectParent;
    
    /// <summary>
    /// Stops a second hop of the current speaker from starting while the first one is still in
    /// flight.
    /// </summary>
    bool m_canjump=true;

    [Header("ポイント")]
    [SerializeField] RectTransform m_point;
    [SerializeField] Text m_displayPoint;

    [Header("Menu")]
    [SerializeField] RectTransform m_pause;
    [SerializeField] RectTransform m_skip;

    [Header("Font")]
    [SerializeField] Font[] m_fonts;

    [Header("Emotion")]
    [SerializeField] private PuReEmotion m_emotionPlayer;

    [Header("Button required")]
    [SerializeField] Transform m_buttonParent;

    Vector2 m_pauseOGPos =Vector2.zero;
    Vector2 m_skipOGPos = Vector2.zero;
    bool m_canTouchMenu = true;
    float m_touchRefresh = 1.5f;
    

    //----------------------------------
    List<int> itemList=new List<int>();
    /// <summary>
    /// Sequence numbers of newly reached event achievements. setupResultWindow fills this and turns
    /// it into item rewards and story unlocks.
    /// </summary>
    List<int> eventup = new List<int>();

    [Header("stars")]
    [SerializeField] GameObject[] m_stars;

    [Header("吹き出し　メイン")]
    [SerializeField] RectTransform[] m_mainHukidashi = new RectTransform[6];

    [Header("background")]
	[SerializeField] Image m_pureBackground;
    [SerializeField] Image m_clouds;
    [Header("background-normal")]
    [SerializeField] Image m_normal_stage;
    [SerializeField] Image m_normal_upper;
    [SerializeField] Image m_normal_middle_reflection;
    [SerializeField] Image m_normal_middle_light;
    [SerializeField] Image m_normal_lower;
    [Header("background-type4")]
    [SerializeField] Image m_inside_flare_small;
    [SerializeField] Image m_lower_flare;
    [SerializeField] Image m_middle_light_flare;
    [SerializeField] Image m_middle_reflection_flare;
    [SerializeField] Image m_outside_flare_small; 
    [SerializeField] Image m_special_stage;
    [SerializeField] Image m_up_flare;

    [Header("hukidashi-img")]
    [SerializeField] Image m_hukidashi_S;
    [SerializeField] Image m_hukidashi_teacher;
    [SerializeField] Image m_hukidashi_D;
    [SerializeField] Image m_hukidashi_E;
    [SerializeField] Image m_hukidashi_O;
    [SerializeField] Image m_hukidashi_P;
    [SerializeField] Image m_hukidashi_R;

    [Header("Additional")]
    [SerializeField] Image[] m_removeImages;

    [SerializeField] PureImpro m_pureImpro;
    [SerializeField] RectTransform m_pureImproParent;
    bool isCurrentImpro;

    [Header("スタンプ")]
    [SerializeField] Button m_goodButton;
    [SerializeField] Button m_badButton;
    [SerializeField] RectTransform m_goodBadParent;
    /// <summary>
    /// Stamp presses counted during one turn. getStampResult reads both and sets them back to zero.
    /// </summary>
    int m_goodPoint;
    int m_badPoint;
    /// <summary>
    /// Set by stamp() when its frame countdown ends. A turn waits on it before showing the reaction
    /// face and then clears it for the next turn.
    /// </summary>
    bool m_canFinishLoop;

    //----------------------------------
    [Header("Parents")]
    [SerializeField] Transform m_hostParent;
    [SerializeField] Transform m_guestsParent;
    [SerializeField] Transform m_mainHukidashiParent;
    [SerializeField] Transform m_subHukidashiParent;
    [SerializeField] Transform m_pointiParent;
    [SerializeField] RectTransform m_mainHukidashiText;
    /// <summary>
    /// Index into m_mainHukidashi of the bubble shown last. resetMainHukidashi uses it to hide that
    /// bubble, so every show must come before its reset.
    /// </summary>
    int m_currentHukidashiID;
    bool m_paramAnimIsFinished;

    [Header("吹き出し　サブ")]
    [SerializeField] RectTransform m_linkSkillHukidashi;
    [SerializeField] RectTransform m_linkSkillQuoate;

    Sequence m_fidgetSeq;
    Sequence m_jumpSeq;
    /// <summary>
    /// Once the percent text has shown 100, updateGuageText stops changing it.
    /// </summary>
    bool hasReached100;

    bool m_menuIsOpen;
    /// <summary>
    /// Set by Skip. flow and mainFlow check it between steps; changeIndexForMenu ignores calls once
    /// it is set, and turns stop adding points.
    /// </summary>
    bool m_skipped;

    const int k_maxNumberOfActiveGuests=5;
    const string k_successVoice = "pure_success_event_";
    const string k_underbar="_";
    const string k_failVoice = "pure_failed_event_";
    /// <summary>
    /// Number of crowd sprites picked at random. Start queues audience_0 to audience_15, and
    /// setAudienceMember picks indexes 0..14. It also serves as one bound in the speaker colour
    /// ranges.
    /// </summary>
    const int k_maxCacheAudience = 15;
	TotalDataTake takeData;
	RectTransform m_currentObj;
    int m_typeCode;

    /// <summary>
    /// Count of new achievements that unlock story (reward_id 0), set in setupResultWindow.
    /// popUpStoryEvent shows its popup only when this is above zero.
    /// </summary>
    int storyCounter;
    int itemCounter;

    /// <summary>
    /// Set true while the reward popup is open. The popup flow clears it elsewhere, and result
    /// waits on that before going on.
    /// </summary>
    [HideInInspector]public bool isEventStory;
    [HideInInspector]public bool isEventItem;
    [SerializeField] popupMission m_missionPopUp;
    [SerializeField] RectTransform m_eventParent;
    [SerializeField] itemFactory m_itemFactory;

    [Header("Data")]
    [SerializeField] _pureData _data;
    /// <summary>
    /// Every sprite name the scene uses. V2ResourceManager loads them all at the end of Start, so
    /// any later synchronous GetSprite call must use a name that was queued here.
    /// </summary>
    List<string> necessarySprites_name = new List<string>();

    void Awake(){
    }
    /// <summary>
    /// Sends the player API request with the "prm", "g1" and "g2" parameters. Start launches it and
    /// does not wait for it to finish.
    /// </summary>
    public IEnumerator UpdateUserRankShortCallAPI()
    {
        var Caller = TotalDataManager.Instance.CallAPI;
        string[] Params ={ "prm", "g1", "g2" };
        yield return StartCoroutine(Caller.CallPlayerAPI(Params,null));
    }

    /// <summary>
    /// Builds the scene state in dependency order. Host data must be set before the host's sprite
    /// names are queued, guest IDs before their lines and link skills, and the active-guest count
    /// before any layout. It ends by loading every queued sprite and then starting flow.
    /// </summary>
    void Start () {
		takeData = TotalDataManager.Instance.TakeData;
        // Empties the link-skill registry before the loop further down fills it with this run's
        // occurred link skills.
        m_linkSkillFactory.ClearDictionary();
        // Event ID used below to find this event's table row, and again in the voice file names.
        int id =takeData.TakeInt("PlayerBasicInfo","EventID");

        // A type code of 0 from _data counts as unset, and EtudeDataManager supplies the value
        // instead.
        m_typeCode=_data.GetTypeCode();
        if(m_typeCode==0)
        {
            m_typeCode=EtudeDataManager.Instance.GetTypeCode();
        }
        Debug.Log("API type code "+m_typeCode);

        int cache = m_typeCode;
        // The type code is used as 1-based: type 1 turns on m_stars[0] and type 4 turns on
        // m_stars[3].
        m_stars[--cache].SetActive(true);
        StartCoroutine(UpdateUserRankShortCallAPI());

        // Stores the menu buttons' open positions before they are moved to y = 0 and faded out.
        // playButtonAnimation moves them back here when the menu opens.
        m_pauseOGPos=m_pause.localPosition;
        m_skipOGPos=m_skip.localPosition;
        
        m_pause.DOLocalMoveY(0,0).OnComplete(()=>m_pause.gameObject.GetComponent<Image>().DOFade(0,0));
        m_skip.DOLocalMoveY(0,0).OnComplete(()=>m_skip.gameObject.GetComponent<Image>().DOFade(0,0));
        // The stamp panel waits 1000 units below view with its buttons off until stamp() slides it
        // in.
        m_goodBadParent.DOLocalMoveY(-1000,0);

        m_goodButton.interactable=false;
        m_badButton.interactable=false;

        // Stores the link banner and parameter popup positions while they are still at rest,
        // before any animation moves them.
        m_linkSkillBannerOGpos=m_linkSkillBanner.localPosition;
        m_linkSkillParamOGpos=m_linkSkillParamRect.localPosition;
        m_linkSkillParamCanvasGroup.DOFade(0,0);
        //--------------------------------------------

        //--------------------------------------------
        for (int i = 0; i <= k_maxNumberOfActiveGuests; i++)
        {
            var rand=Random.Range(0,10);

            if(!m_randomQuestionID.Contains(rand))
            {
                m_randomQuestionID.Add(rand);
            }
            else
            {
                for (int j = 0; j < 11; j++)
                {
                    if(!m_randomQuestionID.Contains(j))
                    {
                        m_randomQuestionID.Add(j);
                        break;
                    }
                }
            }
        }

        // Same scheme over 0..3, with fallback up to 4. The first five passes each add a value,
        // giving 0..4 in some order. On the sixth pass all five are taken, so nothing is added and
        // the list has five entries, one per slot.
        for (int i = 0; i <= k_maxNumberOfActiveGuests; i++)
        {
            var rand=Random.Range(0,4);

            if(!m_randomSelfTalk.Contains(rand))
            {
                m_randomSelfTalk.Add(rand);
            }
            else
            {
                for (int j = 0; j < 5; j++)
                {
                    if(!m_randomSelfTalk.Contains(j))
                    {
                        m_randomSelfTalk.Add(j);
                        break;
                    }
                }
            }
        }

        // A maximum of 0 from _data means unset. The success hurdle then becomes 100% of the
        // gauge.
        int max=_data.GetGuageMaxl();
        if(max==0)
        {
            Debug.Log("max is 0");
            m_gaugeMaxAmount=PuReDataManager.Instance.GetSuccessHurdle();
        }
        else
        {
            Debug.Log("max is nono");
            m_gaugeMaxAmount=max;
        }
        Debug.Log("max type "+m_gaugeMaxAmount);

        var data= TotalDataManager.Instance.Table_Event_Pu_Re;
        var alldata=data.AllData;
        int rowID=0;

        //パラメータをセット
        for (int i = 0; i < alldata.Count; i++)
        {
            // Takes the first row whose event ID and type code both match. If no row matches,
            // rowID stays 0 and none of the host fields below are set.
            if(alldata[i].event_id==id&&alldata[i].pu_re_type_code==m_typeCode)
            {
                Debug.Log("csv type code "+alldata[i].pu_re_type_code);
                rowID=alldata[i].row_id;
                Debug.Log("rowID inside "+rowID);
                var hostID=data.LineData(rowID).mc_character_id;
                m_host.SetCharID(hostID);

                string question=data.LineData(rowID).question_display_text;
                // The row's question goes to the host, then its start, end and solo quotes, then
                // the five one-man lines in order 1 to 5, each followed by its face and emotion
                // code.
                m_host.SetQuestion(ref question);
                m_host.SetStartQuote(data.LineData(rowID).start_display_text);
                m_host.SetEndQuote(data.LineData(rowID).end_display_text);
                m_host.SetSingleQuote(data.LineData(rowID).start_one_man_display_text);

                string question2=data.LineData(rowID).q_one_man_display_text_1;
                m_host.SetSelfQuestion(ref question2);
                m_host.SetFacial(data.LineData(rowID).q_one_man_face_code_1);
                m_host.SetEmotion(data.LineData(rowID).q_one_man_emotion_code_1);

                question2=data.LineData(rowID).q_one_man_display_text_2;
                m_host.SetSelfQuestion(ref question2);
                m_host.SetFacial(data.LineData(rowID).q_one_man_face_code_2);
                m_host.SetEmotion(data.LineData(rowID).q_one_man_emotion_code_2);

                question2=data.LineData(rowID).q_one_man_display_text_3;
                m_host.SetSelfQuestion(ref question2);
                m_host.SetFacial(data.LineData(rowID).q_one_man_face_code_3);
                m_host.SetEmotion(data.LineData(rowID).q_one_man_emotion_code_3);

                question2=data.LineData(rowID).q_one_man_display_text_4;
                m_host.SetSelfQuestion(ref question2);
                m_host.SetFacial(data.LineData(rowID).q_one_man_face_code_4);
                m_host.SetEmotion(data.LineData(rowID).q_one_man_emotion_code_4);

                question2=data.LineData(rowID).q_one_man_display_text_5;
                m_host.SetSelfQuestion(ref question2);
                m_host.SetFacial(data.LineData(rowID).q_one_man_face_code_5);
                m_host.SetEmotion(data.LineData(rowID).q_one_man_emotion_code_5);

                // A host portrait name from _data takes priority. Only when it is null or empty
                // does the row's image filename get used.
                string tachie=_data.GetHostTachie();
                if(string.IsNullOrEmpty(tachie))
                {
                    tachie=data.LineData(rowID).occurrence_image_filename;
                }
                Debug.Log("tachi e "+tachie);
                necessarySprites_name.Add(tachie);
                m_host.SetTachiEFilename(ref tachie);
                m_resultClass.SetTitle(data.LineData(rowID).pu_re_name);
                break;
            }
        }

        // Brings the menu buttons to the top of their parent so the stage is drawn under them.
        changeIndexForMenu(true);
        //ステージをセットする
        if(m_typeCode!=4)
        {
            necessarySprites_name.Add("normal_stage");
            necessarySprites_name.Add("normal_upper");
            necessarySprites_name.Add("normal_middle_reflection");
            necessarySprites_name.Add("normal_middle_light");
            necessarySprites_name.Add("normal_lower");
        }
        else
        {
            necessarySprites_name.Add("inside_flare_small");
            necessarySprites_name.Add("lower_flare");
            necessarySprites_name.Add("middle_light_flare");
            necessarySprites_name.Add("middle_reflection_flare");
            necessarySprites_name.Add("outside_flare_small");
            necessarySprites_name.Add("special_stage");
            necessarySprites_name.Add("up_flare");

            m_stage[0].gameObject.SetActive(false);
            m_stage[1].gameObject.SetActive(true);
        }

        Debug.Log("row ID  "+rowID);

        // The host's six expression sprites. SetCharID was called on the host above, so the file
        // names can be built now.
        necessarySprites_name.Add(m_host.GetSDCharFileName("angry"));
        necessarySprites_name.Add(m_host.GetSDCharFileName("cry"));
        necessarySprites_name.Add(m_host.GetSDCharFileName("normal"));
        necessarySprites_name.Add(m_host.GetSDCharFileName("sleep"));
        necessarySprites_name.Add(m_host.GetSDCharFileName("smile"));
        necessarySprites_name.Add(m_host.GetSDCharFileName("star"));
        var comData=TotalDataManager.Instance.Table_Event_Pu_Re_Com;
        //それぞれの質問をセットする

        string question3=comData.LineData(1).q_display_text_1;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_2;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_3;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_4;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_5;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_6;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_7;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_8;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_9;
        m_host.SetQuestion(ref question3);
        question3=comData.LineData(1).q_display_text_10;
        m_host.SetQuestion(ref question3);

        // The gauge starts at the deposit carried over from earlier play and is shown at once with
        // no animation.
        m_guageCurrentAmount=	PuReDataManager.Instance.GetDepositOri();
        Debug.Log("init gauge amount "+m_guageCurrentAmount);
        m_guageOGAmount=m_guageCurrentAmount;
        updateGuageAmount(true);

        // Reads each slot's layout position from the scene before any guest is moved off screen
        // further down.
        for (int j = 0; j < k_maxNumberOfActiveGuests; j++)
        {
            RectTransform obj=m_guests[j].GetCharacterObj().GetComponent<RectTransform>();
            m_guestsDestination[j]=obj.localPosition;
        }

        m_hostDestination[0]=m_host.GetCharacterObj().GetComponent<RectTransform>().localPosition;
        m_hostDestination[1]=new Vector2(0,m_hostDestination[0].y);
        m_hostDestination[2]=new Vector2(-200,m_hostDestination[0].y);
        // The host starts at x = -1000 and PlayEntranceAnimation later slides it to one of the
        // m_hostDestination points.
        m_host.GetCharacterObj().GetComponent<RectTransform>().localPosition=new Vector2(-1000,m_hostDestination[0].y);//スライドする方向に任せる

        var SbJonList=PuReDataManager.Instance.SBJonList;
        var SbJonLisArr=SbJonList.ToArray();
        // Uses the first five IDs of SBJonList. A slot whose ID equals the host's is flagged as
        // audience and gets no character ID or sprites; every other slot gets its ID and six
        // expression sprite names.
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(m_host.GetCharID() != SbJonLisArr[i])
            {
                m_guests[i].SetCharID(SbJonLisArr[i]);

                necessarySprites_name.Add(m_guests[i].GetSDCharFileName("angry"));
                necessarySprites_name.Add(m_guests[i].GetSDCharFileName("cry"));
                necessarySprites_name.Add(m_guests[i].GetSDCharFileName("normal"));
                necessarySprites_name.Add(m_guests[i].GetSDCharFileName("sleep"));
                necessarySprites_name.Add(m_guests[i].GetSDCharFileName("smile"));
                necessarySprites_name.Add(m_guests[i].GetSDCharFileName("star"));
            }
            else
            {
                m_guests[i].SetAudienceFlag(true);
            }
        }

        // Round icon sprites are queued only for slots that will speak. The link banner uses them.
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                necessarySprites_name.Add(m_guests[i].GetMaruSDCharFileName());
            } 
        }

        // The condition is <=, so sixteen names are queued: audience_0 to audience_15.
        for (int i = 0; i <=k_maxCacheAudience; i++)
        {
            string filename="audience_"+(i);
            necessarySprites_name.Add(filename);
        }
        necessarySprites_name.Add("pure_background");
        necessarySprites_name.Add("pure_clouds");

        // A later slot with the same character as an earlier active slot becomes audience. In
        // mainFlow, checkOtherCharID finds the earlier slot and that guest answers again using the
        // later slot's question and points.
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            bool flag=m_guests[i].GetAudienceFlag();
            if(!m_guests[i].GetAudienceFlag())
            {
                int id_ = m_guests[i].GetCharID();
                for (int j = i+1; j < k_maxNumberOfActiveGuests; j++)
                {
                    var checkGUest=m_guests[j];
                    if(checkGUest.GetCharID()==id_)
                    {
                        m_guests[j].SetAudienceFlag(true);
                    }
                }
            }
        }

        //リンクスキルをログする
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                var linkIDs = PuReDataManager.Instance.DepositUps[i+1].OccurredLinkIdsList;
                List<int> listofChar=new List<int>();

                for (int j = 0; j < linkIDs.Count; j++)
                {
                    int linkKey=linkIDs[j];
                    m_guests[i].SetLinkSkillID(linkKey);

                    //指定のリンクスキルに何人、キャラがいるか
                    var count=takeData.TakeInt("CharacterLinkTableData","CharaCount",linkKey.ToString());
                    // Collects the member character IDs of this link skill from
                    // CharacterLinkTableData, which also gives the member count. The list is
                    // cleared after each link ID, so each skill gets only its own members.
                    for (int k = 0; k < count; k++)
                    {
                        var guestid=takeData.TakeInt("CharacterLinkTableData", "CharaID",linkKey.ToString(),k.ToString(),null,null);
                        listofChar.Add(takeData.TakeInt("CharacterLinkTableData", "CharaID",linkKey.ToString(),k.ToString() ,null,null));
                    }

                    //以下は該当するリンクスキル
                    int param = takeData.TakeInt("CharacterLinkTableData","ParamCode",linkKey.ToString());
                    int paramValue=takeData.TakeInt("CharacterLinkTableData","EffectValue",linkKey.ToString());
                    string title=takeData.Take("CharacterLinkTableData","LinkSkillName",linkKey.ToString());

                    m_linkSkillFactory.SetInfo(linkKey,listofChar.ToArray(),param,paramValue,title);
                    listofChar.Clear();
                }
            }
        }

        // Every slot's points are set here, audience or not. Example: Up_1 = 120 and Up_2 = 30
        // give 150 for that slot.
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            int plus= PuReDataManager.Instance.DepositUps[(i+1)].Up_1+PuReDataManager.Instance.DepositUps[(i+1)].Up_2;
            m_pointSystem[i]=plus;
        }

        // Answer rows are looked up by (rowID, character ID), so a rowID left at 0 by the search
        // above also affects these lookups.
        var hostAnswer=TotalDataManager.Instance.Table_Event_Pu_Re_A;
        //それぞれの回答
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                string answerText=hostAnswer.LineData(rowID,m_guests[i].GetCharID()).answer_display_text;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(hostAnswer.LineData(rowID,m_guests[i].GetCharID()).face_code);
                m_guests[i].SetEmotion(hostAnswer.LineData(rowID,m_guests[i].GetCharID()).emotion_code);
            }
        }
        //--------------------------------------------
        necessarySprites_name.Add("hukidashi_yunit_s");
        necessarySprites_name.Add("hukidashi_teacher");
        necessarySprites_name.Add("hukidashi_yunit_d") ;
        necessarySprites_name.Add("hukidashi_yunit_e") ;
        necessarySprites_name.Add("hukidashi_yunit_o") ;
        necessarySprites_name.Add("hukidashi_yunit_p") ;
        necessarySprites_name.Add("hukidashi_yunit_r") ;
        var characterEventDrag=TotalDataManager.Instance.Table_Event_Pu_Re_Chara;

		//ゲストのそれぞれの一人喋り
		for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
		{
            if(!m_guests[i].GetAudienceFlag())
            {
                string answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_1;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_1);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_1);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_2;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_2);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_2);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_3;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_3);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_3);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_4;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_4);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_4);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_5;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_5);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_5);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_6;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_6);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_6);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_7;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_7);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_7);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_8;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_8);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_8);
                
                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_9;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_9);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_9);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).a_display_text_10;
                m_guests[i].SetAnswer(ref answerText);
                m_guests[i].SetFacial(characterEventDrag.LineData(m_guests[i].GetCharID()).a_face_code_10);
                m_guests[i].SetEmotion(characterEventDrag.LineData(m_guests[i].GetCharID()).a_emotion_code_10);

                answerText=characterEventDrag.LineData(m_guests[i].GetCharID()).support_display_text;
                m_guests[i].SetSupportAnswer(ref answerText);
            }
        }
        
        // Counts the slots still active after the host match and duplicate checks. The layout
        // below, the entrance targets and checkOtherCharID all depend on this count.
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                m_activeGuest++;
            }
        }
        
		Debug.Log("active guests "+m_activeGuest);
        // Moves the host table: with 0 guests it goes to 0 + 160 = 160; with 1 or 2 guests it goes
        // to -200 + 160 = -40. With 3 or more it stays where the scene placed it.
        if(m_activeGuest==0)
        {
            var desti=m_hostDestination[1].x+160;
            m_hostTable.localPosition=new Vector2(desti,m_hostTable.localPosition.y);
        }
        else if(m_activeGuest<3)
        {
            var desti=m_hostDestination[2].x+160;
            m_hostTable.localPosition=new Vector2(desti,m_hostTable.localPosition.y);
        }

        // With all five active, each guest keeps its own slot. With 1 to 4, setGuestsPos gives
        // them centred slots instead.
        if(m_activeGuest>=k_maxNumberOfActiveGuests)
        {
            for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
            {
                m_guests[i].SetMoveToDestination(ref m_guestsDestination[i]);
            }
        }
        else if(m_activeGuest>0)
        {
            setGuestsPos();
        }

        // Speaking guests start 1000 units right of their target and come in through
        // PlayEntranceAnimation. Audience slots are parked at (1500, 0).
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            var character = m_guests[i].GetCharacterObj().GetComponent<RectTransform>(); 
            if(!m_guests[i].GetAudienceFlag())
            {
                var convertPos=m_guests[i].GetFinalDestination();
                    character.localPosition=new Vector2(convertPos.x +1000,convertPos.y);
            }
            else
            {
                character.localPosition = new Vector2(1500,0);
            }
        }

        // Takes every child of m_audienceParent as a crowd member and stores its original
        // position.
        m_allAudience =new RectTransform[m_audienceParent.childCount];
        m_allAduienceOrgPos=new Vector2[m_allAudience.Length];
        for (int i = 0; i < m_allAudience.Length; i++)
        {
            //for organlly position
            m_allAudience[i]=m_audienceParent.GetChild(i).GetComponent<RectTransform>();
            m_allAduienceOrgPos[i]=m_allAudience[i].localPosition;
        }

        // Puts each crowd group 1000 units below its resting place. Gauge thresholds raise them
        // later.
        for (int i = 0; i < m_audienceMove.Length; i++)
        {
            m_audienceMoveTo[i]= m_audienceMove[i].localPosition;
            m_audienceMove[i].localPosition=new Vector2(m_audienceMoveTo[i].x,m_audienceMoveTo[i].y-1000);
        }
        // Sets the crowd state for the starting gauge. Passing true makes the moves take 0
        // seconds.
        updateAudienceAmount(true);

		// All sprite lookups from here on rely on this load, so flow only starts from its
		// completion callback.
		V2ResourceManager.Instance.LoadAllSpritesbyList(0, necessarySprites_name, () =>StartCoroutine(flow()), true, false);
	}
	
    /// <summary>
    /// Runs the show after sprites are loaded: images and faces, curtain fade, music, opening
    /// effect, blinking, then entrances. A skip during that phase ends the coroutine here.
    /// Otherwise it plays the host's opening line (and the solo line when no guest is active), runs
    /// mainFlow, and runs result only if nothing was skipped, because Skip already started result.
    /// </summary>
    private IEnumerator flow()
    {
        SetBackgroundImgs();
        setHukidashiImgs();

        int g2stam = takeData.TakeInt("PlayerGameInfo", "G2Stamina");
        Debug.Log("g2stam "+g2stam);
        
        //最初にセットする、セットしていないのは特技
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                m_guests[i].SetCharacterFacial();
            }
        }
        m_host.SetCharacterFacial();

        m_host.SetSpriteForTachiE();

        setAudienceMember();

        // Waits one frame so the new sprites are applied before the curtain fades out.
        yield return new WaitForEndOfFrame();
        LoadSceneDataManager.Instance.FadeCurtainOut();
        PlayBGM("pure_bgm");
        playStartAnimation();

        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                StartCoroutine(m_guests[i].PlayBlinkingAnimation(true));
            } 
        }

        StartCoroutine(m_host.PlayBlinkingAnimation(true));

        //characater-introduction
        if(m_skipped)
        {
            yield break;
        }

        yield return StartCoroutine(playCharacterIntroductionAnimation());
        yield return new WaitForSeconds(3f);
        m_host.PlaySwayAnimation();
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                m_guests[i].PlaySwayAnimation();
            }
        }
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForEndOfFrame();

        // Called again because the entrances may have changed the order of siblings under the
        // shared parent.
        changeIndexForMenu(true);

        //stampbutton　早押し　最初に一言執着
        bool finishInitVoice=false;
        var startQuote=m_host.GetStartQuote();
        var hostID=m_host.GetCharID();
        var hostPos=m_host.GetComponent<RectTransform>().position;
        Vector2 convertHostPos=m_host.GetComponent<RectTransform>().localPosition;
        var parentHost=m_hostParent;
        playHukidashiQuestionAndAnswer(ref parentHost,ref convertHostPos,hostID,ref startQuote,true);
        m_host.PlayVoiceStart(()=>finishInitVoice=true);


        // The bubble stays up until the host's start voice calls back, then stays 0.5 s more
        // before it is hidden.
        yield return new WaitUntil(()=>finishInitVoice);
        yield return new WaitForSeconds(0.5f);
        resetMainHukidashi();
        yield return new WaitForSeconds(0.5f);


        // With no speaking guests, every slot in mainFlow falls back to host self-talk, and this
        // solo line comes first.
        if(m_activeGuest==0)
        {
            bool loneWait=false;
            var singleQuote=m_host.GetSingleQuote();
            playHukidashiQuestionAndAnswer(ref parentHost,ref convertHostPos,hostID,ref singleQuote,true);
            m_host.PlayVoiceLonely(()=>loneWait=true);
            yield return new WaitUntil(()=>loneWait);
            yield return new WaitForSeconds(0.5f);
            resetMainHukidashi();
            yield return new WaitForSeconds(0.5f);
        }

        //ゲストのスタンプ入力&プレイヤースタンプ入力
        yield return StartCoroutine(mainFlow());

		if(!m_skipped)
		{
			yield return StartCoroutine(result());
		}
		yield return null;
	}


    /// <summary>
    /// One guest turn. The host asks question m_randomQuestionID[_index]; the guest gives the
    /// answer at the same index while a 150-frame stamp window runs at the same time. Then link
    /// skills play and the points popup shows. Unless the scene was skipped, m_pointSystem[_index]
    /// is added to the gauge. The turn then waits for the stamp window to close and shows the
    /// guest's reaction. _index is the slot being played, which for a duplicate can differ from the
    /// guest's own slot.
    /// </summary>
    private IEnumerator QuestionAndAnswer(PuReGuest guest,int _index){
        GameObject charObj=guest.GetCharacterObj();

        Debug.Log("m_randomQuestionID[_index] "+m_randomQuestionID[_index]);
        string question=m_host.GetQuestion(m_randomQuestionID[_index]);
        var hostID=m_host.GetCharID();
        var hostPos=m_host.GetComponent<RectTransform>().position;
        Vector2 convertHostPos=m_host.GetComponent<RectTransform>().localPosition;
        var parentHost=m_hostParent;
        playHukidashiQuestionAndAnswer(ref parentHost,ref convertHostPos,hostID,ref question,true);

        bool waitQuestion=false;
        m_host.PlayVoiceQuestion(()=>waitQuestion=true);
        yield return new WaitUntil(()=>waitQuestion);
        yield return new WaitForSeconds(0.5f);
        
        resetMainHukidashi();
        yield return new WaitForSeconds(0.5f);

        string answer=guest.GetAnswer(m_randomQuestionID[_index]);
        int charID=guest.GetCharID();
        Vector2 charPos=guest.transform.GetComponent<RectTransform>().position;
        Vector2 convertPos=guest.transform.GetComponent<RectTransform>().localPosition;
        var charParent=m_guestsParent;
        playHukidashiQuestionAndAnswer(ref charParent,ref convertPos,charID,ref answer,false);

        // Not awaited. The stamp countdown runs while the answer voice plays and sets
        // m_canFinishLoop when it ends.
        StartCoroutine(stamp(150));
        bool canContinue=false;
        guest.PlayVoiceAnswer(()=>canContinue=true);
        yield return new WaitUntil(()=>canContinue);

        var totalPoint=m_pointSystem[_index];
        yield return new WaitForSeconds(1.5f);
        //hukidashi remove
        resetMainHukidashi();

        //リンク表示
        yield return StartCoroutine(linkSkill(guest));

        yield return new WaitForSeconds(0.3f);
        //display the ポイント 
        playPointAnimation(ref convertPos,totalPoint.ToString());


        // After a skip, Skip has already put every slot's points into the gauge, so adding them
        // here would count them twice.
        if(!m_skipped)
        {
            m_guageCurrentAmount+=totalPoint;
            updateGuageAmount(false);
        }
        Debug.Log("point "+m_guageCurrentAmount);
        updateAudienceAmount(false);
        yield return new WaitForSeconds(1f);
        resetPointAnimation();

        yield return new WaitForSeconds(0.2f);
       
        // The stamp window may still be open once the points are shown. The reaction waits for it
        // so the vote is complete.
        yield return new WaitUntil(()=>m_canFinishLoop);

        // 0 when good presses are equal to or above bad ones, 1 otherwise. Reading the result also
        // sets both counts back to zero for the next turn.
        yield return StartCoroutine(guest.ChangeFacialResult(getStampResult()));

        m_canFinishLoop=false;
        yield return null;
    }

    /// <summary>
    /// Shows link-skill reactions for the guest who just answered. For each of the guest's link
    /// IDs, each member other than the guest, and not yet shown this turn, is matched against the
    /// guest slots. Each match sets the banner's icon and title, the parameter icon and font for
    /// the parameter code, and the partner's speech bubble and voice. The parameter popup plays
    /// only on the first match per link ID. Returns at once when the guest has no link IDs.
    /// </summary>
    private IEnumerator linkSkill(PuReGuest _geust){
        int initChar=0;

        int[] linkSkillIDs=_geust.GetLinkKeys();
        
        if(linkSkillIDs.Length==0)
        {
            yield break;
        }
        int currentGuestID=_geust.GetCharID();
        List<int> historyID=new List<int>();
        
        for (int i = 0; i < linkSkillIDs.Length; i++)
        {
            int linkskilID=linkSkillIDs[i];
            int[] charIds=m_linkSkillFactory.GetCharaID(linkskilID);

            //とりあえずここで、charIDをサーチして、一致していたら、ここでポップする
            int param=1;
            // Default parameter index, used for the hide step below when no member matched.
            bool init=true;
            // historyID holds members already shown, so a partner who shares several link skills
            // with this guest reacts only once per turn.
            for(int j=0;j<charIds.Length;j++){
                int linkSkillCharID=charIds[j];
                if(linkSkillCharID==currentGuestID)
                {
                    continue;
                }
                else if(historyID.Contains(linkSkillCharID))
                {
                    continue;//すでにある場合はチェックしないように
                }

                //match the id
                for (int k = 0; k < k_maxNumberOfActiveGuests; k++)
                {
                    if(linkSkillCharID == m_guests[k].GetCharID())
                    {
                        string title=m_linkSkillFactory.GetTitle(linkskilID);
                        param=m_linkSkillFactory.GetParamCode(linkskilID);
                        string paramvalue=m_linkSkillFactory.GetParamValue(linkskilID);

                        //これで追跡できるように、historyに足す
                        historyID.Add(m_guests[k].GetCharID());

                        //変更します
                        m_linkBannerImg.sprite=V2ResourceManager.Instance.GetSprite(_geust.GetMaruSDCharFileName());
                        m_linkText.text=title;
                        m_linkSkillParam[param].SetActive(true);
                        m_linkSkillParamText.text=paramvalue;
                        m_linkSkillParamText.font=m_fonts[param];

                        //quote はここ
                        //キャラのふきだしをだすタイミング（title_1)の場合は常に都築にすればよい
                        //cache class and coroutineでもっていくこと
                        string linkAnswer = m_guests[k].GetLinkSkillSpeech();
                        int linkCharID = m_guests[k].GetCharID();
                        Vector2 linkCharPos = m_guests[k].transform.GetComponent<RectTransform>().position;
                        Vector2 linkConvertPos =m_guests[k].transform.GetComponent<RectTransform>().localPosition;
                        PlaySE("pure_linkskill_se");
                        playLinkSkillHukidashi(ref m_guestsParent,ref linkConvertPos,linkCharID,ref linkAnswer);


                        initChar=m_guests[k].GetCharID();
                        m_guests[k].PlayVoiceSub();
                        PlayLinkAnimation();

                        if(init)
                        {
                            init=false;
                            playLinkSkillParam();
                        }
                        yield return new WaitForSeconds(1f);
                        resetLinkSkillHukidashi();

                        //間をおいて連発
                        string cacheTitle=string.Empty;
                        bool isSecondOne=false;
                        for (int l = i+1; l < linkSkillIDs.Length; l++)
                        {
                            int ch=linkSkillIDs[l];
                            foreach (int id in m_linkSkillFactory.GetCharaID(ch))
                            {
                                for (int j2 = 0; j2 < k_maxNumberOfActiveGuests; j2++)
                                {
                                    if(initChar==id)
                                    {
                                        cacheTitle=m_linkSkillFactory.GetTitle(ch);
                                        isSecondOne=true;
                                    }
                                }
                            }
                        }

                        yield return new WaitForSeconds(0.5f);
                        if(isSecondOne)
                        {
                            m_linkText.text=cacheTitle;
                            PlayLinkAnimation();
                            yield return new WaitForSeconds(1.5f);
                        }
                    }
                }
                // Hides the parameter icon shown for this member before the next member or link ID
                // is checked.
                m_linkSkillParam[param].SetActive(false);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Goes through the five slots in order. An active slot plays its own turn. For an audience
    /// slot, checkOtherCharID finds a slot with the same character and replays that guest. It
    /// returns -1 only when no guest is active or the slot's ID is 0; the host then talks alone
    /// with self-talk line m_randomSelfTalk[i] and a 180-frame stamp window. Points always come
    /// from the current slot i. The loop stops as soon as m_skipped is set.
    /// </summary>
    private IEnumerator mainFlow()
    {
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(m_skipped)
            {
                break;
            }
            PuReGuest guest=m_guests[i];
            if(!m_guests[i].GetAudienceFlag())
            {
                m_currentObj=m_guests[i].gameObject.GetComponent<RectTransform>();
                yield return StartCoroutine(QuestionAndAnswer(guest,i));
            }
            else
            {   
                int id=checkOtherCharID(guest);
                Debug.Log("check other id "+id);
                if(id==-1)
                {
                    m_currentObj=m_host.gameObject.GetComponent<RectTransform>();
                    Debug.Log("count " + m_randomSelfTalk.Count + " id "+ i  + " m_randomSelfTalk[i] "+ m_randomSelfTalk[i]);
                    string selfTalk=m_host.GetTalkingAlone(m_randomSelfTalk[i]);
                    var selfCharID=m_host.GetCharID();
                    var selfCharPos=m_host.GetComponent<RectTransform>().position;
                    Vector2 selfConvertPos=m_host.GetComponent<RectTransform>().localPosition;
                    var selfTalkLenght=selfTalk.Length;
                    var selfParent=m_hostParent;
                    StartCoroutine(stamp(180));
                    Debug.Log("self talk lenght "+selfTalkLenght);
                    
                    bool talkSelf=false;
                    // Lines over 30 characters are split at the first newline into two bubbles,
                    // and every newline is dropped. Example: "AB\nCD" becomes "AB" and "CD". With
                    // no newline the second part is empty.
                    if(selfTalkLenght>30)
                    {
                        string talkone=string.Empty;
                        string talktwo=string.Empty;
                        bool switchbool=false;

                        for (int j = 0; j < selfTalkLenght; j++)
                        {
                            if(selfTalk[j]!='\n' && !switchbool)
                            {
                                talkone+=selfTalk[j];
                            }
                            else if(selfTalk[j]=='\n')
                            {
                                switchbool=true;
                                continue;
                            }

                            if(switchbool)
                            {
                                Debug.Log("we have hit a white space");
                                talktwo+=selfTalk[j];
                            }
                        }
                        Debug.Log("talk one "+talkone);
                        Debug.Log("talk two "+talktwo);
                        
                        playHukidashiQuestionAndAnswer(ref selfParent,ref selfConvertPos,selfCharID,ref talkone,true);
                        m_host.PlayVoiceOnlyTalk(()=>talkSelf=true);

                        // The second half appears 2.5 s after the first while the same voice keeps
                        // playing. The turn then waits for the voice callback.
                        yield return new WaitForSeconds(2f);
                        resetMainHukidashi();
                        yield return new WaitForSeconds(0.5f);
                        playHukidashiQuestionAndAnswer(ref selfParent,ref selfConvertPos,selfCharID,ref talktwo,true);
                        yield return new WaitUntil(()=>talkSelf);
                        yield return new WaitForSeconds(2.5f);
                        
                    }
                    else
                    {
                        playHukidashiQuestionAndAnswer(ref selfParent,ref selfConvertPos,selfCharID,ref selfTalk,true);
                        m_host.PlayVoiceOnlyTalk(()=>talkSelf=true);
                        yield return new WaitUntil(()=>talkSelf);
                        yield return new WaitForSeconds(0.5f);          
                    }
                    
                    resetMainHukidashi();

                    // As in a guest turn, points and reaction wait for the stamp window to close.
                    yield return new WaitUntil(()=>m_canFinishLoop);

                    //display the ポイント 
                    yield return new WaitForSeconds(0.5f);
                    playPointAnimation(ref selfConvertPos,m_pointSystem[i].ToString(),true);


                    
                    if(!m_skipped)
                    {
                        m_guageCurrentAmount+=m_pointSystem[i];
                        updateGuageAmount(false);
                    }
                    updateAudienceAmount(false);
                    yield return new WaitForSeconds(1f);
                    resetPointAnimation();

                    yield return new WaitForSeconds(0.2f);
                    yield return StartCoroutine(m_host.ChangeFacialResult(getStampResult()));
                    m_canFinishLoop=false;

                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    m_currentObj=m_guests[id].gameObject.GetComponent<RectTransform>();
                    yield return StartCoroutine(QuestionAndAnswer(m_guests[id],i));
                }
            }

            if(m_skipped)
            {
                break;
            }
            yield return new WaitForEndOfFrame();

        }
    }

	/// <summary>
	/// Ends the show. Success depends on PuReDataManager's evaluation flag, not on the gauge. On
	/// success the host says the end quote, the stage fades, and the banner and tween chain play,
	/// followed by the reward popups. After a tap the scene moves on: to an extra challenge, to
	/// Improvisation, or to Studio. On failure the fail banner and popup appear and FailPopUp takes
	/// over.
	/// </summary>
	private IEnumerator result()
	{
        m_echoPlayer.gameObject.SetActive(false);
        changeIndexForMenu(false);
		Debug.Log("RESULT GAUGE AMOUNT "+m_guageCurrentAmount);
        bool isSuccess= (PuReDataManager.Instance.GetdepositEvalFlag()==1?true:false);
		if(isSuccess)
		{
            // Stores 0 in the "isCurrentPure" PlayerPrefs key on success; the fail branch stores
            // 1.
            PlayerPrefs.SetInt("isCurrentPure",0);
            //花丸花丸
            int hostID=m_host.GetCharID();
            var hostPos=m_host.GetComponent<RectTransform>().position;
            Vector2 convertHostPos=m_host.GetComponent<RectTransform>().localPosition;
            string endquote=m_host.GetEndQuote();
            var parentHost=m_hostParent;
            playHukidashiQuestionAndAnswer(ref parentHost,ref convertHostPos,hostID,ref endquote,true);
            bool isContinue=false;
            m_host.PlayVoiceFinish(()=>isContinue=true);
            yield return new WaitUntil(()=>isContinue);
            resetMainHukidashi();
            yield return new WaitForSeconds(0.5f);

            //花丸花丸
            fadeAllobjsForResult();
			playVoiceSuccess(null);
			PlayBGM("result_bgm");
			Debug.Log("success!!"+PuReDataManager.Instance.GetdepositEvalFlag());
            // Fills the result window first, because it also sets storyCounter, itemCounter and
            // itemList for the popups below.
            setupResultWindow();
            var effect =Instantiate(m_effect,m_effectParent);
            effect.gameObject.transform.SetSiblingIndex(2);
            effect.GetComponent<Canvas>().overrideSorting=false;
            StartCoroutine(effect.PlayAnimation());

            //成功
            m_bgAMEAME_img.gameObject.SetActive(true);
            m_bgAMEAME_img.DOFade(0.5f,0);
            m_bgAMEAME_rect.DOScale(2.5f,5f);
            // Chained tweens: the portrait slides in and the success banner grows. After a 2 s
            // delay, the banner fades, the result window appears and the portrait slides out. The
            // 5 s wait that follows covers this whole chain.
            m_hostTachieResult.DOLocalMoveX(-100,0.3f).OnComplete(()=>{
                PlaySE("finish_se");
                //成功の文字
                m_successBanner.DOScale(Vector2.one,0.3f);
                m_bgAMEAME_rect.DOScale(1.5f,0.5f);
                m_bgAMEAME_img.DOFade(0,0.3f);
                m_hostTachieResult.DOLocalMoveX(0,1).OnStart(()=>{
                    m_successBanner.DOScale(1.5f,0.5f).OnComplete(()=>{
                        m_BGOnAir.DOFade(1,0.3f);
                        m_resultCurtain.DOFade(0.6f,0.3f);
                        m_resultBanner.DOFade(1,0.3f);
                        m_resultWindow.DOScale(1,0.3f);
                        m_hostTachieResult.DOLocalMoveX(400,0.5f).OnComplete(()=>{
                            m_bgAMEAME_img.DOFade(0,0.3f);
                        });
                    }).SetDelay(2);
                    m_successBanner.GetComponent<Image>().DOFade(0,0.3f).SetDelay(2);
                });
            });

            yield return new WaitForSeconds(5f);
            // Each popup coroutine returns at once when its count is zero. Otherwise it waits
            // until the popup code clears isEventStory or isEventItem.
            yield return StartCoroutine(popUpStoryEvent(storyCounter));
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(popUpItemEvent(itemCounter,itemList,eventup));
            yield return new WaitForSeconds(0.3f);

            yield return new WaitUntil(()=>Input.GetMouseButtonDown(0));

            //追加かどうか
            bool isAdditionalChallenge= (PuReDataManager.Instance.GetPureOccuredFlag()==1? true: false );
            if(isAdditionalChallenge)
			{
                PlaySE("pure_tuika_se");
				//追加

				for (int i = 0; i < m_removeImages.Length; i++)
				{
					// The third image is also scaled to zero; all of them fade out.
					if(i==2)
					{
						m_removeImages[i].GetComponent<RectTransform>().DOScale(Vector2.zero,0.2f);
					}
					m_removeImages[i].DOFade(0,0.3f);
				}

				yield return new WaitForSeconds(0.5f);

				PureImpro p=Instantiate(m_pureImpro,m_pureImproParent);
				p.gameObject.transform.SetAsFirstSibling();
				p.Init(false);
			}
			else if(takeData.TakeInt("PlayerGameInfo","G1PlayingFlag")==1 ? true : false)
			{
				changeScene("Improvisation");
			}
			else
			{
				changeScene("Studio");
			}
		}
		else
		{
            PlayerPrefs.SetInt("isCurrentPure",1);
			PlaySE("pure_encho");
            m_goodBadParent.gameObject.SetActive(false);
			playVoiceFail(null);

            // Stored so FailPopUp can send the player back to Improvisation when G1PlayingFlag is
            // 1.
            isCurrentImpro= (takeData.TakeInt("PlayerGameInfo", "G1PlayingFlag") == 1 ? true : false );

            m_failCurtain.DOFade(0.6f,0.3f).SetDelay(0.1f);
            m_failBanner.DOScale(Vector2.one,0.3f).OnComplete(()=>{
                m_failPopUp.DOScale(Vector2.one,0.5f).SetDelay(0.3f);
            });
			yield return new WaitUntil(()=>Input.GetMouseButtonDown(0));
		}
	}

    /// <summary>
    /// Button handler for the fail popup. true sets the "ToPuReDeck" PlayerPrefs key to 1 and loads
    /// Studio; false loads Improvisation or Studio, depending on isCurrentImpro.
    /// </summary>
    public void FailPopUp(bool _ok){
        if(_ok)
        {
            PlayerPrefs.SetInt("ToPuReDeck",1);
            changeScene("Studio");
        }
        else 
        {
            if(isCurrentImpro)
            {
                changeScene("Improvisation");
            }else
            {
                changeScene("Studio");
            }
        }
    }



    //----------------------------------------------------------------

    private void changeIndexForMenu(bool _isRequired){
        if(m_skipped)
        {
            return;
        }
        if(_isRequired)
        {
            m_buttonParent.SetAsLastSibling();
        }
        else
        {
            m_buttonParent.SetSiblingIndex(5); //0-6
        }
    }
    /// <summary>
    /// Synchronous lookup. _filename must already be loaded from necessarySprites_name.
    /// </summary>
    private void SetImage(Image _image,string _filename)
    {
        _image.sprite = V2ResourceManager.Instance.GetSprite(_filename);
    }

    /// <summary>
    /// Returns the first slot index whose character ID equals _guest's. Since _guest is one of
    /// m_guests, a match is always found, at the latest _guest's own slot, so -1 comes only from
    /// the early check: no active guests, or an ID of 0.
    /// </summary>
    private int checkOtherCharID(PuReGuest _guest)
    {
        var charid = _guest.GetCharID();
        if (m_activeGuest == 0 || charid==0)
        {
            return -1;
        }

        Debug.Log("unavailbleID "+charid+" "+m_host.GetCharID());
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            int guestID = m_guests[i].GetCharID();
            if (guestID == charid)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Sets the seven speech-bubble frames. The names must match the seven queued in Start.
    /// </summary>
    private void setHukidashiImgs(){
        string filename="hukidashi_yunit_s";
        SetImage(m_hukidashi_S,filename);
        filename="hukidashi_teacher";
        SetImage(m_hukidashi_teacher,filename);
        filename="hukidashi_yunit_d";
        SetImage(m_hukidashi_D,filename);
        filename="hukidashi_yunit_e";
        SetImage(m_hukidashi_E,filename);
        filename="hukidashi_yunit_o";
        SetImage(m_hukidashi_O,filename);
        filename="hukidashi_yunit_p";
        SetImage(m_hukidashi_P,filename);
        filename="hukidashi_yunit_r";
        SetImage(m_hukidashi_R,filename);
    }

	
    /// <summary>
    /// Chooses the same stage set Start queued for this type code: the normal set for any type but
    /// 4, the flare set for type 4.
    /// </summary>
    private void SetBackgroundImgs(){
		string s = "pure_background";
        SetImage(m_pureBackground, s);
		s = "pure_clouds";
        SetImage(m_clouds, s);
        if(m_typeCode!=4)
        {
            s = "normal_stage";
            SetImage(m_normal_stage,s);
            s= "normal_upper";
            SetImage(m_normal_upper, s);
            s = "normal_middle_reflection";
            SetImage(m_normal_middle_reflection, s);
            s = "normal_middle_light";
            SetImage(m_normal_middle_light, s);
            s = "normal_lower";
            SetImage(m_normal_lower , s);
        }
        else
        {
            s = "inside_flare_small";
            SetImage(m_inside_flare_small, s);
            s = "lower_flare";
            SetImage(m_lower_flare , s);
            s = "middle_light_flare";
            SetImage(m_middle_light_flare, s);
            s = "middle_reflection_flare";
            SetImage(m_middle_reflection_flare , s);
            s = "outside_flare_small";
            SetImage(m_outside_flare_small, s);
            s= "special_stage";            
            SetImage(m_special_stage, s);
            s = "up_flare";
            SetImage(m_up_flare, s);


        }
    }

	private void changeScene(string _scene)
	{
        LoadSceneDataManager.Instance.LoadScene(_scene);
	}

	/// <summary>
	/// The opening effect starts at once. The echo sequence follows 0.7 s later through playEcho.
	/// </summary>
	private void playStartAnimation()
	{
        effccccc.InitEffect(true,null,0.3f);
		StartCoroutine(playEcho());
	}

    private IEnumerator playEcho()
    {
        yield return new WaitForSeconds(0.7f);
        m_echoPlayer.PlaySequence();
    }

	/// <summary>
	/// The host's entrance target depends on the guest count: 3 or more uses [0], 0 uses [1], 1 or
	/// 2 uses [2]. Guests then enter one after another, 0.2 s apart. The wait also happens for
	/// audience slots, so slot timing does not change.
	/// </summary>
	private IEnumerator playCharacterIntroductionAnimation()
	{
        yield return new WaitForEndOfFrame();
        if(m_activeGuest>=3)
        {
            m_host.PlayEntranceAnimation(ref m_hostDestination[0]);
        }
        else if(m_activeGuest==0)
        {
            m_host.PlayEntranceAnimation(ref m_hostDestination[1]);
        }
        else
        {
            m_host.PlayEntranceAnimation(ref m_hostDestination[2]);
        }

        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                  m_guests[i].PlayEntranceAnimation();
            }
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
	
    }

    /// <summary>
    /// Button hook for the good stamp: counts the press and plays the particle burst and sound.
    /// </summary>
    public void AddGoodPoint(){
        m_goodPoint++;
        playParticleEffect(true);
        PlaySE("pure_buttonpush_se");
    }

    /// <summary>
    /// Button hook for the bad stamp: counts the press and plays the particle burst and sound.
    /// </summary>
    public void AddBadPoint(){
        m_badPoint++;
        playParticleEffect(false);
        PlaySE("pure_buttonpush_se");
    }

	/// <summary>
	/// Voice file name is prefix + event ID + "_" + type code. Example: event 12, type 3 gives
	/// "pure_success_event_12_3". The fail voice uses the same pattern.
	/// </summary>
	private void playVoiceSuccess(UnityAction _callback)
	{
        //成功の場合
		var eventID=takeData.TakeInt("PlayerBasicInfo","EventID").ToString();
		string voicefile=k_successVoice+eventID + k_underbar + m_typeCode.ToString();
		playVoice(ref voicefile,_callback);
	}

	private void playVoiceFail(UnityAction _callback)
	{
        //失敗の場合
		var eventID=takeData.TakeInt("PlayerBasicInfo","EventID").ToString();
        string voicefile=k_failVoice+eventID + k_underbar + m_typeCode.ToString() ;
		playVoice(ref voicefile,_callback);
	}

	//生身
	private void playVoice(ref string _file,UnityAction _callback)
	{
		string filename=_file;
		V2ResourceManager.Instance.GetObject(filename, (UnityEngine.Object obj) => {
			AudioManager.Instance.PlayVoice((AudioClip)obj, () => {
				if(_callback != null)
				{
					_callback();
				}
			});

		}, false);
	}

	//生身
	private void PlayBGM(string _bgmFileName_)
	{
		V2ResourceManager.Instance.GetObject(_bgmFileName_, (UnityEngine.Object obj) => {
			AudioManager.Instance.PlayBgm((AudioClip)obj);
		}, true);
	}

	//生身
	private void PlaySE(string _seFileName_)
	{
		V2ResourceManager.Instance.GetObject(_seFileName_, (UnityEngine.Object obj) => {
			AudioManager.Instance.PlaySe((AudioClip)obj);
		}, false);
	}

	//----------------------------------------------------------------
    private void playParticleEffect(bool _isgood){
		

        if(_isgood)
        {
            if(goodIsPlaying)
            {
                // m_currentObj is the speaker mainFlow set for this turn, either a guest slot or
                // the host.
                var yPos=m_currentObj.localPosition.y;
                if(m_canjump)
                {
                    m_canjump=false;
                    m_currentObj.DOLocalMoveY(yPos+20,0.3f).SetLoops(2,LoopType.Yoyo).OnComplete(()=>{
                        m_canjump=true;
                    });
                }
                Debug.Log("good particle");
                m_goodParticleSys.Play(true);
                StartCoroutine(canPlayEffect(true));
                PlaySE("pure_good_se_1");
            }
        }
        else
        {
			if(badIsPlaying)
			{
				Debug.Log("bad particle");
				m_badParticleSys.Play(true);
				StartCoroutine(canPlayEffect(true));
                PlaySE("pure_bad_se_1");
			}
        }
    }

    //time until you can play the instance again so that it wont look wonky
    private IEnumerator canPlayEffect(bool _flag){
        goodIsPlaying=false;
        badIsPlaying=false;
        
        while (_flag) {
            if(particleTimer >= 0)
            {
                particleTimer--;
            }
            else
            {
                particleTimer=5;
                _flag = false;
                goodIsPlaying=true;
                badIsPlaying=true;
            }
            yield return null;
        }
    }

	/// <summary>
	/// Ties count as good. Example: 3 good and 3 bad return 0. Reading also sets both counts back
	/// to zero.
	/// </summary>
	private int getStampResult(){
        var good= m_goodPoint;
        var bad=m_badPoint;

        m_goodPoint=0;
        m_badPoint=0;
		if(good>=bad)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

    /// <summary>
    /// Slides the stamp panel in and turns its buttons on when the slide ends. Counts _untilTime
    /// down one step per frame; at zero it sets m_canFinishLoop and slides the panel away, turning
    /// the buttons off. stamp(150) therefore runs about 151 frames, so its length in seconds
    /// depends on the frame rate.
    /// </summary>
    private IEnumerator stamp(int _untilTime){
        //answerが終わったら、スタンプを入力できるようにする
        m_goodBadParent.DOLocalMoveY(0,0.2f).OnComplete(()=>{
            m_goodButton.interactable=true;
            m_badButton.interactable=true;
        });
        while(_untilTime>=0){
            if(_untilTime<=0)
            {
                m_canFinishLoop=true;
                m_goodBadParent.DOLocalMoveY(-1000,0.5f).OnComplete(()=>{
                m_goodButton.interactable=false;
                m_badButton.interactable=false;
                });
            }
            _untilTime--;
            yield return null;
        }

    }
    //パラメータをセットして、
    public void PlayEmotion(int _id,Vector2 _parent,bool _isHost){
        if(_id==0){
            return;
        }

        Vector2 pos=new Vector2(_parent.x,0);
        if(_isHost)
        {
            float diff=m_host.GetComponent<RectTransform>().localPosition.x-m_guests[0].transform.parent.localPosition.x;
            pos=new Vector2(diff,0);          
        }

        m_emotionPlayer.SetPos(pos);

        switch(_id){
            case 1:
                m_emotionPlayer.PlayAngry();
                break;
            case 2:
                m_emotionPlayer.PlayHappy();
                break;
            case 3:
                // This emotion is a coroutine, so it has to be started instead of called.
                StartCoroutine(m_emotionPlayer.PlayImpatience());
                break;
            case 4:
                m_emotionPlayer.PlayNotice();
                break;
            case 5:
                m_emotionPlayer.PlayQuestion();
                break;
            case 6:
                m_emotionPlayer.PlayShock();
                break;
            case 7:
                m_emotionPlayer.Playsigh();
                break;
            case 8:
                m_emotionPlayer.PlayStar();
                break;
            case 9:
                m_emotionPlayer.PlaySuprise();
                break;
            case 10:
                m_emotionPlayer.PlaySweat();
                break;
        }
    }

    /// <summary>
    /// Shows the shared main text in one of the coloured bubble frames. The character ID picks the
    /// frame and text colour: 1 to 5 use index 0, 6 to 10 index 1, 11 to 15 index 2, 16 to 20 index
    /// 3, 21 to 25 index 4, 26 to 29 index 5, 30 index 6. The bubble is re-parented to the
    /// speaker's parent, placed 47 left and 250 above, and the text has its spaces removed and is
    /// wrapped in a rich-text colour tag.
    /// </summary>
    private void playHukidashiQuestionAndAnswer(ref Transform _parent, ref Vector2 _localpos,int _chaID, ref string _displayText,bool _isHost){
        int colorCode=-1;
        string colour=string.Empty;
        //M1 S4 P10  10 15 20 25 30          
        if(_chaID>0&&_chaID<=5)
        {
            colour="<color=#f28a1c>";
            colorCode=0;
        }
        else if(_chaID>5&&_chaID<=10)
        {
            colour="<color=#db121c>";
            colorCode=1;
        }
        else if(_chaID>10&&_chaID<=k_maxCacheAudience)
        {
            colour="<color=#b29b00>";
            colorCode=2;
        }
        else if(_chaID>k_maxCacheAudience&&_chaID<=20)
        {
            colour="<color=#404bd2>";
            colorCode=3;
        }
        else if(_chaID>20&&_chaID<=25)
        {
            colour="<color=#4fac8e>";
            colorCode=4;
        }
        else if(_chaID>25&&_chaID<=29)
        {
            colour="<color=#7fa8a8>";
            colorCode=5;
        }
        else if(_chaID==30)
        {
            colour="<color=#555eaa>";
            colorCode=6;
        }

        m_currentHukidashiID=colorCode;
        // The scale is set to zero first so the bubble grows in even when it is reused while still
        // visible.
        m_mainHukidashi[colorCode].localScale=Vector2.zero;
        m_mainHukidashiText.DOScale(Vector2.one,0.1f);
        m_mainHukidashi[colorCode].DOScale(Vector2.one,0.2f);
        m_mainHukidashi[colorCode].transform.SetParent(_parent);
        m_mainHukidashi[colorCode].localPosition=new Vector2(_localpos.x-47,_localpos.y+250);
        // The one text object moves into whichever frame was chosen, so only one main bubble can
        // be shown at a time.
        m_mainHukidashiText.parent=m_mainHukidashi[colorCode].transform;
        m_mainHukidashiText.anchoredPosition=Vector2.zero;

        var displaytext = _displayText.Replace(" ",string.Empty);
        string updated= colour + displaytext + "</color>";
        m_mainHukidashiText.GetComponent<Text>().text=updated;
    }

    /// <summary>
    /// Hides the bubble last chosen by playHukidashiQuestionAndAnswer and puts it back under its
    /// storage parent.
    /// </summary>
    private void resetMainHukidashi(){
        m_mainHukidashiText.DOScale(Vector2.zero,0.3f);
        m_mainHukidashi[m_currentHukidashiID].DOScale(Vector2.zero,0.5f);
        m_mainHukidashi[m_currentHukidashiID].transform.SetParent(m_mainHukidashiParent);
    }

    /// <summary>
    /// Slides the link banner to its rest x minus 806 (200 further right when m_isIphoneX is set).
    /// After 0.7 s it rises 10 and fades out, then jumps back to rest at full alpha, ready for the
    /// next call.
    /// </summary>
    private void PlayLinkAnimation(){
	    float k_iPhonePosition=0;
        if(m_isIphoneX)
        {
            k_iPhonePosition=200;
        }

		var X = m_linkSkillBannerOGpos.x-806+k_iPhonePosition;
		var moveToy = m_linkSkillBannerOGpos.y + 10;

        m_linkSkillBanner.DOLocalMoveX(X,0.1f).OnComplete(()=>{
            m_linkSkillBanner.DOLocalMoveY(moveToy,0.5f).SetDelay(0.7f);
            m_linkSkillCanvasGroup.DOFade(0,0.5f).SetDelay(0.7f).OnComplete(()=>{
                m_linkSkillBanner.DOLocalMove(m_linkSkillBannerOGpos,0f);
                m_linkSkillCanvasGroup.DOFade(1,0f);
            });
        });
    }

    /// <summary>
    /// Places the parameter popup at a random x between -245 and 500, fades it in, and after 0.3 s
    /// fades it out while it rises 50. When done it sets m_paramAnimIsFinished and returns to its
    /// rest position.
    /// </summary>
    private void playLinkSkillParam(){
        float x =Random.Range(-245f,500f);
        m_linkSkillParamRect.DOLocalMoveX(x,0).OnComplete(()=>{
            m_linkSkillParamCanvasGroup.DOFade(1,0.5f).OnComplete(()=>{
                m_linkSkillParamCanvasGroup.DOFade(0,0.5f).SetDelay(0.3f);
                m_linkSkillParamRect.DOLocalMoveY(m_linkSkillParamOGpos.y+50,0.5f).SetDelay(0.3f).OnComplete(()=>
                {
                    m_paramAnimIsFinished=true;
                    m_linkSkillParamRect.localPosition=m_linkSkillParamOGpos;
                });
            });
        });
    }

    //open吹き出し
    private void playPointAnimation(ref Vector2 _pos,string _displayText,bool isHost=false){
        Vector2 k_hukidashiOffset=Vector2.one;
        k_hukidashiOffset=new Vector2(_pos.x,_pos.y+3.5f);
        m_point.localScale=Vector2.zero;
        m_point.DOScale(Vector2.one,0.2f);
        if(isHost)
        {
            m_point.transform.SetParent(m_hostParent);
        }
        else
        {
            m_point.transform.SetParent(m_guestsParent);
        }
        m_point.localPosition=new Vector2(_pos.x,_pos.y+270);
        m_displayPoint.text=_displayText+" p";
    }

    private void resetPointAnimation(){
        m_point.DOScale(Vector2.zero,0.2f);
    }

    //YUNITカラーにして、キャラからセリフ発動
    private void playLinkSkillHukidashi(ref Transform _parent,ref Vector2 _pos,int _chaID, ref string _displayText){
        Vector2 k_hukidashiOffset=new Vector2(_pos.x,_pos.y+3.3f);
        m_linkSkillHukidashi.localScale=Vector2.zero;
        m_linkSkillQuoate.DOScale(Vector2.one,0.2f);
        m_linkSkillHukidashi.DOScale(Vector2.one,0.2f);

        m_linkSkillHukidashi.transform.SetParent(_parent);
        m_linkSkillHukidashi.localPosition=new Vector2(_pos.x+15,_pos.y+230);
        m_linkSkillQuoate.GetComponent<Text>().text=_displayText;
    }


    private void resetLinkSkillHukidashi(){
        m_linkSkillQuoate.DOScale(Vector2.zero,0.2f);
        m_linkSkillHukidashi.DOScale(Vector2.zero,0.2f);
        m_linkSkillHukidashi.SetParent(m_subHukidashiParent);
    }

    /// <summary>
    /// Resumes from Pause: any tap while time scale is 0 plays the tap sound and sets the time
    /// scale back to 1.
    /// </summary>
    void Update(){
        if(Input.GetMouseButtonDown(0))
        {
            if (Time.timeScale == 0)
            {
                PlaySE("tap_small_se");
                Time.timeScale=1;
            }
        }
    }

    /// <summary>
    /// Chooses the crowd animation from the gauge percentage: above 10 up to 20 fidget, above 20 up
    /// to 60 jump, above 60 wave; 10 or less changes nothing. Each band raises more crowd groups
    /// and starts its loop when the last move ends. Example: 450 of 1500 is 30, so jump. On init
    /// the moves take 0 s; otherwise they take 1.5 s.
    /// </summary>
    private void updateAudienceAmount(bool _isInit)
    {
        var move = 1.5f;
        if (_isInit == true) move = 0f;

        var currentPoint=getGuageAmount_percentage();

        if(currentPoint>10&&currentPoint<=20)
        {
            if(m_currentAnimationType == animationType.fidget)
            {
                return;
            }
            m_audienceMove[3].DOLocalMove(m_audienceMoveTo[3],move).SetEase(Ease.Linear).OnComplete(()=>{
                playAudienceFidgeting();
            });
        }
        else if(currentPoint>20 &&currentPoint <=60)
        {
            if(m_currentAnimationType == animationType.jump)
            {
                return;
            }
            m_audienceMove[3].DOLocalMove(m_audienceMoveTo[3],move).SetEase(Ease.Linear);
            m_audienceMove[0].DOLocalMove(m_audienceMoveTo[0],move).SetEase(Ease.Linear);
            m_audienceMove[1].DOLocalMove(m_audienceMoveTo[1],move).SetEase(Ease.Linear).OnComplete(()=>{
                playJumpAnimation();
            });
        }
        else if(currentPoint>60)
        {
            if(m_currentAnimationType == animationType.wave)
            {
                return;
            }
            m_audienceMove[3].DOLocalMove(m_audienceMoveTo[3],move).SetEase(Ease.Linear);
            m_audienceMove[0].DOLocalMove(m_audienceMoveTo[0],move).SetEase(Ease.Linear);
            m_audienceMove[1].DOLocalMove(m_audienceMoveTo[1],move).SetEase(Ease.Linear);

            m_audienceMove[2].DOLocalMove(m_audienceMoveTo[2],move).SetEase(Ease.Linear);
            m_audienceMove[4].DOLocalMove(m_audienceMoveTo[4],move).SetEase(Ease.Linear);
            m_audienceMove[5].DOLocalMove(m_audienceMoveTo[5],move).SetEase(Ease.Linear).OnComplete(()=>{
                playAudienceWave();
            });
        }
    }

    /// <summary>
    /// Joins a 3-degree rotation of every crowd member into one sequence that loops forever there
    /// and back.
    /// </summary>
    private void playAudienceFidgeting()
    {
        m_currentAnimationType = animationType.fidget;
        m_fidgetSeq =DOTween.Sequence();
        for (int i = 0; i < m_allAudience.Length; i++)
        {
            int j=i;
            m_fidgetSeq.Join(m_allAudience[i].DOLocalRotate(m_audienceRotationRight, 1f).SetEase(Ease.Linear));
        }
        Debug.Log("fidge fidge");
        m_fidgetSeq.Play().SetLoops(-1,LoopType.Yoyo);
    }

    /// <summary>
    /// Each member bobs up 10 in one looping sequence. The first step of each member resets its
    /// rotation and stops the fidget loop so the two do not run together.
    /// </summary>
    private void playJumpAnimation()
    {
        Debug.Log("jump");
        m_currentAnimationType = animationType.jump;
        m_jumpSeq = DOTween.Sequence();
        for (int i = 0; i < m_allAudience.Length; i++)
        {
            int counter=i;
         m_jumpSeq.Join(m_allAudience[i].DOLocalMoveY(m_allAudience[i].localPosition.y+10, 0.5f).OnStart(()=>{
                m_allAudience[counter].DOLocalRotate(Vector3.zero,0.5f);
                m_fidgetSeq.Kill(false);
            }));

        }
        m_jumpSeq.Play().SetLoops(-1,LoopType.Yoyo);
    }

    /// <summary>
    /// Stops both earlier loops, then returns each member to its stored y and resets its rotation
    /// before the group wave starts.
    /// </summary>
    private void playAudienceWave()
    {
        m_currentAnimationType=animationType.wave;
        m_jumpSeq.Kill(false);
        m_fidgetSeq.Kill(false);
        for (int i = 0; i < m_allAudience.Length; i++)
        {
            int counter1=i;
           m_allAudience[i].DOLocalMoveY(m_allAduienceOrgPos[i].y,0.3f).OnStart(()=>{
               m_allAudience[counter1].DOLocalRotate(Vector3.zero,0.5f);
            }).OnComplete(()=>{
                StartCoroutine(playDeletegaeWave());  
           });
        }

    }

    /// <summary>
    /// The three groups bob 20 units with 0, 0.3 and 0.6 s delays, so the motion moves across the
    /// crowd.
    /// </summary>
    private IEnumerator playDeletegaeWave()
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i <m_audienceGroup1.Length; i++)
        {
           m_audienceGroup1[i].DOLocalMoveY(m_audienceGroup1[i].localPosition.y+20,0.3f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
        }
        for (int i = 0; i < m_audienceGroup2.Length; i++)
        {
            m_audienceGroup2[i].DOLocalMoveY(m_audienceGroup2[i].localPosition.y+20,0.3f).SetDelay(0.3f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
        }
        for (int i = 0; i < m_audienceGroup3.Length; i++)
        {
            m_audienceGroup3[i].DOLocalMoveY(m_audienceGroup3[i].localPosition.y+20,0.3f).SetDelay(0.6f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Once the bar is full, nothing more happens, including the sound. On init the bar and text
    /// are set directly. Example: 300 of 1000 gives a fill of 0.3 and "30%". Otherwise both bars
    /// animate and the text counts up.
    /// </summary>
    private void updateGuageAmount(bool _isInit)
    {
        if (m_guage.fillAmount >= 1.0f) return;

        if (_isInit == true)
        {
            float percentage = m_guageCurrentAmount / m_gaugeMaxAmount;
            m_guage.fillAmount = percentage;
            m_starGuage.fillAmount=percentage;
            m_guagePercent.text=Mathf.FloorToInt(percentage*100).ToString()+"%";
        }
        else
        {
            PlaySE("pure_gageup_se");
            playGuageIncreaseAnimation();
            updateGuageText();
        }
        Debug.Log("guage amount "+(m_guageCurrentAmount / m_gaugeMaxAmount)+" m_guageCurrentAmount "+m_guageCurrentAmount+" m_gaugeMaxAmount "+ m_gaugeMaxAmount);
    }

    /// <summary>
    /// Counts the percent text up from the bar's current fill to floor(current/max*100), capped at
    /// 100. Example: 1234 of 1000 gives 123, shown as 100, and the text stays at 100 from then on.
    /// </summary>
    private void updateGuageText()
    {
        if(hasReached100)
        {
            return;
        }

        var temp=m_guageCurrentAmount / m_gaugeMaxAmount*100;
        int percentage =Mathf.FloorToInt(temp);
        var intcheck = m_guageCurrentAmount / m_gaugeMaxAmount;
        Debug.Log("fuck  v "+intcheck+" final "+percentage);
        if(percentage>=100)
        {
            percentage=100;
            hasReached100=true;
        }

        int convertor=Mathf.FloorToInt(m_guage.fillAmount*100);
        DOTween.To(()=>convertor, (num) =>m_guagePercent.text=num.ToString() + "%" ,percentage , 0.5f);
    }

    private float getGuageAmount_percentage()
    {
        return m_guageCurrentAmount / m_gaugeMaxAmount*100;
    }

    /// <summary>
    /// Tweens both the main bar and the star bar from the main bar's current fill to the new ratio
    /// over 1.5 s.
    /// </summary>
    private void playGuageIncreaseAnimation()
    {
        float init = m_guage.fillAmount;
        float percentage = m_guageCurrentAmount / m_gaugeMaxAmount;
        DOTween.To(()=> init, (num) =>m_guage.fillAmount=num , percentage, 1.5f);
        DOTween.To(()=> init, (num) =>m_starGuage.fillAmount=num , percentage, 1.5f);
    }

    /// <summary>
    /// Gives centred layout slots to 1 to 4 speaking guests, in slot order. Four guests use slots 0
    /// to 3, three use 1 to 3, two use 2 and 3, one uses 2, the middle slot.
    /// </summary>
    private void setGuestsPos()
    {   
        int j = 0;
        bool copy=true;
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            if(!m_guests[i].GetAudienceFlag())
            {
                if(j>=m_guestsDestination.Length)
                {
                    break;
                }
                if(m_activeGuest==4)
                {
                    m_guests[i].SetMoveToDestination(ref m_guestsDestination[j]);
                    j++;
                }
                else if(m_activeGuest==3)
                {
                    j++;
                    m_guests[i].SetMoveToDestination(ref m_guestsDestination[j]);
                }
                else if(m_activeGuest==2)
                {
                    if(copy)
                    {
                        j=2;
                        copy=false;
                    }
                    else
                    {
                        j++;
                    }
                    m_guests[i].SetMoveToDestination(ref m_guestsDestination[j]);
                }
                else
                {
                    j=2;
                    m_guests[i].SetMoveToDestination(ref m_guestsDestination[j]);

                }
            }

        }
    }

    /// <summary>
    /// Menu button handler: plays the tap sound and opens or closes the menu through
    /// playButtonAnimation.
    /// </summary>
    public void Menu(){
        Debug.Log("menu pressed");

        PlaySE("tap_small_se");
        playButtonAnimation();
    }

    private IEnumerator menuRefreshTimer(){
        while(!m_canTouchMenu)
        {
            m_touchRefresh-=Time.deltaTime;
            if(m_touchRefresh<=0)
            {
                m_canTouchMenu=true;
            }
            yield return null;
        }

        if(m_canTouchMenu)
        {
            PlaySE("tap_small_se");
            playButtonAnimation();
        }
        yield return null;
    }

    /// <summary>
    /// Toggles the menu. Closing moves both buttons to y = 0 and fades them out. Opening returns
    /// them to their stored positions and fades them in. The buttons are off during the move and
    /// are turned on only when an opening move ends.
    /// </summary>
    private void playButtonAnimation(){
        var pause = m_pauseOGPos;
        var skip = m_skipOGPos;

        PlaySE("tap_small_se");
        float fade =0;
        if (m_menuIsOpen)
        {
            m_menuIsOpen = false;
            pause = Vector2.zero;
            skip = Vector2.zero;
            m_pause.GetComponent<Button>().interactable=false;
		    m_skip.GetComponent<Button>().interactable=false;

        }
        else
        {
            m_menuIsOpen = true;
            m_pause.GetComponent<Button>().interactable=false;
		    m_skip.GetComponent<Button>().interactable=false;
            fade = 1;
        }


        m_pause.DOLocalMoveY(pause.y, 0.3f).OnStart(()=>m_pause.gameObject.GetComponent<Image>().DOFade(fade,0.3f)).OnComplete(()=>{
            if(m_menuIsOpen){
                m_pause.GetComponent<Button>().interactable=true;}});

        m_skip.DOLocalMoveY(skip.y, 0.3f).OnStart(()=>m_skip.gameObject.GetComponent<Image>().DOFade(fade,0.3f)).OnComplete(()=>{
            if(m_menuIsOpen){
                m_skip.GetComponent<Button>().interactable=true;}});
    }

    /// <summary>
    /// Closes the menu, then sets the time scale to 0 when the skip button's move ends. Update
    /// restores it on the next tap.
    /// </summary>
    public void Pause()
    {
        PlaySE("tap_small_se");
        Debug.Log("pause pressed");
        m_menuIsOpen=false;
        m_pause.DOLocalMoveY(0, 0.3f).OnStart(()=>m_pause.gameObject.GetComponent<Image>().DOFade(0,0.3f));
        m_skip.DOLocalMoveY(0, 0.3f).OnStart(()=>m_skip.gameObject.GetComponent<Image>().DOFade(0,0.3f)).OnComplete(()=>Time.timeScale = 0);
    }

	/// <summary>
	/// Ends the show at once. The gauge is rebuilt as the starting value plus every slot's points,
	/// so it shows the same total no matter how many turns had played. m_skipped is then set, the
	/// opening effects are hidden, the menu closes, and result starts; the running flow and
	/// mainFlow stop at their next check.
	/// </summary>
	public void Skip()
	{
        Debug.Log("skip pressed");
        PlaySE("tap_small_se");
        changeIndexForMenu(false);
        m_guageCurrentAmount=m_guageOGAmount;
        for (int i = 0; i < k_maxNumberOfActiveGuests; i++)
        {
            m_guageCurrentAmount+=m_pointSystem[i];
        }
        updateGuageAmount(false);
        m_skipped=true;
        m_menuIsOpen=false;
        if(m_echoPlayer!=null)
        {
            m_echoPlayer.gameObject.gameObject.SetActive(false);
        }
        if(effccccc!=null)
        {
            effccccc.gameObject.SetActive(false);
        }
        m_pause.DOLocalMoveY(0, 0.3f).OnStart(()=>m_pause.gameObject.GetComponent<Image>().DOFade(0,0.3f));
        m_skip.DOLocalMoveY(0, 0.3f).OnStart(()=>m_skip.gameObject.GetComponent<Image>().DOFade(0,0.3f));
        StartCoroutine(result());

    }

    /// <summary>
    /// Gives each crowd member a random sprite from audience_0 to audience_14; the upper bound of
    /// Random.Range is not included.
    /// </summary>
    private void setAudienceMember()
    {
        for (int i = 0; i < m_allAudience.Length; i++)
        {
            int id=Random.Range(0,k_maxCacheAudience);
            string fileName="audience_"+id;
            m_allAudience[i].GetComponent<Image>().sprite=V2ResourceManager.Instance.GetSprite(fileName);

        }
    }

    private void fadeAllobjsForResult(){
        for (int i = 0; i < m_itemsFadeForResult.Length; i++)
        {
            m_itemsFadeForResult[i].DOFade(0,0.3f);
        }
    }

    /// <summary>
    /// Fills the result window with bonus totals, level and total event points. It then sorts each
    /// new achievement of this event by reward_id: above 0 goes to itemList, 0 counts as a story
    /// unlock. Last, it finds the first achievement still above the player's points and shows the
    /// points still needed and that reward.
    /// </summary>
    private void setupResultWindow(){
        m_resultClass.SetBonusAll(PuReDataManager.Instance.GetspUpRateSum().ToString());
        m_resultClass.SetAchievement(PuReDataManager.Instance.GetpuReBonus().ToString());
        m_resultClass.SetAchievementBonus(PuReDataManager.Instance.GetpuReBonusPlus().ToString());
        Debug.Log("get up rate sum "+PuReDataManager.Instance.GetspUpRateSum().ToString());


        // A level of 0 from _data falls back to EtudeDataManager, the same rule as the type code.
        var level=_data.GetLevel();
        if(level==0)
        {
            level=EtudeDataManager.Instance.GetLevel();
        }
        m_resultClass.SetLevel(level.ToString());
        m_resultClass.SetTotalAmount(takeData.Take("PlayerBasicInfo","TotalEventPoint"));

        eventup=PuReDataManager.Instance.GetEventUpList();
        var eventid=takeData.TakeInt("PlayerBasicInfo","EventID");
        var achivelist=TotalDataManager.Instance.Table_Event_Achievement;

        for (int i = 0; i < eventup.Count; i++)
        {
            for (int j = 0; j < achivelist.AllData.Count; j++)
            {
                if(achivelist.AllData[j].event_id==eventid
                   && achivelist.AllData[j].sequence_no== eventup[i])
                {
                    var rewardId = achivelist.AllData[j].reward_id;
                    Debug.Log("reward id "+rewardId);
                    if(rewardId>0)
                    {
                        itemList.Add(rewardId);
                        itemCounter++;
                    }
                    else if(rewardId==0)
                    {
                        storyCounter++;
                    }
                }
            }
        }

        int point=takeData.TakeInt("PlayerBasicInfo","TotalEventPoint");
        // Reads rows through LineData(i+1), a 1-based lookup, and skips rows of other events. The
        // first row whose threshold is above the player's points gives the next goal. Example:
        // threshold 5000 and 4200 points shows 800.
        for (int i = 0; i < achivelist.AllData.Count; i++)
        {
            if(achivelist.LineData(i+1).event_id != eventid)
            {
                continue;
            }
            int eventPoint=achivelist.LineData(i+1).achieved_event_point;
            
            //それぞれ報酬があるか。
            if(point<eventPoint)
            {
                m_resultClass.SetNextRequiredAmount((eventPoint-point).ToString());
                var rewardId = achivelist.AllData[i].reward_id;
                // Goes through every entry of the reward group. Each entry writes the same window
                // fields, so the last one is what shows. Codes 1 to 4 use fixed currency sprites.
                // Code 6 uses the item's rarity frame, code 5 builds a card frame, and code 8 a
                // background icon; for those three the sprite arrives later through a callback.
                for (int j = takeData.TakeInt("PresentTableData","SequenceNoCount",rewardId.ToString()), k = 0; k < j; k++){
                    var seq = k + 1;
                    var dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo","DropTypeCode",rewardId.ToString(),seq.ToString());
                    var targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetID",rewardId.ToString(),seq.ToString());
                    Debug.Log("dropt type code "+dropTypeCode+" targetID "+targetID+" next event ");
                    if(dropTypeCode==1){
                        int amount=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount.ToString());
                        m_resultClass.SetItemFrame(1);
                        m_resultClass.SetItemImg(ref m_currencies[0]);
                    }else if(dropTypeCode==2){
                        int amount=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount.ToString());
                        m_resultClass.SetItemFrame(3);
                        m_resultClass.SetItemImg(ref m_currencies[1]);
                    }else if(dropTypeCode==3){
                        int amount=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount.ToString());
                        m_resultClass.SetItemFrame(3);
                        m_resultClass.SetItemImg(ref m_currencies[2]);
                    }else if(dropTypeCode==4){
                        int amount=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount.ToString());
                        m_resultClass.SetItemFrame(3);
                        m_resultClass.SetItemImg(ref m_currencies[3]);
                    }else if(dropTypeCode==6){
                        int amount=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount.ToString());
                        var rarity = takeData.TakeInt("ItemTableData","Rarity",targetID.ToString());
                        m_resultClass.SetItemFrame(rarity);
                        var filename ="item_icon_illust_"+ targetID;
                        V2ResourceManager.Instance.GetSprite(filename, (Sprite jon) => {
                            m_resultClass.SetItemImg(ref jon);
                        }, false);
                    }else if(dropTypeCode==5){
                        m_resultClass.SetNextItemAmount("1");
                        var rarity = takeData.TakeInt("CardTableData","Rarity",targetID.ToString());
                        var element = takeData.TakeInt("CardTableData","Element",targetID.ToString());
                        cardFrameFactory x= Instantiate(m_cardFrame,m_resultClass.GetItemImg());
                        x.CreateFrame(rarity);
                        x.CreateAttribute(element);
                        x.SetScaleSize(0.6f);
                        m_resultClass.SetItemFrameActivation(false);
                        var filename ="card_icon_"+ targetID;
                        V2ResourceManager.Instance.GetSprite(filename, (Sprite jon) => {
                            m_resultClass.SetItemImg(ref jon);
                        }, false);
                    }
                    else if(dropTypeCode==8){
                        m_resultClass.SetNextItemAmount("1");
                        m_resultClass.SetItemFrame(3);
                        var filename ="bg_icon_"+ targetID;
                        V2ResourceManager.Instance.GetSprite(filename, (Sprite jon) => {
                            m_resultClass.SetItemImg(ref jon);
                        }, false);
                    }
                }
                // A reward ID of 0 is shown as one story icon.
                if(rewardId==0)
                {
                    m_resultClass.SetNextItemAmount("1");
                    m_resultClass.SetItemImg(ref m_storyIcon);
                    m_resultClass.SetItemFrame(3);
                }

                break;
            }
            else if(i==achivelist.AllData.Count-1 && point>=eventPoint)
            {
                if(achivelist.LineData(i+1).event_id != eventid)
                {
                    continue;
                }

                Debug.Log("GOT EVERYTHING BRO");
                var eventTable=TotalDataManager.Instance.Table_Events;
                var eventRow=achivelist.AllData.Count-1;
                var point2=takeData.TakeInt("PlayerBasicInfo","EventID");
                var amount=eventTable.LineData(point2).repeat_point;
                var diff = amount - ((point - achivelist.AllData[eventRow].achieved_event_point)%amount);
                if(diff == 0)
                {
                    m_resultClass.SetNextRequiredAmount(amount.ToString());
                }
                else
                {
                    m_resultClass.SetNextRequiredAmount(diff.ToString());
                }

                var rewardId = achivelist.AllData[i].reward_id;
                for (int j = takeData.TakeInt("PresentTableData","SequenceNoCount",rewardId.ToString()), k = 0; k < j; k++){
                    var seq = k+1;
                    var dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo","DropTypeCode",rewardId.ToString(),seq.ToString());
                    var targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetID",rewardId.ToString(),seq.ToString());
                    Debug.Log("dropt type code "+dropTypeCode+" targetID "+targetID+" next event ");
                    if(dropTypeCode==1){
                        int amount2=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount2.ToString());
                        m_resultClass.SetItemFrame(1);
                        m_resultClass.SetItemImg(ref m_currencies[0]);
                    }else if(dropTypeCode==2){
                        int amount2=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount2.ToString());
                        m_resultClass.SetItemFrame(3);
                        m_resultClass.SetItemImg(ref m_currencies[1]);
                    }else if(dropTypeCode==3){
                        int amount2=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount2.ToString());
                        m_resultClass.SetItemFrame(3);
                        m_resultClass.SetItemImg(ref m_currencies[2]);
                    }else if(dropTypeCode==4){
                        int amount2=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount2.ToString());
                        m_resultClass.SetItemFrame(3);
                        m_resultClass.SetItemImg(ref m_currencies[3]);
                    }else if(dropTypeCode==6){
                        int amount2=takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",rewardId.ToString(),seq.ToString());
                        m_resultClass.SetNextItemAmount(amount2.ToString());
                        var rarity = takeData.TakeInt("ItemTableData","Rarity",targetID.ToString());
                        m_resultClass.SetItemFrame(rarity);
                        var filename ="item_icon_illust_"+ targetID;
                        V2ResourceManager.Instance.GetSprite(filename, (Sprite jon) => {
                            m_resultClass.SetItemImg(ref jon);
                        }, false);
                    }else if(dropTypeCode==5){
                        m_resultClass.SetNextItemAmount("1");
                        var rarity = takeData.TakeInt("CardTableData","Rarity",targetID.ToString());
                        var element = takeData.TakeInt("CardTableData","Element",targetID.ToString());
                        var x= Instantiate(m_cardFrame,m_resultClass.GetItemImg());
                        x.CreateFrame(rarity);
                        x.CreateAttribute(element);
                        x.SetScaleSize(0.6f);
                        m_resultClass.SetItemFrameActivation(false);
                        var filename ="card_icon_"+ targetID;
                        V2ResourceManager.Instance.GetSprite(filename, (Sprite jon) => {
                            m_resultClass.SetItemImg(ref jon);
                        }, false);
                    }
                    else if(dropTypeCode==8){
                        m_resultClass.SetNextItemAmount("1");
                        m_resultClass.SetItemFrame(3);
                        var filename ="bg_icon_"+ targetID;
                        V2ResourceManager.Instance.GetSprite(filename, (Sprite jon) => {
                            m_resultClass.SetItemImg(ref jon);
                        }, false);
                    }
                }
                if(rewardId==0)
                {
                    m_resultClass.SetNextItemAmount("1");
                    m_resultClass.SetItemImg(ref m_storyIcon);
                    m_resultClass.SetItemFrame(3);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Opens the story-unlock popup when the count is above zero, then waits until isEventStory is
    /// false. With a count of 0 the flag is never set, so the wait ends at once.
    /// </summary>
    private IEnumerator popUpStoryEvent(int storyCounter)
    {
        if(storyCounter>0)
        {
            isEventStory=true;
            popupMission p = Instantiate(m_missionPopUp , m_eventParent);
            p.transform.SetAsLastSibling();
            p.SetAnimation(true);
            p.SetButtonFunction();
            string s = "イベントストーリー解放";
            p.SetTitle(ref s);
			p.SetStoryUnlock();
        }

        yield return new WaitUntil(()=>!isEventStory);

    }

    /// <summary>
    /// Opens one reward popup with an item cell for each of the first itemCounter entries of
    /// itemList. Within a reward group each entry sets the cell's count, frame and item again, so
    /// the last entry is what shows. Card rewards also get a card frame under the cell. The
    /// coroutine then waits until isEventItem is cleared.
    /// </summary>
    private IEnumerator popUpItemEvent(int itemCounter, List<int> itemList, List<int> rewardIDList)
    {
        if( itemCounter >0)
        {
            isEventItem=true;
            int itemAmount=0;

            popupMission p ;
            p= Instantiate(m_missionPopUp , m_eventParent);
            p.transform.SetAsLastSibling();
            p.SetAnimation(true);
            p.SetButtonFunction();
            string s = "報酬獲得";
            p.SetTitle(ref s);
            for(int i = 0; i < itemCounter; i++)
            {
                // SetParent receives the total count, presumably so the popup can arrange its
                // layout for that many cells.
                itemFactory item = Instantiate(m_itemFactory, p.SetParent(itemCounter));
                for(int j=takeData.TakeInt("PresentTableData","SequenceNoCount",itemList[i].ToString()) , k =0 ; k<j; k++){
                    var seq = k + 1;
                    itemAmount = takeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",itemList[i].ToString(),seq.ToString());
                    int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode",itemList[i].ToString(),seq.ToString());
                    int targetId = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID",itemList[i].ToString(),seq.ToString());

                    //　個数を指定
                    Debug.Log("target ID "+targetId+" droptypecode "+dropTypeCode+" itemlist "+itemList[i]);
                    item.SetCounter(itemAmount);
                    if(dropTypeCode==1){
                        item.SetFrame(1);
                    }else if(dropTypeCode==2){
                        item.SetFrame(3);
                    }else if(dropTypeCode==3){
                        item.SetFrame(3);
                    }else if(dropTypeCode==4){
                        item.SetFrame(3);
                    }else if(dropTypeCode==6){//item
                        int rarity = takeData.TakeInt("ItemTableData", "Rarity",targetId.ToString());
                        Debug.Log("rarity "+rarity);
                        item.SetFrame(rarity);
                    }else if(dropTypeCode==5){//card
                        int rarity = takeData.TakeInt("CardTableData", "Rarity",targetId.ToString());
                        Debug.Log("char rarity "+rarity);
                        int element = takeData.TakeInt("CardTableData", "Element",targetId.ToString());
                        cardFrameFactory x= Instantiate(m_cardFrame,item.GetComponent<RectTransform>());
                        x.CreateFrame(rarity);
                        x.CreateAttribute(element);
                    }else if(dropTypeCode==8){
                        item.SetFrame(3);
                    }
                    // 種類を指定
                    //3:special item
                    item.SetItem(dropTypeCode,targetId.ToString());
                    item.SetScale(0.9f);
                }
            }
        }

        yield return new WaitUntil(()=>!isEventItem);
    }
}
