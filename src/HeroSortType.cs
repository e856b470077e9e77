/// <summary>
/// None is 0 and is the default; Training is 2.
/// </summary>
public enum HeroSortType
{
    /// <summary>
    /// 정렬 사용 하지 않음.
    /// </summary>
    None,
    /// <summary>
    /// 출정.
    /// </summary>
    Dispatch,
    /// <summary>
    /// 수련.
    /// </summary>
    Training
}
