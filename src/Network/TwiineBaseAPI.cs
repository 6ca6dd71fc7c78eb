/*
 * Base class that sets only the UID header and adds no parsing of its own.
 */
using UnityEngine;
using SimpleJSON;

//读取TwiineData的基类

namespace Network
{
    /// <summary>
    /// URL読み込み
    /// </summary>
    public class TwiineBaseAPI : BaseAPI
    {

        public TwiineBaseAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
        }
    }
}
