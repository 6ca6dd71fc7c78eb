/*
 * Singleton that keeps list sort and filter settings across screens. Sort types for nine contents
 * live in memory and in PlayerPrefs under one key, as a nine-character string with one character
 * per content: digits for 0–9 and letters a–e for 10–14. Filter flags, order settings and
 * item-selection settings are kept only in memory and reset on Awake. SaveInfos stores the context
 * for returning to a screen, and GetStatus, LessonItemInfo and SelectedUIDs read it back.
 */
using System.Collections.Generic;
using UnityEngine;

using fentaNor;

/// <summary>並び替えの状態を保持する</summary>
public class SortInfoDepository : SingletonMonoBehaviour <SortInfoDepository> {
    public int[] SortCondition;
    public bool[, ] NarrowCondition;
    public int[] OrderCondition;
    /// <summary>アイテム選択用の状態</summary>
    public int[] ItemSortConditions;//0:並び替えタイプ 1:順序
    private const string sortStatusKey = "dorm_sort";
    private string savedval;

    private int contentID;
    private int contentIDSub;
    private int unitType;
    private int unitNo;
    private int selectedItemID;
    private int itemSelectnum;
    private int[] lessonItemSelectCount;
    private List<int> SelectedCardUIDs;
    private int UID;
    
    void Awake() {
        // On first run every content gets sort type 8 except index 6, which gets 12. The stored
        // string "888888c88" matches that array.
        if(!PlayerPrefs.HasKey(sortStatusKey)) {
            SortCondition = new int[] { 8, 8, 8, 8, 8, 8, 12, 8, 8 };
            PlayerPrefs.SetString(sortStatusKey, "888888c88");
            savedval = "888888c88";
        }else {
            SortCondition = new int[9];
            savedval = PlayerPrefs.GetString(sortStatusKey, "888888c88");
            // Each character is decoded by position: "888888c88" gives 12 at index 6 and 8
            // everywhere else. A character outside 0–9 and a–e matches no case and leaves its slot
            // at 0.
            for(int i=0; i<9; i++) {
                switch(savedval[i]) {
                    case '0':
                        SortCondition[i] = 0;
                        break;
                    case '1':
                        SortCondition[i] = 1;
                        break;
                    case '2':
                        SortCondition[i] = 2;
                        break;
                    case '3':
                        SortCondition[i] = 3;
                        break;
                    case '4':
                        SortCondition[i] = 4;
                        break;
                    case '5':
                        SortCondition[i] = 5;
                        break;
                    case '6':
                        SortCondition[i] = 6;
                        break;
                    case '7':
                        SortCondition[i] = 7;
                        break;
                    case '8':
                        SortCondition[i] = 8;
                        break;
                    case '9':
                        SortCondition[i] = 9;
                        break;
                    case 'a':
                        SortCondition[i] = 10;
                        break;
                    case 'b':
                        SortCondition[i] = 11;
                        break;
                    case 'c':
                        SortCondition[i] = 12;
                        break;
                    case 'd':
                        SortCondition[i] = 13;
                        break;
                    case 'e':
                        SortCondition[i] = 14;
                        break;
                }
            }
        }
        // All 15 filter conditions start enabled for all nine contents, and order and item
        // settings start at 1.
        NarrowCondition = new bool[9, 15];
        for(int i=0;i<9;i++) {
            for(int j=0;j<15;j++)
                NarrowCondition[i,j] = true;
        }
        OrderCondition = new int[] {1, 1, 1, 1, 1, 1, 1, 1, 1};
        ItemSortConditions = new int[] {1, 1};
    }

    /// <summary>現在の並び替え方法を保存する</summary>
    public void SaveSortCondition(int contentid, int sorttype) {
        SortCondition[contentid] = sorttype;
        string addition;
        // Types 10 to 14 are written as a single letter a–e, matching the decoding in Awake; 0 to
        // 9 use their digit.
        switch(sorttype) {
            case 10:
                addition = "a";
                break;
            case 11:
                addition = "b";
                break;
            case 12:
                addition = "c";
                break;
            case 13:
                addition = "d";
                break;
            case 14:
                addition = "e";
                break;
            default:
                addition = sorttype.ToString();
                break;
        }
        Debug.Log("savedval: " + savedval);
        string aftersaved;
        // Index 0 rebuilds the string with a new first character, index 8 with a new last one, and
        // any other index replaces the character in place. For example, contentid 6 with type 11
        // turns "888888c88" into "888888b88".
        if(contentid == 0) {
            aftersaved = addition + savedval.Remove(0, 1);
        }else if(contentid == 8) {
            aftersaved = savedval.Remove(8, 1) + addition;
        }else {
            aftersaved = savedval.Remove(contentid, 1).Insert(contentid, addition);
        }
        savedval = aftersaved;
        Debug.Log(savedval + "afterval: " + aftersaved);
        PlayerPrefs.SetString(sortStatusKey, aftersaved);
    }
    
    /// <summary>現在の絞り込み条件を保存する</summary>
    public void SaveNarrowCondition(int contentid, bool[] narrowcondition) {
        // Copies the first 15 flags, so the array passed in must hold at least 15.
        for(int i=0; i<15; i++)
            NarrowCondition[contentid, i] = narrowcondition[i];
    }
    
    /// <summary>現在の順序設定を保存する</summary>
    public void SaveOrderCondition(int contentid, int order) {
        OrderCondition[contentid] = order;
    }

    /// <summary>現在の並び替え、順序設定を保存する（アイテム選択用）</summary>
    public void SaveItemSortConditions(int sorttype, int ordertype) {
        ItemSortConditions[0] = sorttype;
        ItemSortConditions[1] = ordertype;
    }

    /// <summary>戻る時に保存する情報を保持する</summary>
    public void SaveInfos(int uid, int contentid, int contentidsub = -1, float posY = 0.0f, int info_1 = -1, int info_2 = -1, int[] lessoniteminfo = null, List<int> selectedcarduids = null) {
        // Beyond uid and the two content ids, values are stored only for certain contexts: content
        // 4 sub 0 stores unit type and number, 7 sub 1 stores item id and count, and 3 sub 1
        // stores lesson item counts. The card UID list is stored for content 0, 3 or 5. Any other
        // context keeps the earlier values.
        UID = uid;
        this.contentID = contentid;
        this.contentIDSub = contentidsub;
        if(contentid == 4 && contentidsub == 0) {//ユニット表示ボタンを押してユニット画面を開いた または ユニット保存が押された時
            unitType = info_1;
            unitNo = info_2;
        }
        if(contentid == 7 && contentidsub == 1) {//アイテム選択
            selectedItemID = info_1;
            itemSelectnum = info_2;
        }
        if(contentid == 3 && contentidsub == 1) {//レッスンスキル選択
            lessonItemSelectCount = lessoniteminfo;
        }
        if(contentid == 0 || contentid == 3 || contentid == 5) {
            SelectedCardUIDs = selectedcarduids;
        }
    }

    /// <summary>保存された情報からステータスを変更するのに必要な情報を取得する</summary>
    public int[] GetStatus() {
        // Layout is uid, content id, sub id and two extras that stay -1 unless the context is
        // (7,1) or (4,0). For example, content 4 sub 0 with type 2 and unit 3 returns {uid, 4, 0,
        // 2, 3}.
        int[] output = new int[5]{UID, this.contentID, contentIDSub, -1, -1};
        if(contentID == 7 && contentIDSub == 1) {
            output[3] = selectedItemID;
            output[4] = itemSelectnum;
        }else if(contentID == 4 && contentIDSub == 0) {
            output[3] = unitType;
            output[4] = unitNo;
        }
        return output;
    }

    /// <summary>レッスンスキル選択時の保存情報を返す</summary>
    public int[] LessonItemInfo() {
        return lessonItemSelectCount;
    }

    /// <summary>選択中のカードのUIDリストを返す</summary>
    public List<int> SelectedUIDs() {
        return SelectedCardUIDs;
    }
}
