// Format types of Extensions.GetTimeSpanToString.
public static class TimeSpanStringFlag
{
	public const int None = 0;
}
