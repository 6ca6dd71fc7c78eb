/*
 * Holds one tagged API value, a type plus int, float and string slots; Reset clears the slots and
 * returns the same instance, so one object can be reused and chained.
 */
using System;
using UnityEngine;

namespace Network
{
    public class APIDataPackage
    {
        public APIDataType Type;
        public int DataInt;
        public string DataString;
        public float DataFloat;

        public APIDataPackage()
        {
            Clear();
            Type = APIDataType.Default;
        }

        public APIDataPackage Reset(APIDataType type)
        {
            Clear();
            Type = type;
            return this;
        }

        public void Clear()
        {
            DataInt = -1;
            DataFloat = -1;
            DataString = null;
        }
    }
}
