/*
 * Holds one row of the character master data: scalar codes and profile numbers, plus six integer
 * lists of related item, character and stage IDs. Refresh gives every list a fresh empty instance,
 * and LinkData then fills fields from the row's parsed cells by primitive name. The getters expose
 * each field, and the list getters hand out the row's own list objects. GetG3StageCompatibility
 * scores a stage against the up and down stage lists.
 */
using Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
public class MST_Character_TableLineData : TableLine
{
    private int                             CharacterID;
    /// <summary>
    /// Zero makes the table skip this row during parsing. Print does not write this field.
    /// </summary>
    private int                             Status;
    private string                          CharacterName;
    private int                             GroupCode;
    private int                             GradeCode;
    private int                             ClubCode;
    /// <summary>
    /// LinkData replaces each list wholesale when its column exists. Otherwise the list stays the
    /// empty one from Refresh.
    /// </summary>
    private List<int>                       FavoriteItemIDs;
    private List<int>                       UpCharaIDs;
    private List<int>                       DownCharaIDs;
    private List<int>                       FriendCharaIDs;
    private List<int>                       UpG3StageIDs;
    private List<int>                       DownG3StageIDs;
    private int                             SDCharaDirection;
    private int                             AnimationType;
    private int                             BirthMonth;
    private int                             BirthDay;
    private int                             Height;

    public MST_Character_TableLineData()
    {
        Refresh();
    }

    /// <summary>
    /// Writes the scalars comma-separated and each list inside braces, with a comma after every
    /// element. An empty list appears as {}, and a list of 3, 5 as {3,5,}, followed by the field
    /// separator. Status is not written. The line is logged and returned.
    /// </summary>
    public string Print()
    {
        string Str = string.Empty;
        Str = ">> ";
        Str += CharacterID + ",";
        Str += CharacterName + ",";
        Str += GroupCode + ",";
        Str += GradeCode + ",";
        Str += ClubCode + ",";
        Str += "{";
        for (int i = 0; i < FavoriteItemIDs.Count; ++i)
        {
            Str += FavoriteItemIDs[i] + ",";
        }
        Str += "},";
        Str += "{";
        for (int i = 0; i < UpCharaIDs.Count; ++i)
        {
            Str += UpCharaIDs[i] + ",";
        }
        Str += "},";
        Str += "{";
        for (int i = 0; i < DownCharaIDs.Count; ++i)
        {
            Str += DownCharaIDs[i] + ",";
        }
        Str += "},";
        Str += "{";
        for (int i = 0; i < FriendCharaIDs.Count; ++i)
        {
            Str += FriendCharaIDs[i] + ",";
        }
        Str += "},";
        Str += "{";
        for (int i = 0; i < UpG3StageIDs.Count; ++i)
        {
            Str += UpG3StageIDs[i] + ",";
        }
        Str += "},";
        Str += "{";
        for (int i = 0; i < DownG3StageIDs.Count; ++i)
        {
            Str += DownG3StageIDs[i] + ",";
        }
        Str += "},";
        Str += SDCharaDirection + ",";
        Str += AnimationType + ",";
        Str += BirthMonth + ",";
        Str += BirthDay + ",";
        Str += Height + ",";
        Debug.Log(Str);
        return Str;
    }

    /// <summary>
    /// Assigns each list a new empty instance, so lists handed out by the getters before a later
    /// Refresh are not emptied by it.
    /// </summary>
    public void Refresh()
    {
        CharacterID = 0;
        Status = 0;
        CharacterName = string.Empty;
        GroupCode = 0;
        GradeCode = 0;
        FavoriteItemIDs = new List<int>();
        UpCharaIDs = new List<int>();
        DownCharaIDs = new List<int>();
        FriendCharaIDs = new List<int>();
        UpG3StageIDs = new List<int>();
        DownG3StageIDs = new List<int>();
        SDCharaDirection = 0;
        AnimationType = 0;
        BirthMonth = 0;
        BirthDay = 0;
        Height = 0;
        FavoriteItemIDs.Clear();
        UpCharaIDs.Clear();
        DownCharaIDs.Clear();
        FriendCharaIDs.Clear();
        UpG3StageIDs.Clear();
        DownG3StageIDs.Clear();
    }

    /// <summary>
    /// Reads the cell at each primitive's index, so the cells must follow the primitive order from
    /// the header. Names with no case are ignored, and the result is always 0.
    /// </summary>
    public override int LinkData(List<TablePrimitive> Primitives)
    {
        for (int i = 0; i < Primitives.Count; ++i)
        {
            switch (Primitives[i].Name)
            {
            case "CharacterID":
                CharacterID = Items[i].Take<int>();
                break;
            case "Status":
                Status = Items[i].Take<int>();
                break;
            case "CharacterName":
                CharacterName = Items[i].Take<string>();
                break;
            case "GroupCode":
                GroupCode = Items[i].Take<int>();
                break;
            case "GradeCode":
                GradeCode = Items[i].Take<int>();
                break;
            case "ClubCode":
                ClubCode = Items[i].Take<int>();
                break;
            case "FavoriteItemIDs":
                // The list taken from the cell replaces the field's list, so references obtained
                // earlier from a getter no longer track this row.
                FavoriteItemIDs = Items[i].Take<List<int>>();
                break;
            case "UpCharaIDs":
                UpCharaIDs = Items[i].Take<List<int>>();
                break;
            case "DownCharaIDs":
                DownCharaIDs = Items[i].Take<List<int>>();
                break;
            case "FriendCharaIDs":
                FriendCharaIDs = Items[i].Take<List<int>>();
                break;
            case "UpG3StageIDs":
                UpG3StageIDs = Items[i].Take<List<int>>();
                break;
            case "DownG3StageIDs":
                DownG3StageIDs = Items[i].Take<List<int>>();
                break;
            case "SDCharaDirection":
                SDCharaDirection = Items[i].Take<int>();
                break;
            case "AnimationType":
                AnimationType = Items[i].Take<int>();
                break;
            case "BirthMonth":
                BirthMonth = Items[i].Take<int>();
                break;
            case "BirthDay":
                BirthDay = Items[i].Take<int>();
                break;
            case "Height":
                Height = Items[i].Take<int>();
                break;
            }
        }
        return 0;
    }

    /// <summary>set CharacterID</summary>
    public void SetCharacterID(int inCharacterID)
    {
        CharacterID = inCharacterID;
    }
    /// <summary>set Status</summary>
    public void SetStatus(int inStatus)
    {
        Status = inStatus;
    }
    /// <summary>set CharacterName</summary>
    public void SetCharacterName(string inCharacterName)
    {
        CharacterName = inCharacterName;
    }
    /// <summary>set GroupCode</summary>
    public void SetGroupCode(int inGroupCode)
    {
        GroupCode = inGroupCode;
    }
    /// <summary>set GradeCode</summary>
    public void SetGradeCode(int inGradeCode)
    {
        GradeCode = inGradeCode;
    }
    /// <summary>set ClubCode</summary>
    public void SetClubCode(int inClubCode)
    {
        ClubCode = inClubCode;
    }
    /// <summary>set SDCharaDirection</summary>
    public void SetSDCharaDirection(int inSDCharaDirection)
    {
        SDCharaDirection = inSDCharaDirection;
    }
    /// <summary>set AnimationType</summary>
    public void SetAnimationType(int inAnimationType)
    {
        AnimationType = inAnimationType;
    }
    /// <summary>set BirthMonth</summary>
    public void SetBirthMonth(int inBirthMonth)
    {
        BirthMonth = inBirthMonth;
    }
    /// <summary>set BirthDay</summary>
    public void SetBirthDay(int inBirthDay)
    {
        BirthDay = inBirthDay;
    }
    /// <summary>set Height</summary>
    public void SetHeight(int inHeight)
    {
        Height = inHeight;
    }

    /// <summary>Get CharacterID</summary>
    public int GetCharacterID()
    {
        return CharacterID;
    }
    /// <summary>Get Status</summary>
    public int GetStatus()
    {
        return Status;
    }

    /// <summary>Get CharacterName</summary>
    public string GetCharacterName()
    {
        return CharacterName;
    }

    /// <summary>Get GroupCode</summary>
    public int GetGroupCode()
    {
        return GroupCode;
    }

    /// <summary>Get GradeCode</summary>
    public int GetGradeCode()
    {
        return GradeCode;
    }

    /// <summary>Get ClubCode</summary>
    public int GetClubCode()
    {
        return ClubCode;
    }

    /// <summary>Get FavoriteItemIDs</summary>
    public List<int> GetFavoriteItemIDs()
    {
        // Returns the row's own list, not a copy, so any change the caller makes also changes this
        // row.
        return FavoriteItemIDs;
    }
    /// <summary>Get FavoriteItemIDsCount</summary>
    public int GetFavoriteItemIDsCount()
    {
        // Reads the current list, so the count follows any replacement made by LinkData.
        return FavoriteItemIDs.Count;
    }
    /// <summary>Get FavoriteItemIDByPos</summary>
    public string GetFavoriteItemIDByPos(int x)
    {
        // A position outside 0 to Count-1 gives null, and a valid position gives the ID as a
        // decimal string. For example, 12, 40 at position 1 gives "40", and position 2 gives null.
        if (FavoriteItemIDs.Count <= x || 0 > x)
            return null;
        return FavoriteItemIDs[x].ToString();
    }
    /// <summary>Get UpCharaIDs</summary>
    public List<int> GetUpCharaIDs()
    {
        // Same sharing as the other list getters: the caller receives this row's list itself.
        return UpCharaIDs;
    }
    /// <summary>Get UpCharaIDsCount</summary>
    public int GetUpCharaIDsCount()
    {
        return UpCharaIDs.Count;
    }
    /// <summary>Get UpCharaIDByPos</summary>
    public string GetUpCharaIDByPos(int x)
    {
        // Same bounds rule as the favorite items: null outside the list, otherwise the ID as text.
        if (UpCharaIDs.Count <= x || 0 > x)
            return null;
        return UpCharaIDs[x].ToString();
    }
    /// <summary>Get DownCharaIDs</summary>
    public List<int> GetDownCharaIDs()
    {
        return DownCharaIDs;
    }
    /// <summary>Get DownCharaIDsCount</summary>
    public int GetDownCharaIDsCount()
    {
        return DownCharaIDs.Count;
    }
    /// <summary>Get DownCharaIDByPos</summary>
    public string GetDownCharaIDByPos(int x)
    {
        // Negative or too-large positions give null rather than throwing.
        if (DownCharaIDs.Count <= x || 0 > x)
            return null;
        return DownCharaIDs[x].ToString();
    }
    /// <summary>Get FriendCharaIDs</summary>
    public List<int> GetFriendCharaIDs()
    {
        return FriendCharaIDs;
    }
    /// <summary>Get FriendCharaIDsCount</summary>
    public int GetFriendCharaIDsCount()
    {
        return FriendCharaIDs.Count;
    }
    /// <summary>Get FriendCharaIDByPos</summary>
    public string GetFriendCharaIDByPos(int x)
    {
        // Gives null outside the list, otherwise the friend's character ID as text.
        if (FriendCharaIDs.Count <= x || 0 > x)
            return null;
        return FriendCharaIDs[x].ToString();
    }
    /// <summary>Get UpG3StageIDs</summary>
    public List<int> GetUpG3StageIDs()
    {
        // Returns the live list that GetG3StageCompatibility also reads, so editing it changes
        // later scores.
        return UpG3StageIDs;
    }
    /// <summary>Get UpG3StageIDsCount</summary>
    public int GetUpG3StageIDsCount()
    {
        return UpG3StageIDs.Count;
    }
    /// <summary>Get UpG3StageIDByPos</summary>
    public string GetUpG3StageIDByPos(int x)
    {
        // Gives null outside the list, otherwise the stage ID as text.
        if (UpG3StageIDs.Count <= x || 0 > x)
            return null;
        return UpG3StageIDs[x].ToString();
    }
    /// <summary>Get DownG3StageIDs</summary>
    public List<int> GetDownG3StageIDs()
    {
        // Returns the live list that GetG3StageCompatibility subtracts from, so editing it changes
        // later scores.
        return DownG3StageIDs;
    }
    /// <summary>Get DownG3StageIDsCount</summary>
    public int GetDownG3StageIDsCount()
    {
        return DownG3StageIDs.Count;
    }
    /// <summary>Get DownG3StageIDByPos</summary>
    public string GetDownG3StageIDByPos(int x)
    {
        // Gives null outside the list, otherwise the stage ID as text.
        if (DownG3StageIDs.Count <= x || 0 > x)
            return null;
        return DownG3StageIDs[x].ToString();
    }

    /// <summary>Get SDCharaDirection</summary>
    public int GetSDCharaDirection()
    {
        return SDCharaDirection;
    }

    /// <summary>Get AnimationType</summary>
    public int GetAnimationType()
    {
        return AnimationType;
    }

    /// <summary>Get BirthMonth</summary>
    public int GetBirthMonth()
    {
        return BirthMonth;
    }

    /// <summary>Get BirthDay</summary>
    public int GetBirthDay()
    {
        return BirthDay;
    }

    /// <summary>Get Height</summary>
    public int GetHeight()
    {
        return Height;
    }

    /// <summary>
    /// 受け取ったステージに対して得意なら1、不得意なら-1を
    /// 合致するたびに加算した値を返す
    /// </summary>
    public int GetG3StageCompatibility(int StageID)
    {
        // Every occurrence counts, so duplicates weigh more. For example, an up list of 4, 4, 7
        // and a down list of 4 give 2 - 1 = 1 for stage 4. A stage in neither list gives 0, as do
        // two empty lists.
        int Compatibilty = 0;
        //得意
        for (int i = 0; i < UpG3StageIDs.Count; ++i)
        {
            // Each match in the up list adds one.
            if (StageID == UpG3StageIDs[i])
                Compatibilty++;
        }
        //不得意
        for (int j = 0; j < DownG3StageIDs.Count; ++j)
        {
            // Each match in the down list subtracts one, so a stage in both lists can cancel out
            // to zero.
            if (StageID == DownG3StageIDs[j])
                Compatibilty--;
        }
        return Compatibilty;
    }

}
}
