/// <summary>
/// Eight chat kinds; System, Notice and Town (5 to 7) have no ChatTab counterpart.
/// </summary>
public enum ChatType
{
	Channel,
	Wisper,
	Guild,
	Party,
	OpenWorld,
	System,
	Notice,
	Town,
}
