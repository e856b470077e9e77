/*
 * Shows the raid boss HP bar. SetRaidBoss creates a RaidBossInfo and shows the name, icon and
 * gauge. RenewRaidBoss updates HP on the existing data, and RemoveRaidBoss or Reset clears it and
 * hides the bar. StartMent shows a speech bubble for Globals.MENT_DURATION seconds. BossTimer
 * writes the gauge text and value directly, bypassing the stored data.
 */
namespace UI.InGame {
	using UnityEngine;

	using System.Collections;

	public class BattleRaidBossSlot : MonoBehaviour {
		#region RaidBossInfo

		private class RaidBossInfo {
			public RaidBossInfo(string name, int maxHp, int index, bool isWorldBoss) {
				this.name = name;
				// A new boss starts at full health: curHp equals maxHp and the ratio is 1.
				this.maxHp = curHp = maxHp;
				this.index = index;
				this.isWorldBoss = isWorldBoss;
				this.hpRatio = 1f;
			}

			public string name { get; set; }
			public int maxHp { get; set; }
			public int curHp { get; set; }
			public float hpRatio { get; set; }
			public int index { get; set; }
			public bool isWorldBoss { get; set; }
		}

		#endregion
		private GameObject cachedObj;

		private UISliderExtention gaugeSli;
		private UILabel gaugeLab;

		private UILabel nameLab;
		private UITexture iconTex;

		private GameObject mentObj;
		private UILabel mentLab;

		private LocalizeHelper localHelper;

		private RaidBossInfo data;

		private IEnumerator mentIenum;

		public void Init() {
			Transform trans = transform;
			cachedObj = trans.Find("Top/RaidBoss").gameObject;
			gaugeSli = trans.Find("Top/RaidBoss/Gauge/Bar").GetComponent<UISliderExtention>();
			gaugeLab = trans.Find("Top/RaidBoss/Gauge/Label").GetComponent<UILabel>();

			nameLab = trans.Find("Top/RaidBoss/Back/Name").GetComponent<UILabel>();
			iconTex = trans.Find("Top/RaidBoss/Profile/Icon").GetComponent<UITexture>();

			mentObj = trans.Find("Top/RaidBoss/Ment").gameObject;
			mentLab = trans.Find("Top/RaidBoss/Ment/Label").GetComponent<UILabel>();

			localHelper = GetComponent<LocalizeHelper>();
			localHelper.Localize();
		}

		public void StartMent(string ment) {
			mentLab.text = ment;
			mentObj.SetActive(true);

			mentIenum = C_PlayMent();
			// The handle is kept so StopMent can cancel the hide coroutine; StopMent leaves the
			// bubble's visibility unchanged.
			StartCoroutine(mentIenum);
		}

		public void StopMent() {
			if (mentIenum != null) {
				StopCoroutine(mentIenum);
			}
		}

		private IEnumerator C_PlayMent() {
			yield return new WaitForSeconds(Globals.MENT_DURATION);
			mentObj.SetActive(false);
		}

		public void Reset() {
			data = null;
			cachedObj.SetActive(false);
		}

		public void SetRaidBoss(string name, int maxHp, int index, bool isWorldBoss = false) {
			// 새로운 레이드 보스 지정
			data = new RaidBossInfo(name, maxHp, index, isWorldBoss);
			Invalidate(true);
		}

		public void RemoveRaidBoss() {
			// 지정된 레이드 보스 제거
			data = null;
			Invalidate(false);
		}

		public void RenewRaidBoss(int curHp, float ratio) {
			// Updates before any SetRaidBoss, or after removal, are ignored.
			if (data == null) {
				return;
			}

			data.curHp = curHp;
			data.hpRatio = ratio;

			Invalidate(false);
		}

		public void InvalidateRaidBossName() {
			if (data == null) {
				return;
			}

			// Localized word 0 is used as a format string filled with the current step, then
			// appended in red after the boss name.
			string stage = string.Format(localHelper.GetWord(0), SceneManager.Instance.instantStep); // 스테이지
			nameLab.text = string.Format("{0} [ff0000][{1}][-]", data.name, stage);
		}

		private void Invalidate(bool isSet = false) {
			if (data != null) {
				// Name, icon and visibility are written only when a boss is newly set; HP updates
				// touch only the gauge.
				if (isSet) {
					nameLab.text = data.name;
					iconTex.ItemIcon(data.index);
					cachedObj.SetActive(true);
				}

				// For a world boss the text is hidden, and the slider shows dungeonInfo.curBossHP
				// divided by TOTAL_WORLDBOSS_DURATION instead of the stored ratio. Otherwise the
				// text reads "cur / max", e.g. "3500 / 10000".
				if (data.isWorldBoss) {
					gaugeLab.enabled = false;
				} else {
					gaugeLab.text = string.Format("{0} / {1}", data.curHp, data.maxHp);
				}

				if (data.isWorldBoss) {
					gaugeSli.value = (float)NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP / (float)Globals.TOTAL_WORLDBOSS_DURATION;
				} else {
					gaugeSli.value = data.hpRatio;
				}
			} else {
				cachedObj.SetActive(false);
			}
		}

		public void BossTimer(string time, float ratio) {
			gaugeLab.text = time;
			gaugeSli.value = ratio;
		}
	}
}
