/// <summary>
/// Four damage outcomes valued 0 to 3: Nomal, Critical, Miss, recovery.
/// </summary>
public enum DamageType
{
    Nomal,
    Critical,
    Miss,
    recovery,
}
