/// <summary>
/// A mission's status code (MissionStatusInfo "MissionStatus"), compared with the int status of a
/// mission element: 2 its reward can be received, 3 received (1 is still in progress).
/// </summary>
public static class StatusEnum
{
    public const int Processing = 2;
    public const int Pays = 3;
}
