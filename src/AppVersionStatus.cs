/// <summary>
/// Four version statuses valued 0 to 3; a zeroed field reads as BLOCK.
/// </summary>
public enum AppVersionStatus
{
    BLOCK,
    SERVICE,
    AUTH_TOSS,
    TOSS_RECEIVE,
}
