/*
 * Checks a name against a word list loaded from the ngword_name text resource. It returns true if
 * the lowercased name contains any list line with its commas removed.
 */
using UnityEngine;
using System.IO;
using System;

public class WordChecker
{
    
    static public bool CheckNGWords(string checkWord)
    {
        //TextAssetからtxtデータを読み込み
        TextAsset text = Resources.Load("ngword_name") as TextAsset;

        //TextAssetから1行ずつ読み込むためのStringReaderを生成
        StringReader reader = new StringReader(text.text);

        //peek テキストの内容がなくなるまで続ける
        while (reader.Peek() > -1)
        {
            //一行ずつ読み込み
            string line = reader.ReadLine();
            //コンマ除去
            string commanless_line = line.Replace(",", string.Empty);
            //現在の文字を読み込んだリストの文字と比較
            string text_lower = checkWord.ToLower();
            // Only the input is lowercased; list lines are compared as written. Example: "BadName"
            // becomes "badname" and matches a line "bad," but not a line "BAD".
            if (text_lower.Contains(commanless_line))
            {
                return true;
            }
        }

        // Reached only after every line has been checked with no match.
        return false;
    }
        
}
