/*
 * Runs the beginner mission board: it loads the category's mission list, keeps entry 0 for the
 * all-clear reward dialog and lays entries 1 to 9 onto nine cloned tiles. A tile's claim goes to
 * the server through MissionRecieve, then back to the tile's animation, and the reward dialog
 * opens after that. When the unpaid count reaches zero, AllMissionComplete leaves a flag and the
 * static card ID and mission data for the next Awake, which then opens the all-clear dialog
 * instead of building tiles. Initialize does nothing until DataSet has supplied data.
 */
using fentaNor;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class BeginnerMissionWindow : MissionWindow {
    [SerializeField] Text RemainingMission = default;
    [SerializeField] Image BG_Card = default;
    [SerializeField] BeginnerMissionElement Element;
    [SerializeField] MissionDetail MissionDetailWin;
    [SerializeField] SubCharacterController CharaController = default;

    /// <summary>
    /// Number of tiles cloned in Awake; Initialize needs one more entry than this.
    /// </summary>
    private const int missionMax = 9;
    private const string BeginnerCategory = "1";

    private List<BeginnerMissionElement> workList;
    /// <summary>
    /// Static so the card ID and the all-clear mission survive the switch to the GachaEffect scene
    /// and reach the next board's Awake.
    /// </summary>
    private static int tgt_id;
    private static MissionData AllMissionData = null;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake() {
        // After a full clear, this instance only shows the card and opens the all-clear dialog,
        // then clears the flag and AllMissionData so this happens once; no tiles are built.
        workList = new List<BeginnerMissionElement>();

        // ミッション全クリ直後かつミッションデータあり
        if (MissionWindowController.isMissionsAllClear && AllMissionData != null) {
            // カード画像DL
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("beginner_mission_card_" + tgt_id, img => {
                BG_Card.sprite = img;
            }, false);

            // ガチャ受取画面(All)
            RecieveWindow.WindowOpen(AllMissionData);
            MissionWindowController.isMissionsAllClear = false;
            AllMissionData = null;
        } else {
            // リスト生成
            RecieveWindow.OnClose = Initialize;
            // Otherwise, Initialize reruns whenever the reward dialog closes, and the template
            // tile's parent is cloned nine times beside itself, activated, and the tile inside
            // each clone is collected.
            for (int i = 0; i < missionMax; i++) {
                var newObj = Instantiate(Element.transform.parent.gameObject, Element.transform.parent.parent);
                newObj.SetActive(true);
                workList.Add(newObj.GetComponentInChildren<BeginnerMissionElement>());
            }
        }
    }


    /// <summary>
    /// DataSet
    /// </summary>
    public override void DataSet(Data.TotalDataTake Data) {
        takeData = Data;
        StartCoroutine(startChara());
        Initialize();
    }

    /// <summary>
    /// キャラの取得まち
    /// </summary>
    /// <returns></returns>
    public IEnumerator startChara() {
        yield return StartCoroutine(CharaController.StartCharaData());
        CharaController.UpdateCharaRandom();
        yield return StartCoroutine(CharaController.UpdateCharaData());
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize() {
        // Without data, or with fewer than 10 entries, nothing is built; 10 covers entry 0 plus
        // entries 1 to 9 read by InitMission.
        if (takeData == null) {
            return;
        }

        int complete_count = takeData.TakeInt(MISSION_INFO, "MissionCount", BeginnerCategory);
        if (complete_count < 10) {
            return;
        }

        missionList = new List<MissionData>();
        for (int i = 0; i < complete_count; i++) {
            missionList.Add(MissionDataTake(BeginnerCategory, i));
        }

        // Counts unpaid beginner entries over the whole list, entry 0 included, and the label
        // shows one less, e.g. 4 unpaid shows 3.
        int remaining_count = missionList.Count(x => x.Category == (int)TaskCategory.Beginner && x.Status != (int)StatusEnum.Pays);

        RemainingMission.text = (remaining_count - 1).ToString();

        AllMissionData = missionList[0];

        // ミッションが終わっていない
        if (remaining_count > 1) {
            // カード画像を設定
            int cardId = takeData.TakeInt(MISSION_TABLE_DATA, "RewardID", missionList[0].Id.ToString());
            // Entry 0's RewardID and FixedRewardNo select a drop-table row whose TargetID names
            // the card sprite and is later handed to the gacha scene.
            int rewardNo = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt(MISSION_STATUS_INFO, "FixedRewardNo", BeginnerCategory, missionList[0].Id.ToString());
            tgt_id = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", cardId.ToString(), rewardNo.ToString());

            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("beginner_mission_card_" + tgt_id, img => {
                BG_Card.sprite = img;
            }, false);

            // ミッション表示
            for (int i = 0; i < workList.Count; i++) {
                InitMission(i);
            }
        }
        // 全てのミッションが完了している
        else if (remaining_count == 0) {
            // Runs only at zero; a remaining count of exactly 1 takes neither branch.
            AllMissionComplete();
        }
    }


    /// <summary>
    /// ミッション初期化
    /// </summary>
    /// <param name="index"></param>
    private void InitMission(int index) {
        // Tile i shows entry i + 1, because entry 0 is kept for the all-clear reward.
        BeginnerMissionElement element = workList[index].GetComponent<BeginnerMissionElement>();
        element.Init(this);
        element.DataSet(missionList[index + 1], index);
    }

    /// <summary>
    /// ログミッション
    /// </summary>
    /// <param name="category"></param>
    private void LogMission(int category) {
        // Reads each mission's ID, then its status fields keyed by that ID, and writes one debug
        // line per mission.
        int missionCount = takeData.TakeInt(MISSION_INFO, "MissionCount", category.ToString());
        for (int i = 0; i < missionCount; i++) {
            // ミッションID
            int missionId = takeData.TakeInt(MISSION_INFO, "MissionID", category.ToString(), i.ToString());
            // タイトルID
            int titleId = takeData.TakeInt(MISSION_STATUS_INFO, "TitleID", category.ToString(), missionId.ToString());
            // ミッション進捗の現在値
            int progressParam = takeData.TakeInt(MISSION_STATUS_INFO, "ProgressParam", category.ToString(), missionId.ToString());
            // ミッションの状態
            int missionStatus = takeData.TakeInt(MISSION_STATUS_INFO, "MissionStatus", category.ToString(), missionId.ToString());
            // 報酬リスト番号
            int fixedRewardNo = takeData.TakeInt(MISSION_STATUS_INFO, "FixedRewardNo", category.ToString(), missionId.ToString());


            Debug.Log($"カテゴリ：{category}、missionId：{missionId}、titleId：{titleId}、progressParam：{progressParam}、missionStatus：{missionStatus}、fixedRewardNo{fixedRewardNo}");
        }
    }

    // ミッション報酬受け取り
    public override void MissionRecieve(int ID, System.Func<MissionElement> callback = null) {
        // ID is the tile's index in workList, and only that tile's mission is sent. When the call
        // succeeds, the tile's callback marks the mission paid and starts its animation, and the
        // returned tile goes to the wait below.
        int[] mission_no = new int[] { workList[ID].Mission_Data.Id };
        StartCoroutine(DoAPI_MissionReceive(mission_no, () => {
            var newMissionElement = callback();

            StartCoroutine(RecieveWindowOnCo(newMissionElement));
        }));
    }

    private IEnumerator RecieveWindowOnCo(MissionElement missionElement) {
        if (updatePlayerBar != null) {
            updatePlayerBar();
        }

        // Waits frame by frame until the tile's Hide has zeroed its alpha, so the dialog opens
        // after the removal animation.
        BeginnerMissionElement element = (BeginnerMissionElement)missionElement;
        // 消されるまで待つ
        yield return new WaitUntil(() => element.GetComponent<CanvasGroup>().alpha == 0.0f);

        RecieveWindow.WindowOpen(missionElement.Mission_Data);
    }

    // ミッション詳細
    // Detail
    public override void MissionDetail(System.Func<MissionElement> callback) {
        var element = callback();
        MissionDetailWin.WindowOpen(element);
    }

    private void AllMissionComplete() {
        // Sets the flag and card ID that the next board's Awake and the gacha scene read, then
        // switches scene; Initialize has already stored AllMissionData.
        MissionWindowController.isMissionsAllClear = true;
        GachaEffectSceneManager.singleCard = tgt_id;
        SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("GachaEffect");
    }
}
