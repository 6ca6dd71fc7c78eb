/*
 * Lets each master row class fill itself from one parsed CSV row. Load walks the column-name to
 * cell-text dictionary built by MasterTable.ParseLine. For each pair, SetField finds the property
 * with the same name by reflection and writes the converted value.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Data
{
    //==========================================================
    // クラス: MasterBase
    //==========================================================
    public class MasterBase
    {
        public MasterBase(){}

        // F: Load
        //CSVのデータ取得関数
        public void Load(Dictionary<string, string> param)
        {
            foreach (var key in param.Keys)
            {

                // キーとプロパティ名が同じセルに入力値をセットしていく
                // 列名に変な文字が入っているとエラーが出ます
                // 列名は空白を入れないように。
                SetField(key, param[key]);
            }
        }

		/// <summary>
		/// int and double cells go through int.Parse and double.Parse, and string cells are stored
		/// as they are; properties of any other type are left alone. A column with no matching
		/// property leaves prop null, so reading PropertyType throws inside the try and the error
		/// is logged. A bad number or a property without a setter is logged the same way, and that
		/// column keeps its default.
		/// </summary>
		private void SetField(string key, string value)
        {
	        // キーとプロパティ名が同じセルに入力値をセットしていく
			// プロパティ
			PropertyInfo prop = GetType().GetProperty(key,
			    BindingFlags.Public |
			    BindingFlags.Instance |
			    BindingFlags.NonPublic);
			
			try
	        {
	            if (prop.PropertyType == typeof(int))
	            {
	                prop.SetValue(this, int.Parse(value), null);
	            }
	            else if (prop.PropertyType == typeof(string))
	            {
	                prop.SetValue(this, value, null);
	            }
	            else if (prop.PropertyType == typeof(double))
	            {
	                prop.SetValue(this, double.Parse(value), null);
	            }
	        }
	        catch
	        {
	            Debug.LogError("CSVパース異常。派生クラスの変数名 と CSVのこの行のカラム名 が違うかも。key：" + key + ", value：" + value + ", propertyInfo：" + prop + "\nもしくは要素に { get; private set;} がついてないかも");
	        }
	    }
	}
}
