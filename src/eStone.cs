// Stone grades, used as condition1 of evolution and summon stones.
public enum eStone
{
	Grade1 = 1,
	Grade2 = 2,
	Grade3 = 3,
	Grade4 = 4,
	Grade5 = 5,
}
