// Row index of StatRate: 1 level, 2 strength, 3 transcend.
public static class E_HeroUnitStateID
{
    public const int Level = 1;
    public const int Strength = 2;
    public const int Transcend = 3;
}
