/// <summary>
/// Holds fifteen string constants, achievement1 through achievement15, each set to the matching
/// ACHIEVEMENT_ID_ text. Because they are const, their values are copied into calling code at
/// compile time, so changing one needs those callers rebuilt.
/// </summary>
public static class SealGameCenter
{
    public const string achievement1 = "ACHIEVEMENT_ID_1";
    public const string achievement2 = "ACHIEVEMENT_ID_2";
    public const string achievement3 = "ACHIEVEMENT_ID_3";
    public const string achievement4 = "ACHIEVEMENT_ID_4";
    public const string achievement5 = "ACHIEVEMENT_ID_5";
    public const string achievement6 = "ACHIEVEMENT_ID_6";
    public const string achievement7 = "ACHIEVEMENT_ID_7";
    public const string achievement8 = "ACHIEVEMENT_ID_8";
    public const string achievement9 = "ACHIEVEMENT_ID_9";
    public const string achievement10 = "ACHIEVEMENT_ID_10";
    public const string achievement11 = "ACHIEVEMENT_ID_11";
    public const string achievement12 = "ACHIEVEMENT_ID_12";
    public const string achievement13 = "ACHIEVEMENT_ID_13";
    public const string achievement14 = "ACHIEVEMENT_ID_14";
    public const string achievement15 = "ACHIEVEMENT_ID_15";
}
