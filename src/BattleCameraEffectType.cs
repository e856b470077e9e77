/// <summary>
/// Battle camera effect choice: None (0, the default) or Focus (1).
/// </summary>
public enum BattleCameraEffectType
{
    None,
    Focus,
}
