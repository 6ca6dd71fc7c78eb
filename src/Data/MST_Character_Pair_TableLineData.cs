/*
 * Holds one row of the character pair master data: a pair ID, two character IDs, a status code, a
 * name and a compatibility value. The constructor resets all fields through Refresh, and LinkData
 * then fills them from the row's parsed cells by primitive name. The table class uses PairID as
 * the dictionary key and StatusCode to decide whether the row is kept.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
public class MST_Character_Pair_TableLineData : TableLine
{
    private int                             PairID;
    /// <summary>
    /// CharacterID1 and CharacterID2 are compared in this order by the table's lookup by character
    /// IDs.
    /// </summary>
    private int                             CharacterID1;
    private int                             CharacterID2;
    /// <summary>
    /// Zero here makes the table skip the row during parsing.
    /// </summary>
    private int                             StatusCode;
    private string                          PairName;
    private int                             Compatibility;

    public MST_Character_Pair_TableLineData()
    {
        Refresh();
    }

    /// <summary>
    /// Joins all fields with a comma after each one, logs the line and returns it.
    /// </summary>
    public string Print()
    {
        string Str = string.Empty;
        Str = ">> ";
        Str += PairID + ",";
        Str += CharacterID1 + ",";
        Str += CharacterID2 + ",";
        Str += StatusCode + ",";
        Str += PairName + ",";
        Str += Compatibility + ",";
        Debug.Log(Str);
        return Str;
    }

    /// <summary>
    /// Sets the defaults for fields whose column is absent, since LinkData only sets the fields it
    /// finds.
    /// </summary>
    public void Refresh()
    {
        PairID = 0;
        CharacterID1 = 0;
        CharacterID2 = 0;
        StatusCode = 0;
        PairName = string.Empty;
        Compatibility = 0;
    }

    /// <summary>
    /// Reads the cell at each primitive's index, so the cells must follow the primitive order built
    /// from the header. Unmatched names are ignored, and the result is always 0.
    /// </summary>
    public override int LinkData(List<TablePrimitive> Primitives)
    {
        for (int i = 0; i < Primitives.Count; ++i)
        {
            switch (Primitives[i].Name)
            {
            case "PairID":
                PairID = Items[i].Take<int>();
                break;
            case "CharacterID1":
                CharacterID1 = Items[i].Take<int>();
                break;
            case "CharacterID2":
                CharacterID2 = Items[i].Take<int>();
                break;
            case "StatusCode":
                StatusCode = Items[i].Take<int>();
                break;
            case "PairName":
                PairName = Items[i].Take<string>();
                break;
            case "Compatibility":
                Compatibility = Items[i].Take<int>();
                break;
            }
        }
        return 0;
    }

    /// <summary>set PairID</summary>
    public void SetPairID(int inPairID)
    {
        PairID = inPairID;
    }
    /// <summary>Get PairID</summary>
    public int GetPairID()
    {
        return PairID;
    }

    /// <summary>set CharacterID1</summary>
    public void SetCharacterID1(int inCharacterID1)
    {
        CharacterID1 = inCharacterID1;
    }
    /// <summary>Get CharacterID1</summary>
    public int GetCharacterID1()
    {
        return CharacterID1;
    }

    /// <summary>set CharacterID2</summary>
    public void SetCharacterID2(int inCharacterID2)
    {
        CharacterID2 = inCharacterID2;
    }
    /// <summary>Get CharacterID2</summary>
    public int GetCharacterID2()
    {
        return CharacterID2;
    }

    /// <summary>set StatusCode</summary>
    public void SetStatusCode(int inStatusCode)
    {
        StatusCode = inStatusCode;
    }
    /// <summary>Get StatusCode</summary>
    public int GetStatusCode()
    {
        return StatusCode;
    }

    /// <summary>set PairName</summary>
    public void SetPairName(string inPairName)
    {
        PairName = inPairName;
    }
    /// <summary>Get PairName</summary>
    public string GetPairName()
    {
        return PairName;
    }

    /// <summary>set Compatibility</summary>
    public void SetCompatibility(int inCompatibility)
    {
        Compatibility = inCompatibility;
    }
    /// <summary>Get Compatibility</summary>
    public int GetCompatibility()
    {
        return Compatibility;
    }
}
}
