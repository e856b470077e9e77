// Unit grades (1..6) on the same ladder as EquipGrade.
public static class E_Grade
{
    public const int UNIQUE = 4;
}
