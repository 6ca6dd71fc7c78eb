/// <summary>
/// The status of an API answer as ErrorManager.APIErrorCode holds it.
/// </summary>
public static class ErrorCode
{
    public const int Success = 0;
}
