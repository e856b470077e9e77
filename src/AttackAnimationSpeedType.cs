/// <summary>
/// Two attack animation speeds; Normal is 0, so default values read Normal.
/// </summary>
public enum AttackAnimationSpeedType
{
    Normal,
    Half,
}
