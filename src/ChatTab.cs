/// <summary>
/// Five chat tabs whose values match ChatType's first five members one for one.
/// </summary>
public enum ChatTab
{
	Channel,
	Wisper,
	Guild,
	Party,
	OpenWorld,
}
