public static class GradeGlobalType
{
    /// <summary>
    /// Holds 6, the same value as Grade.Seven.
    /// </summary>
    public const int Mythic = 6;
}
