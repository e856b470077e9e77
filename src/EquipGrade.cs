// Grades (1..6) of Equipment.curGrade: normal, magic, rare, unique, legend, mythical.
public static class EquipGrade
{
    public const int Rare = 3;
    public const int Mythical = 6;
    public const int Max = Mythical;
}
