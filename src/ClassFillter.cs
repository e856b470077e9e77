/// <summary>
/// Class filter values 0 to 4 that line up with E_Class, All matching None.
/// </summary>
public enum ClassFillter
{
    All,
    Defence,
    Support,
    ShortAttack,
    LongAttack,
}
