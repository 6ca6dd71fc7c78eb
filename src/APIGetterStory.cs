using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data;

/// <summary>
/// The stories of one kind (ScenarioTypeCode: 1 main, 2 unit, 3 off-record, 4 event), read off the
/// scenario list the server sent (scenarioListAPI, through TotalDataTake) for the Story scene's
/// screens. Per scenario, in ID order: its ID, its stories' numbers, names and states, its card for
/// an off-record story, its event's state for an event story. The temp* fields carry a choice from
/// one screen to the next, and the story to resume. The off-record screen's units and characters
/// (UnitTIDs...) are the character table's, in its order.
/// </summary>
public class APIGetterStory : MonoBehaviour
{
    /// <summary>
    /// A story's storyStatus: 0 locked, 1 the first open unread one (shown as new), 2 read, 3 the
    /// other open unread ones (ScenarioBaseAPI turns the later 1s into 3).
    /// </summary>
    public enum StoryType
    {
        t未解放 = 0,
        t未読解放可 = 1,
        t既読 = 2,
        t未読解放済 = 3,
    }

    public int ScenarioTypeCode = 1;

    // The off-record screen's units (group codes) with their order on screen (from 1), and their
    // characters one unit after another, each with its order within its unit.
    public static int[] UnitTIDs = new int[0];
    public static int[] UnitTOrder = new int[0];
    public static int[] CharaIDs = new int[0];
    public static int[] CharaOrder = new int[0];

    [HideInInspector] public int ScenarioCount;
    [HideInInspector] public bool IsTypeNew;
    [HideInInspector] public int[] ScenarioID;
    [HideInInspector] public int[] StoryCount;
    [HideInInspector] public int[][] StoryNo;
    [HideInInspector] public int[][] StoryStatus;
    [HideInInspector] public string[][] StoryName;
    [HideInInspector] public bool[] IsScenarioNew;
    [HideInInspector] public int[] CardID;
    [HideInInspector] public int[] CardRarity;
    [HideInInspector] public string[] CardName;
    [HideInInspector] public int[] CardObtainedFlag;
    [HideInInspector] public int[] CardClassUpFlag;
    [HideInInspector] public int[] CharaID;
    [HideInInspector] public string[] CharacterName;
    [HideInInspector] public int[][] AffrecoIntimacyCriteria;
    [HideInInspector] public bool[] IsCharaNew;
    [HideInInspector] public int[] RankingEndFlag;
    [HideInInspector] public string[] OpenedTime;

    [HideInInspector] public bool tempIfJump;
    [HideInInspector] public int tempScenarioID;
    [HideInInspector] public int tempStoryNo;
    [HideInInspector] public int tempCharaID;

    public IEnumerator UpdateStoryData(TotalDataTake TakeData)
    {
        string type = ScenarioTypeCode.ToString();
        ScenarioCount = Mathf.Max(0, TakeData.TakeInt("ScenarioInfo", "ScenarioCount", type));
        int n = ScenarioCount;
        ScenarioID = new int[n]; StoryCount = new int[n]; StoryNo = new int[n][]; StoryStatus = new int[n][];
        StoryName = new string[n][]; IsScenarioNew = new bool[n]; CardID = new int[n]; CardRarity = new int[n];
        CardName = new string[n]; CardObtainedFlag = new int[n]; CardClassUpFlag = new int[n]; CharaID = new int[n];
        CharacterName = new string[n]; AffrecoIntimacyCriteria = new int[n][]; RankingEndFlag = new int[n]; OpenedTime = new string[n];
        for (int s = 0; s < n; s++)
        {
            int id = TakeData.TakeInt("ScenarioInfo", "ScenarioID", type, s.ToString());
            string sid = id.ToString();
            ScenarioID[s] = id;
            StoryCount[s] = Mathf.Max(0, TakeData.TakeInt("StoryInfo", "StoryCount", sid));
            StoryNo[s] = new int[StoryCount[s]];
            StoryStatus[s] = new int[StoryCount[s]];
            StoryName[s] = new string[StoryCount[s]];
            AffrecoIntimacyCriteria[s] = new int[StoryCount[s]];
            if (ScenarioTypeCode == 3)
            {
                CardID[s] = TakeData.TakeInt("StoryInfo", "CardID", sid);
                CardObtainedFlag[s] = TakeData.TakeInt("StoryInfo", "ObtainedFlag", sid);
                CardClassUpFlag[s] = TakeData.TakeInt("StoryInfo", "ClassUpFlag", sid);
                CardRarity[s] = TakeData.TakeInt("CardTableData", "Rarity", CardID[s].ToString());
                CardName[s] = TakeData.Take("CardTableData", "CardName", CardID[s].ToString());
                CharaID[s] = TakeData.TakeInt("CardTableData", "CharaID", CardID[s].ToString());
                CharacterName[s] = TakeData.Take("CharaTableData", "CharacterName", null, CharaID[s].ToString());
            }
            if (ScenarioTypeCode == 4)
            {
                RankingEndFlag[s] = TakeData.TakeInt("StoryInfo", "RankingEndFlag", sid);
                OpenedTime[s] = TakeData.Take("StoryInfo", "OpenedTime", sid);
            }
            for (int i = 0; i < StoryCount[s]; i++)
            {
                int no = TakeData.TakeInt("StoryInfo", "StoryNo", sid, i.ToString());
                StoryNo[s][i] = no;
                StoryStatus[s][i] = TakeData.TakeInt("StoryInfo", "StoryStatus", sid, no.ToString());
                StoryName[s][i] = TakeData.Take("StoryTableDataByScenarioIDandStoryNo", "StoryName", sid, no.ToString());
                if (ScenarioTypeCode == 3)
                {
                    AffrecoIntimacyCriteria[s][i] = TakeData.TakeInt("CardScenarioInfo", "AffrecoIntimacyCriteria", CardID[s].ToString(), no.ToString());
                }
                if (StoryStatus[s][i] == (int)StoryType.t未読解放可)
                {
                    IsScenarioNew[s] = true;
                }
            }
        }
        IsTypeNew = IsScenarioNew.Contains(true);

        List<MST_Character_TableLineData> charas = TotalDataManager.Instance.Table_Characters.MST_Character_TableData.Values.ToList();
        UnitTIDs = charas.Select(c => c.GetGroupCode()).Distinct().ToArray();
        UnitTOrder = Enumerable.Range(1, UnitTIDs.Length).ToArray();
        CharaIDs = UnitTIDs.SelectMany(unit => charas.Where(c => c.GetGroupCode() == unit).Select(c => c.GetCharacterID())).ToArray();
        CharaOrder = UnitTIDs.SelectMany(unit => Enumerable.Range(0, charas.Count(c => c.GetGroupCode() == unit))).ToArray();
        IsCharaNew = CharaIDs.Select(chara => Enumerable.Range(0, n).Any(s => CharaID[s] == chara && IsScenarioNew[s])).ToArray();
        yield break;
    }
}
