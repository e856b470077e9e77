// Item kinds of the ItemData table (item_type); condition1 then tells the items of one kind
// apart, e.g. the grade of a stone.
public enum eItemType
{
	HeroEvolutionStone = 1,
	HeroUpgradeStone = 2,
	HeroSkillUpgradeStone = 3,
	TranscendenceStone = 4,
	EquipEvolutionStone = 5,
	PetFeed = 6,
	SummonStone = 7,
	SummonTicket = 8,
	HeroChoiceTicket = 9,
	TeamBuffUpgradeStone = 10,
	SweepTicket = 11,
	BuffItem = 12,
	Bait = 13,
}
