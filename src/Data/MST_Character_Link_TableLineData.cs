/*
 * Holds one row of the character link master data: up to five character IDs, a status, an opening
 * and a closing time, a link skill name, a parameter code and an effect value. The constructor
 * resets every field through Refresh. LinkData then fills fields from the row's parsed cells by
 * matching primitive names, and the getters and setters read or overwrite single fields.
 * GetCharaCount, GetCharaIDByPos and IsPartyHasLink treat the five ID slots as one ordered group
 * in which zero marks an empty slot.
 */
using Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
public class MST_Character_Link_TableLineData : TableLine
{
    /// <summary>
    /// Row key read from the "ID" cell. It stays zero after Refresh until a cell sets it.
    /// </summary>
    private int                             ID;
    /// <summary>
    /// The five CharaID slots are positions 0 to 4 for GetCharaIDByPos. Zero marks an empty slot,
    /// and GetCharaCount stops counting at the first zero.
    /// </summary>
    private int                             CharaID1;
    private int                             CharaID2;
    private int                             CharaID3;
    private int                             CharaID4;
    private int                             CharaID5;
    private int                             Status;
    /// <summary>
    /// Both times keep the fixed default from Refresh when their column is missing or their cell
    /// fails to parse.
    /// </summary>
    private System.DateTime                 OpenedTime;
    private System.DateTime                 ClosedTime;
    private string                          LinkSkillName;
    private int                             ParamCode;
    private int                             EffectValue;

    /// <summary>
    /// Every new row starts from the same defaults, so a field without a matching column keeps a
    /// known value.
    /// </summary>
    public MST_Character_Link_TableLineData()
    {
        Refresh();
    }

    public string Print()
    {
        // Builds one line with every field followed by a comma, logs it and returns the same text.
        // The times appear in DateTime's default string form, which depends on the current
        // culture.
        string Str = string.Empty;
        Str = ">> ";
        Str += ID + ",";
        Str += CharaID1 + ",";
        Str += CharaID2 + ",";
        Str += CharaID3 + ",";
        Str += CharaID4 + ",";
        Str += CharaID5 + ",";
        Str += Status + ",";
        Str += OpenedTime + ",";
        Str += ClosedTime + ",";
        Str += LinkSkillName + ",";
        Str += ParamCode + ",";
        Str += EffectValue + ",";
        Debug.Log(Str);
        return Str;
    }

    /// <summary>
    /// Resets every field to its default. LinkData only overwrites fields whose column exists, so
    /// the rest keep these values.
    /// </summary>
    public void Refresh()
    {
        ID = 0;
        CharaID1 = 0;
        CharaID2 = 0;
        CharaID3 = 0;
        CharaID4 = 0;
        CharaID5 = 0;
        Status = 0;
        // The opening and closing times share one fixed default, and it also remains if parsing
        // the cell fails.
        OpenedTime = new System.DateTime(2000, 1, 1, 1, 0, 0);
        ClosedTime = new System.DateTime(2000, 1, 1, 1, 0, 0);
        LinkSkillName = string.Empty;
        ParamCode = 0;
        EffectValue = 0;
    }

    /// <summary>
    /// Walks the primitives in order and reads the cell at the same index from Items, so the cell
    /// order has to follow the primitive order. Primitive names with no case here are ignored, and
    /// the method always returns 0.
    /// </summary>
    public override int LinkData(List<TablePrimitive> Primitives)
    {
        for (int i = 0; i < Primitives.Count; ++i)
        {
            switch (Primitives[i].Name)
            {
            case "ID":
                ID = Items[i].Take<int>();
                break;
            case "CharaID1":
                CharaID1 = Items[i].Take<int>();
                break;
            case "CharaID2":
                CharaID2 = Items[i].Take<int>();
                break;
            case "CharaID3":
                CharaID3 = Items[i].Take<int>();
                break;
            case "CharaID4":
                CharaID4 = Items[i].Take<int>();
                break;
            case "CharaID5":
                CharaID5 = Items[i].Take<int>();
                break;
            case "Status":
                Status = Items[i].Take<int>();
                break;
            case "OpenedTime":
                // A cell that DateTime.Parse can't read is caught and logged with its raw text.
                // OpenedTime then keeps its previous value and the rest of the row still loads.
                try
                {
                    OpenedTime = System.DateTime.Parse(Items[i].Take<string>());
                } catch{
                    Debug.LogError("OpenedTimeのセルの情報がおかしいかも。Items[i].Take<string>()：" + Items[i].Take<string>());
                }
                break;
            case "ClosedTime":
                // Same handling as OpenedTime: a bad cell is logged and ClosedTime keeps its
                // previous value.
                try
                {
                    ClosedTime = System.DateTime.Parse(Items[i].Take<string>());
                } catch{
                    Debug.LogError("ClosedTimeのセルの情報がおかしいかも。Items[i].Take<string>()：" + Items[i].Take<string>());

                }
                break;
            case "LinkSkillName":
                LinkSkillName = Items[i].Take<string>();
                break;
            case "ParamCode":
                ParamCode = Items[i].Take<int>();
                break;
            case "EffectValue":
                EffectValue = Items[i].Take<int>();
                break;
            }
        }
        return 0;
    }

    /// <summary>set ID</summary>
    public void SetID(int inID)
    {
        ID = inID;
    }
    /// <summary>Get ID</summary>
    public int GetID()
    {
        return ID;
    }

    /// <summary>set CharaID1</summary>
    public void SetCharaID1(int inCharaID1)
    {
        CharaID1 = inCharaID1;
    }
    /// <summary>Get CharaID1</summary>
    public int GetCharaID1()
    {
        return CharaID1;
    }

    /// <summary>set CharaID2</summary>
    public void SetCharaID2(int inCharaID2)
    {
        CharaID2 = inCharaID2;
    }
    /// <summary>Get CharaID2</summary>
    public int GetCharaID2()
    {
        return CharaID2;
    }

    /// <summary>set CharaID3</summary>
    public void SetCharaID3(int inCharaID3)
    {
        CharaID3 = inCharaID3;
    }
    /// <summary>Get CharaID3</summary>
    public int GetCharaID3()
    {
        return CharaID3;
    }

    /// <summary>set CharaID4</summary>
    public void SetCharaID4(int inCharaID4)
    {
        CharaID4 = inCharaID4;
    }
    /// <summary>Get CharaID4</summary>
    public int GetCharaID4()
    {
        return CharaID4;
    }

    /// <summary>set CharaID5</summary>
    public void SetCharaID5(int inCharaID5)
    {
        CharaID5 = inCharaID5;
    }
    /// <summary>Get CharaID5</summary>
    public int GetCharaID5()
    {
        return CharaID5;
    }

    /// <summary>set Status</summary>
    public void SetStatus(int inStatus)
    {
        Status = inStatus;
    }
    /// <summary>Get Status</summary>
    public int GetStatus()
    {
        return Status;
    }

    /// <summary>Get OpenedTime</summary>
    public System.DateTime GetOpenedTime()
    {
        return OpenedTime;
    }

    /// <summary>Get ClosedTime</summary>
    public System.DateTime GetClosedTime()
    {
        return ClosedTime;
    }

    /// <summary>set LinkSkillName</summary>
    public void SetLinkSkillName(string inLinkSkillName)
    {
        LinkSkillName = inLinkSkillName;
    }
    /// <summary>Get LinkSkillName</summary>
    public string GetLinkSkillName()
    {
        return LinkSkillName;
    }

    /// <summary>set ParamCode</summary>
    public void SetParamCode(int inParamCode)
    {
        ParamCode = inParamCode;
    }
    /// <summary>Get ParamCode</summary>
    public int GetParamCode()
    {
        return ParamCode;
    }

    /// <summary>set EffectValue</summary>
    public void SetEffectValue(int inEffectValue)
    {
        EffectValue = inEffectValue;
    }
    /// <summary>Get EffectValue</summary>
    public int GetEffectValue()
    {
        return EffectValue;
    }

    /// <summary>
    /// Counts filled slots from CharaID1 onward and stops at the first zero, so a gap hides the IDs
    /// after it. For example, slots 5, 7, 0, 9, 0 give 2, not 3.
    /// </summary>
    public int GetCharaCount()
    {
        int CharacterAttenCount = 0;
        if (CharaID1 != 0) CharacterAttenCount++;
        else return CharacterAttenCount;
        if (CharaID2 != 0) CharacterAttenCount++;
        else return CharacterAttenCount;
        if (CharaID3 != 0) CharacterAttenCount++;
        else return CharacterAttenCount;
        if (CharaID4 != 0) CharacterAttenCount++;
        else return CharacterAttenCount;
        if (CharaID5 != 0) CharacterAttenCount++;
        else return CharacterAttenCount;
        return CharacterAttenCount;
    }

    /// <summary>
    /// Maps a zero-based position to a slot, 0 to CharaID1 through 4 to CharaID5. The default of -1
    /// and any other value give 0, the same as an empty slot.
    /// </summary>
    public int GetCharaIDByPos(int Pos = -1)
    {
        switch (Pos)
        {
            case 0:
                return CharaID1;
            case 1:
                return CharaID2;
            case 2:
                return CharaID3;
            case 3:
                return CharaID4;
            case 4:
                return CharaID5;
            default:
                return 0;
        }
    }


    /// <summary>
    /// やりたいこと：引数のMemberにリンク設定のキャラID全てが存在するかを調べる
    /// -ユニットICだとこれ引数に入れて全リンク調べなおすから先に作る
    /// </summary>
    /// <param name="MemberCharaID">メンバーのキャラIDリスト</param>
    /// <returns>存在した：1</returns>
    public int IsPartyHasLink(int[] MemberCharaID)
    {
        //キャラIDが入っているかどうか事発見する用辞書
        Dictionary<int, int> Dic_CharaID = new Dictionary<int, int>();
        int value;

        //キャラID全部辞書に入れる
        if (CharaID1 != 0 && Dic_CharaID.TryGetValue(CharaID1, out value) == false)
            Dic_CharaID.Add(CharaID1, 1);

        // The TryGetValue check keeps a repeated ID from throwing on Add. A link that lists the
        // same character twice therefore needs that character only once. The dictionary serves as
        // a set, and its values are never read.
        if (CharaID2 != 0 && Dic_CharaID.TryGetValue(CharaID2, out value) == false)
            Dic_CharaID.Add(CharaID2, 1);

        if (CharaID3 != 0 && Dic_CharaID.TryGetValue(CharaID3, out value) == false)
            Dic_CharaID.Add(CharaID3, 1);

        if (CharaID4 != 0 && Dic_CharaID.TryGetValue(CharaID4, out value) == false)
            Dic_CharaID.Add(CharaID4, 1);

        if (CharaID5 != 0 && Dic_CharaID.TryGetValue(CharaID5, out value) == false)
            Dic_CharaID.Add(CharaID5, 1);
            
        //メンバーのID回しながらリンクに必要なメンバーが足りているか調べる
        for (int i = 0; i < MemberCharaID.Length; ++i)
        {
            // Each member that is found is removed from the set, so duplicates in MemberCharaID
            // count once and the set only shrinks.
            if (Dic_CharaID.TryGetValue(MemberCharaID[i], out value))
            {
                //発見したので削除
                Dic_CharaID.Remove(MemberCharaID[i]);
            }
            // The check runs after each member, so the method returns 1 as soon as the last needed
            // ID is seen. For link IDs 3 and 8 with members 8, 1, 3, it returns at the third
            // member. If every slot is zero, the set starts empty and any non-empty member array
            // returns 1 at its first element.
            if (Dic_CharaID.Count == 0)
            {
                //見つけた1が戻り値
                return 1;
            }
        }

        // Reached when some link ID never appeared among the members, or when MemberCharaID is
        // empty.
        return 0;
    }


}
}
