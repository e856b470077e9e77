using UnityEngine;

// Base of the windows that show a three-hero line-up: three hero seats and the pet seat, the
// team's fight point and its team buffs.
public abstract class Team3 : MonoBehaviour
{
	public int teamIndex;

	private UnitIcon[] unitIcon = new UnitIcon[4];
	private GameObject[] emptyObj = new GameObject[4];
	private UILabel fightPointLab;
	private TeamBuffSlot teamBuffSlot;

	// The seats are the "Seat/HeroSlot/0..3" icons (3 is the pet) over "Seat/EmptySlot/0..3".
	public void Init()
	{
		Transform t = transform;
		for (int i = 0; i < 4; i++)
		{
			unitIcon[i] = t.Find(string.Format("Seat/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
			emptyObj[i] = t.Find(string.Format("Seat/EmptySlot/{0}", i)).gameObject;
		}
		fightPointLab = t.Find("Seat/Fight/FightPoint").GetComponent<UILabel>();
		teamBuffSlot = t.Find("Seat/TeamBuff").GetComponent<TeamBuffSlot>();

		teamIndex = GameDataManager.Instance.userInfo.teamIndex;
	}

	public void SetUnit(int index)
	{
		teamIndex = index;
		InvalidateUnit();
	}

	// Team tab button; _index is the team from the button's parameter.
	public void SettingButton(string _index)
	{
		SetUnit(int.Parse(_index));
	}

	public void InvalidateUnit()
	{
		TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex);
		for (int i = 0; i < 3; i++)
		{
			Hero hero = team.GetHero(i);
			unitIcon[i].gameObject.SetActive(hero != null);
			emptyObj[i].SetActive(hero == null);
			if (hero != null)
				unitIcon[i].SetHeroIcon(hero);
		}

		Pet pet = team.GetPet();
		unitIcon[3].gameObject.SetActive(pet != null);
		emptyObj[3].SetActive(pet == null);
		if (pet != null)
			unitIcon[3].SetPetIcon(pet);

		teamBuffSlot.Invalidate(teamIndex);
		InvalidateFightPoint();
	}

	public void InvalidateFightPoint()
	{
		TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex);
		int fightPoint = 0;
		for (int i = 0; i < 3; i++)
		{
			Hero hero = team.GetHero(i);
			if (hero != null)
				fightPoint += (int)hero.FightPoint;
		}
		Pet pet = team.GetPet();
		if (pet != null)
			fightPoint += (int)pet.PetFightPoint;

		fightPointLab.text = string.Format("[FF7F00FF]{0}:[-] [FFD400FF]{1}[-]", LocalizationData.Instance.GetWord(84082), fightPoint);
	}
}
