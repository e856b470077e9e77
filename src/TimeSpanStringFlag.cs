/// <summary>
/// Format types of Extensions.GetTimeSpanToString.
/// </summary>
public static class TimeSpanStringFlag
{
	public const int None = 0;
}
