/// <summary>
/// One level threshold: levelPoint is the total exp at which level starts.
/// </summary>
public class SystemLevelUp
{
    public int level;
    public int levelPoint;
}
