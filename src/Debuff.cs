public class Debuff
{
    public int id;
    public DebuffType type;
    public int chance;
    public float value;
    public float time;
}
