// Pet feed kinds, used as condition1 of PetFeed items.
public enum ePetFeed
{
	Nomal = 1,
	Rare = 2,
}
