/*
 * Turns a cached CSV master file into a list of row objects of type T. Load records the file name
 * and cache path, then hands the resource manager a callback that runs Parse on the cached text
 * before the caller's own callback. Parse normalizes line endings, shields commas and line breaks
 * inside quoted cells behind placeholder tokens, and splits the text into rows. The first row is
 * the header, and ParseLine turns each remaining row into a column-to-cell dictionary that
 * MasterBase.Load uses to fill a new T. masters is replaced on every Parse and stays null until
 * the first one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using fentaNor;
using Network;
using UnityEngine;
using UnityEngine.Events;
using V2Load;

namespace Data
{
    //==========================================================
    // クラス: MasterTable
    //
    // MasterBase のリストをパースする
    //==========================================================
    public class MasterTable<T> where T : MasterBase, new()
    {
        // クラス変数
        // -------------------------------------------
        protected List<T> masters;
        /// <summary>
        /// Kept with its .csv extension; ParseLine puts it in the error log.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Full path of the cached CSV that the parse step reads with File.ReadAllText.
        /// </summary>
        private string cachepath;
        private UnityAction callback;

        // コンストラクタ: MasterTable
        public MasterTable(){}

        // P: AllData
        public List<T> AllData
        {
            // Returns the live list itself, or null before the first Parse, so every caller shares
            // the same rows.
            get { return masters; }
        }

        // F: Load
        protected void Load(string _fileName, UnityAction _callback)
        {
            fileName = _fileName + ".csv";
            cachepath = SingletonMonoBehaviour<NetworkManager>.Instance.pathmanager.NetworkGetCachePath()
						+ fileName;
            
            callback = () =>
            {
                Parse(File.ReadAllText(cachepath));
            };
            // The caller's callback is appended after the parse step, so the caller runs once
            // masters is rebuilt from the cache file.
            callback += _callback;
            SingletonMonoBehaviour<V2ResourceManager>.Instance
                .GetText_IfHashDiff(fileName, callback);
        }

        /////////////////////////////////////
        // 
        // .csvファイルをパースして、きれいなデータにする
        // 
        // 入力は .csv ファイルのテキストデータ。
        // 
        // 
        // 出力： List<MasterBase>
        /////////////////////////////////////
        public void Parse(string allData)
        {
            //パースメソッド
            allData = allData.Replace("\r\n", "<endl>");
            // Every line-ending style becomes the token <endl>. Until the next two steps, row
            // breaks and breaks inside cells look the same.
            allData = allData.Replace("\n\r", "<endl>");
            allData = allData.Replace("\n", "<endl>");
            allData = allData.Replace("\r", "<endl>");
            // A break between a closing quote and an opening quote is a row boundary: it becomes a
            // real newline and both quotes are dropped. A break with no quotes around it stays as
            // <endl> and is restored inside its cell later, so every cell must be quoted for rows
            // to split.
            allData = allData.Replace("\"<endl>\"", "\n");
            allData = allData.Replace("\"<endl>\n", "\n");
            // Drops the break after the last row so the final row does not end in a stray token.
            if (allData.EndsWith("\"<endl>")) allData = allData.Substring(0, allData.Length - "<endl>".Length);
            // "(ダブルクオテーション)")で囲まれた文字列データの中の「,」(カンマ)は特別扱い。
            // 要素区切り ","フォーマット と混ざらないように回避(残して後で戻す)
            allData = allData.Replace("\",\"", "<temp>");
            // Worked trace: "id","name"<endl>"1","a,b" became "id","name\n1","a,b" above. Only the
            // comma inside a,b is not flanked by quotes, so it turns into <elememtCharComma>,
            // while the "," separators survive through <temp>. After quotes are removed the text
            // is id,name\n1,a<elememtCharComma>b.
            allData = allData.Replace(",", "<elememtCharComma>");
            allData = allData.Replace("<temp>", "\",\"");

            // ""を除去(Excelでセル文字列に下記文字が入力されていると")で囲まれて出力されるので、
            // Unity側で消してあげないと、文字列を分解するときに文字が多過ぎるというエラーが出る)
            allData = allData.Replace("\"", string.Empty);

            // 行ごとに分ける
            List<string> lines = allData.Split('\n').ToList();


            // もしデータが異常なら、様子をコンソール上に文字出力(文字列データの中の,のチェックまでは省略した...)
            if(lines.Count <= 1)Debug.LogError("全てのデータが1行のままです！分解できなかった。CSVがおかしいかも。「空白セルがある」「データに\"\"がついてない」「分解できない文字がある」など。allData:" + allData + ", 文字列分解できてるか: " + lines.Count);

            // 先頭はヘッダ行
            string[] headerElements = lines[0].Split(',');
            // The header cells become the dictionary keys and must equal T's property names.
            lines.RemoveAt(0);

            // パースを実行
            masters = new List<T>();
            foreach(var line in lines)
            {
                ParseLine(line, headerElements);
            }
        }

        private void ParseLine(string line, string[] headerElements)
        {
            //パース処理

            // セル内の改行は<endl>で退避していたので元に戻す
            line = line.Replace("<endl>", "\n");



            // セル要素に分解
            string[] cells = line.Split(',');
            // A line with no comma, such as an empty trailing line, is skipped; for the same
            // reason a single-column table yields no rows.
            if (cells.Length == 1) return;

            // もしヘッダの列数と合わなければエラー
            if (cells.Length != headerElements.Length)
            {
                Debug.LogError("CSVがおかしいかも。「空白セルがある」「データに\"\"がついてない」「分解できない文字がある」など。fileName:" + fileName + ", line" + line + string.Empty);
                return;
            }
            
            
            // ディクショナリにして、
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = cells[i].Replace("<elememtCharComma>", ",");
                // Dictionary.Add throws on a repeated header name, so column names must be unique.
                values.Add(headerElements[i], cells[i]);
            }

            // モデルクラスに詰める
            T model = new T();
            // The row is added even when some of its cells failed to convert in
            // MasterBase.SetField.
            model.Load(values);
            masters.Add(model);
        }
    }
}
