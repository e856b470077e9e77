using CodeStage.AntiCheat.ObscuredTypes;

public static class GradeExtensions
{
    public static void SetGrade(this UIGrid grid, UISprite[] gradeSpr, int grade)
    {
        // Forwards to the UISprite[] overload with the arguments swapped.
        gradeSpr.SetGrade(grid, grade);
    }

    public static string GetGradeSpriteNameEquip(this ObscuredInt grade)
    {
        // Unwraps the ObscuredInt and uses the int overload.
        return ((int)grade).GetGradeSpriteNameEquip();
    }
}
