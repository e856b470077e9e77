public static class E_EquipmentGrade
{
    /// <summary>
    /// Same value as legend, the fifth step of EquipGrade's 1..6 ladder.
    /// </summary>
    public const int EG_LEGEND = 5;
}
