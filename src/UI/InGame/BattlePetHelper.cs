/*
 * Runs the pet helper's skill button through the IBattleSkill calls: icon, cooldown overlay and
 * reserve badge. Invalidate sets the icon and clears both overlays.
 */
namespace UI.InGame {
	using UnityEngine;

	public class BattlePetHelper : MonoBehaviour, IBattleSkill {
		private UITexture iconTex;
		private UISprite cooltimeSpr;
		private UILabel cooltimeLab;

		private GameObject reserveObj;
		private UILabel reserveLab;

		public bool isReserved { get; private set; }

		public void Init() {
			Transform trans = transform;
			iconTex = trans.Find("Icon").GetComponent<UITexture>();
			cooltimeSpr = trans.Find("CoolTimeSpr").GetComponent<UISprite>();
			cooltimeLab = trans.Find("CoolTimeLab").GetComponent<UILabel>();

			reserveObj = trans.Find("Reserve").gameObject;
			reserveLab = trans.Find("Reserve/Label").GetComponent<UILabel>();
		}

		public void Invalidate(int iconIndex, int skillIndex, int skillNum) {
			// skillIndex and skillNum are not used by this button.
			iconTex.ItemIcon(iconIndex);
			cooltimeSpr.enabled = false;
			cooltimeLab.enabled = false;
			reserveObj.SetActive(false);
		}

		public void InvalidateCooltime(SkillCooltimeInfo sci) {
			// The label rounds up whole seconds: curTime 2.4 gives 2 + 1 = "3". The fill is
			// curTime times invMaxTime, so with invMaxTime 0.25 it is 0.6.
			cooltimeLab.text = ((int)sci.curTime + 1).ToString();
			cooltimeSpr.fillAmount = sci.curTime * sci.invMaxTime;
		}

		public void SetActiveCooltime(bool active) {
			cooltimeSpr.enabled = active;
			cooltimeLab.enabled = active;
		}

		public void CooltimeRemove() {
			SetActiveCooltime(false);
		}

		public void SetActiveDebuff(DebuffType dt) {
			// Unusage
		}

		public void SetActiveReserve(bool active) {
			// isReserved mirrors the badge so callers can query the reserve state without touching
			// the UI.
			isReserved = active;
			reserveObj.SetActive(active);
		}

		public void InvalidateReserve(int num) {
			reserveLab.text = num.ToString();
		}
	}
}
