/// <summary>
/// A lesson's fever (or happy) status code as the server sends it (G1FeverStatusCode, G1HappyStatusCode):
/// 0 none, 1 fever, 2 super fever.
/// </summary>
public enum FeverStatus
{
    NONE = 0,
    BASIC = 1,
    SUPER = 2,
}
