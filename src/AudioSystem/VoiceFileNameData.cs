/*
 * Plain holder for three integers set by the constructor; secondSharp is 0 when the caller omits
 * it.
 */
namespace AudioSystem
{
    public class VoiceFileNameData
    {
        public int typeCode;
        public int firstSharp;
        public int secondSharp;

        public VoiceFileNameData(int _typeCode, int _firstSharp, int _secondSharp = 0)
        {
            typeCode = _typeCode;
            firstSharp = _firstSharp;
            secondSharp = _secondSharp;
        }
    }
}
