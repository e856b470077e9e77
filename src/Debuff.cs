public class Debuff
{
    public DebuffType type;
    /// <summary>
    /// chance is stored as read, while value and time go through IntToPermil.
    /// </summary>
    public int chance;
    public float value;
    public float time;
}
