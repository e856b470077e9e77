using UnityEngine;

// Base of the windows that show the five-hero line-up: five hero seats and the pet seat and the
// line-up's fight point.
public abstract class Team6 : MonoBehaviour
{
	private UnitIcon[] unitIcon = new UnitIcon[6];
	private GameObject[] emptyObj = new GameObject[6];
	private UILabel fightPointLab;

	// The seats are the "Seat/HeroSlot/0..5" icons (5 is the pet) over "Seat/EmptySlot/0..5".
	public void Init()
	{
		Transform t = transform;
		for (int i = 0; i < 6; i++)
		{
			unitIcon[i] = t.Find(string.Format("Seat/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
			emptyObj[i] = t.Find(string.Format("Seat/EmptySlot/{0}", i)).gameObject;
		}
		fightPointLab = t.Find("Seat/Fight/FightPoint").GetComponent<UILabel>();
	}

	public void Invalidate()
	{
		TeamSixInfo team = GameDataManager.Instance.userInfo.teamSixInfo;
		for (int i = 0; i < 5; i++)
		{
			Hero hero = team.GetHero(i);
			unitIcon[i].gameObject.SetActive(hero != null);
			emptyObj[i].SetActive(hero == null);
			if (hero != null)
				unitIcon[i].SetHeroIcon(hero);
		}

		Pet pet = team.GetPet();
		unitIcon[5].gameObject.SetActive(pet != null);
		emptyObj[5].SetActive(pet == null);
		if (pet != null)
			unitIcon[5].SetPetIcon(pet);

		fightPointLab.text = string.Format("[FF7F00FF]{0}:[-] [FFD400FF]{1}[-]", LocalizationData.Instance.GetWord(84082), GameDataManager.Instance.userInfo.TeamSixFightPoint);
	}
}
