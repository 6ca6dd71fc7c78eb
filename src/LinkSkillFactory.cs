/*
 * Stores link-skill rows in a dictionary keyed by an integer. SetInfo adds a row, the getters each
 * read one field of a row back, and ClearDictionary empties the dictionary. SetInfo skips keys
 * already present, so a reload needs ClearDictionary first or the old rows stay.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

/// <summary>
/// リンクスキル構造体
/// リストを作り上げるスクリプト
/// リストには関係者のキャラID、リンクさせるパラメータ、リンクさせるパラメータの補正値を格納
/// </summary>
public class LinkSkillFactory : MonoBehaviour
{
    private struct Info
    {
        public int[] charID;
        public int paramCode;
        public int paramValue;
        public string title;
    }

    private Dictionary<int, Info> m_pureInfo = new Dictionary<int, Info>();

    /// <summary>
    /// 辞書を初期化
    /// </summary>
    public void ClearDictionary()
    {
        m_pureInfo.Clear();
    }

    /// <summary>
    /// リンクスキルテーブルにあるカラムを受け取ってdicに格納
    /// </summary>
    /// <param name="_key">辞書のキー</param>
    /// <param name="_charID">対象キャラのid</param>
    /// <param name="_paramCode">パラメータコード</param>
    /// <param name="_paramValue">リンクスキル値</param>
    /// <param name="_title">リンクスキル名↑</param>
	public void SetInfo(int _key, int[] _charID, int _paramCode, int _paramValue, string _title)
	{
        // First write wins: a repeated key is dropped without overwriting or throwing.
        if (m_pureInfo.ContainsKey(_key)) return;

        Info _copyInfo;

        _copyInfo = new Info();

        // The array reference itself is kept, so later edits to the caller's array show through
        // GetCharaID.
        _copyInfo.charID = _charID;

        _copyInfo.paramCode = _paramCode;

        _copyInfo.paramValue = _paramValue;

        _copyInfo.title = _title;

        m_pureInfo.Add(_key, _copyInfo);
    }

    public int[] GetCharaID(int _key)
    {
        if (m_pureInfo.ContainsKey(_key)) return m_pureInfo[_key].charID;
        return null;
    }

    public int GetParamCode(int _key)
    {
        if (m_pureInfo.ContainsKey(_key)) return m_pureInfo[_key].paramCode;
        // -1 marks an unknown key.
        return -1;
    }

    public string GetParamValue(int _key)
    {
        // For example paramValue 15 yields "+15%"; an unknown key gives an empty string.
        if (m_pureInfo.ContainsKey(_key)) return "+" + m_pureInfo[_key].paramValue + "%";
        return string.Empty;
    }

    public string GetTitle(int _key)
    {
        if (m_pureInfo.ContainsKey(_key)) return m_pureInfo[_key].title;
        return string.Empty;
    }

    public int GetKeyCounts()
    {
        return m_pureInfo.Keys.Count;
    }
}
