using Script.Data.Enum;

/// <summary>
/// Plain data holder; callers set every field.
/// </summary>
public class BuffInfo
{
    public int skillIndex;
    public E_StatType buffType;
    public float buffValue;
    public float buffCooltime;
    public bool buffActive;
    public bool isBuff;
    public int IconIndex;
}
