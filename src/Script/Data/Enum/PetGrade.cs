namespace Script.Data.Enum
{
    /// <summary>
    /// Pet grades are kept as ints, so they compare directly with int grades such as
    /// RewardSimpleData.Grade.
    /// </summary>
    public static class PetGrade
    {
        public const int Legend = 5;
    }
}
