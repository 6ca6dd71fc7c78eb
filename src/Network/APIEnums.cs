namespace Network
{
    /// <summary>
    /// The id field that BaseAPI.CallAPIProcess puts in the form: "uid" for every API after login,
    /// "did" (the device id) for loginAPI.
    /// </summary>
    public enum APIHeader
    {
        UID,
        DID,
    }

    /// <summary>
    /// What APIDataPackage holds, so ReadSingleData knows how to parse the text.
    /// </summary>
    public enum APIDataType
    {
        Default,
        Integer,
        Float,
        String,
    }

    /// <summary>
    /// The result of BaseAPI.ReadSingleData.
    /// </summary>
    public enum APIReadSingleDataStatus
    {
        Succeeded,
        Failed_DataInNull,
        Failed_DataOutNull,
        Failed_DataInEmpty,
        Failed_Int,
        Failed_Float,
        Failed_UnknownType,
    }
}
