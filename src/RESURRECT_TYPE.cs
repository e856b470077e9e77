public enum RESURRECT_TYPE
{
    /// <summary>
    /// General is 0, the default value.
    /// </summary>
    General,
    Instant,
    All,
}
