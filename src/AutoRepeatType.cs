/// <summary>
/// Three auto-repeat modes valued 0 to 2; Infinite is the default value.
/// </summary>
public enum AutoRepeatType
{
    Infinite,
    Reward,
    HeroMaxLevel,
}
