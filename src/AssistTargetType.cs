/// <summary>
/// All is 1 even though it is declared last; Self is 2.
/// </summary>
public enum AssistTargetType
{
    None = 0,
    /// <summary>
    /// 시전자
    /// </summary>
    Self = 2,
    /// <summary>
    /// 단일
    /// </summary>
    Single = 3,
    /// <summary>
    /// 지상
    /// </summary>
    Ground = 4,
    /// <summary>
    /// 파티원 전체
    /// </summary>
    All = 1
}
