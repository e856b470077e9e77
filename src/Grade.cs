// Hero and pet grades; curGrade runs 1..6, Seven being the top one.
public static class Grade
{
    public const int Seven = 6;
}
