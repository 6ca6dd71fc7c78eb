/*
 * Serves as a base for data accessors. Take and Install are virtual hooks that return null unless
 * overridden. A TypeCode string, null until SetTypeCode is called, labels every diagnostic. Each
 * Error_ helper except Error_Basic first logs a shared red banner through Error_Basic, then logs a
 * message with TypeCode and the argument involved, and returns null.
 */
using UnityEngine;

namespace Data
{
    /// <summary>
    /// 数据获取接口类
    /// Take和Install
    /// </summary>
    public class BasicDataTake
    {
        /// <summary>
        /// 条目类别
        /// </summary>
        protected string TypeCode;

        /// <summary>
        /// 类别CODE可以为null，视情况而定
        /// </summary>
        public BasicDataTake()
        {
            // TypeCode starts null, and string concatenation turns a null into an empty string, so
            // messages logged before SetTypeCode show empty brackets "[]".
            TypeCode = null;
        }

        /// <summary>
        /// Returns null unless overridden. The Error_ helpers below also return null, so an
        /// override can log a failure and return its result in one statement.
        /// </summary>
        public virtual string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {
            return null;
        }

        public virtual string Install(string Input = null, string Arg1 = null, string Arg2 = null, string Arg3 = null)
        {
            return null;
        }

        public string Error_SetDataFailedByArg(string Arg)
        {
            Error_Basic();
            Debug.Log("DataSet[" + TypeCode + "] Error: cannot set Data by parameter:" + Arg);
            return null;
        }

        public string Error_Basic()
        {
            // Rich-text color tags make this banner red in the Unity console. Every other Error_
            // method logs it before its own line, so each of their failures appears as two log
            // entries.
            Debug.Log("<color=\"Red\">!!!!DataTake Determined ERROR!!!! </color>");
            return null;
        }

        public string Error_DataParseFailedByArg(string Arg)
        {
            Error_Basic();
            Debug.Log("DataTake[" + TypeCode + "] Error: cannot take Data by parameter:" + Arg);
            return null;
        }

        public string Error_DataParseFailedByIntParamter(int Parameter)
        {
            Error_Basic();
            Debug.Log("DataTake[" + TypeCode + "] Error: cannot take Data by parameter:" + Parameter);
            return null;
        }

        public string Error_IntParamterFailed()
        {
            Error_Basic();
            Debug.Log("DataTake Parse int parameter fail at Catgory[" + TypeCode + "]");
            return null;
        }

        public string Error_EXP_CurrentLevelData_Loss(int Exp)
        {
            Error_Basic();
            Debug.Log("DataTake EXP Failure Cannot Get CurrentLevelData[" + TypeCode + "],[" + Exp + "]");
            return null;
        }

        public string Error_EXP_CurrentLevelData_Loss_WithGroup(int GroupID, int Exp)
        {
            Error_Basic();
            Debug.Log("DataTake EXP Failure Cannot Get CurrentLevelData[" + TypeCode + "],Group[" + GroupID + "],Exp[" + Exp + "]");
            return null;
        }

        public string Error_Rank_CurrentLevelData_Loss(int Rank)
        {
            Error_Basic();
            Debug.Log("DataTake Rank Failure Cannot Get CurrentLevelData[" + TypeCode + "],[" + Rank + "]");
            return null;
        }

        public string Error_EXP_MAXLevelData_Loss()
        {
            Error_Basic();
            Debug.Log("DataTake EXP Failure Cannot Get MAXLevelData[" + TypeCode + "]");
            return null;
        }

        public string Error_CSVTable_Error()
        {
            Error_Basic();
            Debug.Log("DataTake ERROR Failure Get CSV Table Data[" + TypeCode + "]");
            return null;
        }

        public string Error_CSVTable_Error_WithIntegerParam(int param)
        {
            Error_Basic();
            Debug.Log("DataTake ERROR Failure Get CSV Table Data[" + TypeCode + "] with Param=" + param);
            return null;
        }

        /// <summary>
        /// Sets the label used by all the error messages. It can be called again at any time, and
        /// later messages use the new value.
        /// </summary>
        public void SetTypeCode(string inTypeCode)
        {
            TypeCode = inTypeCode;
        }

        public string GetTypeCode()
        {
            return TypeCode;
        }


    }
}
