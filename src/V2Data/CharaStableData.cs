/*
 * Plain holder for a character's fixed data, filled once through the constructor; every field
 * stays public and writable.
 */
using UnityEngine;

namespace V2Data
{
    public class CharaStableData
    {
        public int CharaID;
        public string FileName;
        public string JPFirstName;
        public string JPLastName;
        public int UnitID;
        public float Height;
        public int Direction;

        /// <summary>
        /// Parameter order differs from field order: both name parts come before inFileName, so
        /// positional calls must follow this signature.
        /// </summary>
        public CharaStableData(int inCharaID, string inJPFirstName, string inJPLastName, string inFileName, int inUnitID, float inHeight, int inDirection)
        {
            CharaID = inCharaID;
            FileName = inFileName;
            JPFirstName = inJPFirstName;
            JPLastName = inJPLastName;
            UnitID = inUnitID;
            Height = inHeight;
            Direction = inDirection;
        }
    }
}
