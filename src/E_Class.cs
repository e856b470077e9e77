/// <summary>
/// Hero classes valued 0 to 4; Attack aliases Short_Att, both value 3.
/// </summary>
public enum E_Class
{
    None = 0,
    Defence,
    Support,
    Short_Att,
    Long_Att,
    Attack = Short_Att,
}
