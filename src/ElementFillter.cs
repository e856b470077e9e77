/// <summary>
/// Element filter with All at 0 and five elements valued 1 to 5.
/// </summary>
public enum ElementFillter
{
    All,
    Light,
    Dark,
    Water,
    Fire,
    Nature,
}
