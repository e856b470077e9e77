// Team buff stone kinds (class or attribute buffs), used as condition1 of TeamBuffUpgradeStone
// items.
public enum eTeamBuffUpgradeStone
{
	Class = 1,
	Attribute = 2,
}
