/// <summary>
/// A lesson's euphoria status code as the server sends it (G1EuphoriaStatus): 0 none, 1 heaven, 2 euphoria.
/// </summary>
public enum EuStatus
{
    NONE = 0,
    HEAVEN = 1,
    EUPHORIA = 2,
}
