/// <summary>
/// Values are explicit. None is 0, which is what an unset field holds.
/// </summary>
public enum AllyType
{
    None	= 0,
    Ally	= 1, //목숨주머니 기준 내 편
    Enemy	= 2, //목숨주머니 기준 적
}
