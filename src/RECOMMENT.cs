/// <summary>
/// Vote on a hero board post, sent as a byte.
/// </summary>
public enum RECOMMENT
{
	UP = 1,
	DOWN = 2,
}
