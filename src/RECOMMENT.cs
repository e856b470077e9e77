// Vote on a hero board post, sent as a byte.
public enum RECOMMENT
{
	UP = 1,
	DOWN = 2,
}
