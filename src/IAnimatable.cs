/// <summary>
/// Contract for animated units: death flag, boss check, controller kind and current debuff.
/// </summary>
public interface IAnimatable
{
    bool IsDie { get; }
    bool IsBoss();
    ControllerType GetControllerType();
    DebuffType GetCurrentDebuffType();
}
