/// <summary>
/// HUD side choice: Ally (0, the default) or Enemy (1).
/// </summary>
public enum HUDType
{
    Ally,
    Enemy,
}
