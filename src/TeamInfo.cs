// One three-hero line-up: the net ids of its heroes and of its pet (0 for an empty seat).
public class TeamInfo
{
	public int[] EquipHeroList = new int[3];
	public int EquipPet;

	public Pet pet
	{
		get { return PetDataHelper.Instance.GetPet(EquipPet); }
	}

	public Hero GetHero(int index)
	{
		return HeroDataHelper.Instance.GetHero(EquipHeroList[index]);
	}

	public Pet GetPet()
	{
		return pet;
	}

	public void SetEquipPet(int petId)
	{
		EquipPet = petId;
	}

	// A line-up the server has sent holds at least one hero.
	public bool HasData()
	{
		return IsEquipHero();
	}

	public bool IsEquipHero()
	{
		for (int i = 0; i < EquipHeroList.Length; i++)
		{
			if (EquipHeroList[i] != 0)
				return true;
		}
		return false;
	}
}
