/// <summary>
/// Values are implicit: Three is 1, Five is 2, One is 3 and Dispatch is 6.
/// </summary>
public enum HeroSettingType
{
    None,
    /// <summary>
    /// 친구대전은 3으로 취급.
    /// </summary>
    Three,
    Five,
    One,
    Battle,
    Occupation,
    Dispatch
}
