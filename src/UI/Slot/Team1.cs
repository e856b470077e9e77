using UnityEngine;

namespace UI.Slot
{
	// Base of the windows played with a single hero, the leader: its seat and fight point.
	public abstract class Team1 : MonoBehaviour
	{
		private UnitIcon unitIcon;
		private UILabel fightPointLab;

		public void Init()
		{
			Transform t = transform;
			unitIcon = t.Find("Seat/HeroSlot/0").GetComponent<UnitIcon>();
			fightPointLab = t.Find("Seat/Fight/FightPoint").GetComponent<UILabel>();
		}

		public void Invalidate_Team1()
		{
			Hero hero = HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID);
			unitIcon.SetHeroIcon(hero);
			fightPointLab.text = string.Format("[FF7F00FF]{0}:[-] [FFD400FF]{1}[-]", LocalizationData.Instance.GetWord(84082), (int)hero.FightPoint);
		}
	}
}
