/// <summary>
/// Connection steps numbered in listed order: None 0, AuthConnect 1, through Re 9.
/// </summary>
public enum ConnectionState
{
    None = 0,

    AuthConnect,
    AuthLogin,

    InGameConnect,
    InGameLogin,
    InGameJoin,

    AssetBundleDownloadStart,
    InGameInfoDataStep1,
    InGameInfoDataStep2,
    
    Re,
}
