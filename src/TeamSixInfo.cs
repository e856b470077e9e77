// The five-hero line-up (six seats with the pet): net ids of its heroes and pet, 0 when empty.
public class TeamSixInfo
{
	public int[] EquipHeroList = new int[5];
	public int EquipPet;

	public Hero GetHero(int index)
	{
		return HeroDataHelper.Instance.GetHero(EquipHeroList[index]);
	}

	public Pet GetPet()
	{
		return PetDataHelper.Instance.GetPet(EquipPet);
	}

	public bool HasData()
	{
		for (int i = 0; i < EquipHeroList.Length; i++)
		{
			if (EquipHeroList[i] != 0)
				return true;
		}
		return false;
	}
}
