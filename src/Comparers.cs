/// <summary>
/// Declares no members and adds no behaviour of its own.
/// </summary>
public class Comparers
{
}
