/*
 * Holds one present record as plain serializable fields. The start and end times are kept both as
 * DateTime values and as separate strings, and nothing here keeps the two in sync.
 */
using UnityEngine;
using System;

[Serializable]
public struct PresentElement
{
    public int PresentType;
    public int row_id;
    public int present_group_id;
    public int sequence_no;
    public int status_code;
    public int drop_type_code;
    public int tgt_id;
    public int tgt_count;
    public string tgt_name;
    public string present_name;
    public string present_user;
    public int present_user_card;
    public string message;
    public DateTime start_time;
    public DateTime end_time;
    public string Start_Time;
    public string End_Time;
    public bool isPresentReceived;
    public int order;
    public int Rarity;

    /// <summary>
    /// A struct constructor must assign every field. This one gives strings empty values instead of
    /// the null a default struct would hold, sets numbers to zero and isPresentReceived to false,
    /// and stamps both DateTime fields with the current local time.
    /// </summary>
    public PresentElement(bool f)
    {
        PresentType = 0;
        row_id = 0;
        present_group_id = 0;
        sequence_no = 0;
        status_code = 0;
        drop_type_code = 0;
        tgt_id = 0;
        tgt_count = 0;
        tgt_name = string.Empty;
        present_name = string.Empty;
        present_user = string.Empty;
        present_user_card = 0;
        message = string.Empty;
        start_time = DateTime.Now;
        end_time = DateTime.Now;
        Start_Time = string.Empty;
        End_Time = string.Empty;
        isPresentReceived = false;
        order = 0;
        Rarity = 0;
    }
}
