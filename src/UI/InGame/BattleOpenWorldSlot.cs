/*
 * Drives the open-world battle HUD. Init binds the sub-slots in a fixed order: target bar,
 * minimap, top buttons, revive, hero, combo state and reward, then the hit animation. Update
 * follows the targeted monster's HP and re-runs Invalidate_Boss every three seconds while the last
 * refresh left curBossData set. The boss button shows the time until the boss appears, or the time
 * left while it is active. Travel buttons reset targeting, set MultiManager.openworldAutoMove and
 * then ask SceneManager to travel.
 */
namespace UI.InGame {
	using UnityEngine;

	using System.Collections;

	public class BattleOpenWorldSlot : MonoBehaviour {
		private Animation hitAnim;
		/// <summary>
		/// Handle of the running hide coroutine, kept so a new hit or an explicit stop can cancel
		/// it.
		/// </summary>
		private IEnumerator hitAnimIenum;

		private GameObject targetSlotObj;
		private UISliderExtention targetGaugeSli;
		private UILabel targetGaugeLab;
		private UILabel targetNameLab;

		private MonsterController targetedMonster;
		private bool onTargeted;

		private GameObject buttonObj;

		private UILabel minimapNameLab;

		private UISprite newSpr;

		private UISprite bossIconSpr;
		private UILabel bossTimeLab;
		private GameObject bossMoveBtnObj;
		private UILabel bossMoveLab;

		/// <summary>
		/// Both are filled by Invalidate_Boss through out parameters; Update uses curBossData being
		/// non-null to decide whether to keep refreshing.
		/// </summary>
		private bool curProgress;
		private DungeonMonsterInfoData curBossData;
		/// <summary>
		/// Time.time after which the boss display is next refreshed.
		/// </summary>
		private float bossTimer;

		private readonly float BOSS_INVALIDATE_INTERVAL = 3;

		private readonly string BLUE_BOSS_SPRITENAME = "ui_icon_openworldboss_001";
		private readonly string RED_BOSS_SPRITENAME = "ui_icon_openworldboss_002";
		private readonly string OFF_BOSS_SPRITENAME = "ui_icon_openworldboss_off";

		private readonly string BLUE_BOSS_SPRITENAME1 = "ui_icon_openworldboss_001_1";
		private readonly string RED_BOSS_SPRITENAME1 = "ui_icon_openworldboss_002_1";
		private readonly string OFF_BOSS_SPRITENAME1 = "ui_icon_openworldboss_off_1";

		private readonly Color BOSS_MOVE_ENABLE_COLOR = new Color(0.0f, 1.0f, 0.5019608f);
		private readonly Color BOSS_MOVE_DISABLE_COLOR = new Color(0.2f, 0.4f, 0.29803923f);
		private readonly Color BOSS_TIME_ENABLE_COLOR = new Color(1.0f, 0.16470589f, 0.0f);

		private int bossMonsterIndex = 12666;

		public BattleMinimapSlot minimapSlot { get; private set; }

		public BattleReviveSlot reviveSlot { get; private set; }

		public BattleOpenWorldHeroSlot heroSlot { get; private set; }

		public BattleComboStateSlot comboStateSlot { get; private set; }

		public BattleOpenworldRewardSlot rewardSlot { get; private set; }

		public void Init() {
			Init_Target();
			// Must run before Init_Button, because Init_Button calls Invalidate_Minimap, which
			// reads minimapSlot.onMinimap.
			Init_Minimap();
			Init_Button();
			Init_Revive();
			Init_Hero();
			Init_ComboState();
			Init_Reward();

			hitAnim = transform.Find("CenterAnchor/HitAnim").GetComponent<Animation>();
		}

		public void PlayHitAnimation() {
			// Cancels the pending hide from an earlier hit. Without this, that coroutine would
			// switch off the animation before this hit's 0.3 s were up.
			if (hitAnimIenum != null) {
				StopCoroutine(hitAnimIenum);
			}

			hitAnim.gameObject.SetActive(true);
			hitAnim.Play();

			hitAnimIenum = C_PlayHitAnimation();
			StartCoroutine(hitAnimIenum);
		}

		private IEnumerator C_PlayHitAnimation() {
			yield return new WaitForSeconds(.3f);
			hitAnim.gameObject.SetActive(false);
		}

		public void StopHitAnimation() {
			if (hitAnimIenum != null) {
				StopCoroutine(hitAnimIenum);
			}

			hitAnim.gameObject.SetActive(false);
		}

		#region Update
		void Update() {
			if (onTargeted) {
				// A lost or dead target closes the bar; the early return also skips the boss
				// refresh for this frame.
				if (targetedMonster == null || targetedMonster.IsDie) {
					SetActive_Target(false);
					return;
				}

				// Writes the slider and the "cur/max" text only when the ratio changed, instead of
				// formatting the label every frame.
				if (targetGaugeSli.value != (float)targetedMonster.damageCont.CurHpRatio) {
					targetGaugeSli.value = (float)targetedMonster.damageCont.CurHpRatio;
					targetGaugeLab.text = string.Format("{0:n0}/{1:n0}", targetedMonster.damageCont.CurHp, targetedMonster.damageCont.MaxHp);
				}
			}

			if (curBossData != null && Time.time > bossTimer) {
				// Sets the next refresh three seconds ahead before refreshing, so the countdown
				// text updates at that interval rather than every frame.
				bossTimer = Time.time + BOSS_INVALIDATE_INTERVAL;

				Invalidate_Boss();
			}
		}
		#endregion

		#region Target
		private void Init_Target() {
			Transform targetTrans = transform.Find("TopAnchor/TargetSlot");
			targetSlotObj = targetTrans.gameObject;
			targetGaugeSli = targetTrans.Find("Gauge/Bar").GetComponent<UISliderExtention>();
			targetGaugeLab = targetTrans.Find("Gauge/Label").GetComponent<UILabel>();
			targetNameLab = targetTrans.Find("Name").GetComponent<UILabel>();
		}

		/// <summary>
		/// When active is true, mc must be non-null because its monster name is read. Deactivating
		/// keeps targetedMonster, but Update stops reading it once onTargeted is false.
		/// </summary>
		public void SetActive_Target(bool active, MonsterController mc = null) {
			onTargeted = active;
			targetSlotObj.SetActive(active);

			if (active) {
				targetNameLab.text = LocalizationData.Instance.GetWord(mc.monster.nameCode);
				targetedMonster = mc;
			}
		}
		#endregion

		#region Minimap
		private void Init_Minimap() {
			minimapSlot = transform.Find("TopAnchor/Minimap").GetComponent<BattleMinimapSlot>();
			minimapSlot.Init();
		}
		#endregion

		#region Button
		private void Init_Button() {
			Transform trans = transform;
			buttonObj = trans.Find("TopAnchor/Button").gameObject;
			minimapNameLab = trans.Find("TopAnchor/Button/MinimapBtn/Label").GetComponent<UILabel>();
			newSpr = trans.Find("TopAnchor/Button/InvenBtn/New").GetComponent<UISprite>();

			bossIconSpr = trans.Find("TopAnchor/Button/BossBtn").GetComponent<UISprite>();
			bossTimeLab = trans.Find("TopAnchor/Button/BossBtn/Time/Label").GetComponent<UILabel>();
			bossMoveBtnObj = trans.Find("TopAnchor/Button/BossBtn/MoveBtn").gameObject;
			bossMoveLab = trans.Find("TopAnchor/Button/BossBtn/MoveBtn/Label").GetComponent<UILabel>();

			// Outside open world the whole button bar is hidden and no boss time is computed, so
			// curBossData stays unset and Update never refreshes it.
			if (Extensions.InGameType == E_InGameType.OpenWorld) {
				buttonObj.SetActive(true);

				Invalidate_Minimap();
				Invalidate_Boss();
			} else {
				buttonObj.SetActive(false);
			}
		}

		private void Invalidate_Minimap() {
			if (minimapSlot.onMinimap) {
				minimapNameLab.text = string.Format("{0} ▲", Extensions.GetOpenworldName());
			} else {
				minimapNameLab.text = string.Format("{0} ▼", Extensions.GetOpenworldName());
			}
		}

		private void Invalidate_Boss() {
			System.DateTime ct = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
			int hour = ct.Hour;
			int minute = ct.Minute;

			// Current time as minutes since midnight, e.g. 14:20 gives 860; the appear time below
			// is compared on the same scale.
			int curTime = hour * 60 + minute;

			int gapTime = 0;

			int apperIntendedTime = DungeonMonsterDataHelper.Instance.GetIntendedOpenWorldApperTime(out gapTime, out curProgress, out curBossData, Globals.openWorldDungeonIndex);
			if (curProgress) {
				if (Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0]) {
					// The first open-world dungeon uses the plain sprite set and any other uses
					// the "_1" set. Within each set, blue marks the matching openWorldBossIndex2
					// entry and red marks any other boss.
					bossIconSpr.spriteName = (curBossData.monsterIndex == Globals.openWorldBossIndex2[0]) ? BLUE_BOSS_SPRITENAME : RED_BOSS_SPRITENAME;
				} else {
					bossIconSpr.spriteName = (curBossData.monsterIndex == Globals.openWorldBossIndex2[1]) ? BLUE_BOSS_SPRITENAME1 : RED_BOSS_SPRITENAME1;
				}
				bossMoveBtnObj.SetActive(true);

				// The move label is dimmed in openworld_Lv4, matching BossMoveButtonClick, which
				// does nothing in that scene.
				if (NonCreateSingleton<GameManager>.Instance.CurrentScene == SceneType.openworld_Lv4) {
					bossMoveLab.color = BOSS_MOVE_DISABLE_COLOR;
				} else {
					bossMoveLab.color = BOSS_MOVE_ENABLE_COLOR;
				}
				bossTimeLab.color = BOSS_TIME_ENABLE_COLOR;

				// Remaining minutes are split into hours and minutes. With curTime 860, intended
				// time 840 and gap 60, this gives 900 - 860 = 40, shown as "00:40".
				int appearTime = apperIntendedTime + gapTime;

				int remainTime = appearTime - curTime;
				int remainMinute = remainTime / 60;
				remainTime -= remainMinute * 60;

				bossTimeLab.text = string.Format("{0:00}:{1:00}", remainMinute, remainTime);
			} else {
				if (Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0]) {
					bossIconSpr.spriteName = OFF_BOSS_SPRITENAME;
				} else {
					bossIconSpr.spriteName = OFF_BOSS_SPRITENAME1;
				}
				bossMoveBtnObj.SetActive(false);
				bossTimeLab.color = Color.white;

				// An appear time earlier than now means tomorrow. At 23:30 (1410) with intended
				// time 60, it becomes 1500, leaving 90 minutes, shown as "01:30".
				if (apperIntendedTime < curTime) {
					apperIntendedTime += (24 * 60);
				}

				int remainTime = apperIntendedTime - curTime;
				int remainMinute = remainTime / 60;
				remainTime -= remainMinute * 60;

				bossTimeLab.text = string.Format("{0:00}:{1:00}", remainMinute, remainTime);
			}
		}

		/// <summary>
		/// Showing the marker is suppressed while the inventory window is open; hiding is always
		/// applied.
		/// </summary>
		public void InvaildateNew(bool isActive = true) {
			if (isActive) {
				if (!BattleUIManager.Instance.dungeonQuestWindow.invenSlot.show) {
					newSpr.enabled = isActive;
				}
			} else {
				newSpr.enabled = isActive;
			}
		}
		#endregion

		#region Revive
		private void Init_Revive() {
			reviveSlot = transform.Find("CenterAnchor/Revive").GetComponent<BattleReviveSlot>();
			reviveSlot.Init();
		}
		#endregion

		#region Hero
		private void Init_Hero() {
			Transform trans = transform;
			heroSlot = trans.Find("TopAnchor/Hero").GetComponent<BattleOpenWorldHeroSlot>();
			heroSlot.Init();

			// The hero slot is visible only under the one-hero setting, though it is initialised
			// either way.
			if (Extensions.IsOneHeroSetting) {
				heroSlot.gameObject.SetActive(true);
			} else {
				heroSlot.gameObject.SetActive(false);
			}
		}
		#endregion

		#region ComboState
		private void Init_ComboState() {
			comboStateSlot = transform.Find("CenterAnchor/ComboState").GetComponent<BattleComboStateSlot>();
			comboStateSlot.Init();
		}
		#endregion

		#region Reward
		public void Init_Reward() {
			rewardSlot = transform.Find("CenterAnchor/Reward").GetComponent<BattleOpenworldRewardSlot>();
			rewardSlot.Init();
		}
		#endregion

		#region ButtonEvent
		public void BossButtonClick() {
			BattleUIManager.Instance.dungeonQuestWindow.bossInfoPopup.ShowWindow();
		}

		/// <summary>
		/// Each travel handler resets targeting first, then sets the auto-move destination, and
		/// only then starts the travel call.
		/// </summary>
		public void BossMoveButtonClick() {
			if (NonCreateSingleton<GameManager>.Instance.CurrentScene != SceneType.openworld_Lv4) {
				PlayerController heroCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
				heroCont.InitTargetingInOpenWorld();

				NonCreateSingleton<MultiManager>.Instance.openworldAutoMove = OpenWorldAutoMovePoint.Boss;
				SceneManager.Instance.GoOpenworldBoss();
			}
		}

		public void MinimapButtonClick() {
			// Toggles the minimap, then rewrites the button label so its arrow (▲ open, ▼ closed)
			// matches the new state.
			if (minimapSlot.onMinimap) {
				minimapSlot.SetActiveMinimap(false);
			} else {
				minimapSlot.SetActiveMinimap(true);
			}

			Invalidate_Minimap();
		}

		public void InventoryButtonClick() {
			if (BattleUIManager.Instance.dungeonQuestWindow.invenSlot.show) {
				BattleUIManager.Instance.dungeonQuestWindow.invenSlot.HideWindow();
			} else {
				// Opening the inventory clears the new-item marker first, so InvaildateNew(true)
				// will not re-show it while the window stays open.
				InvaildateNew(false);
				BattleUIManager.Instance.dungeonQuestWindow.invenSlot.ShowWindow();
			}
		}

		public void ShopButtonClick() {
			PlayerController heroCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
			heroCont.InitTargetingInOpenWorld();

			NonCreateSingleton<MultiManager>.Instance.openworldAutoMove = OpenWorldAutoMovePoint.NPC_Shop;
			SceneManager.Instance.GoOpenworldNPC();
		}

		public void HeroChangeButtonClick() {
			PlayerController heroCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
			heroCont.InitTargetingInOpenWorld();

			NonCreateSingleton<MultiManager>.Instance.openworldAutoMove = OpenWorldAutoMovePoint.NPC_HeroChange;
			SceneManager.Instance.GoOpenworldNPC();
		}

		public void QuestButtonClick() {
			TownNPCController tnc = SceneManager.Instance.SearchNPC(OpenWorldAutoMovePoint.NPC_Quest);
			// The quest NPC's GameObject name is parsed as its numeric id, and int.Parse throws if
			// the name is not a number. When every quest from that NPC is progressed, a message is
			// shown instead of travelling.
			if (AllClearQuest(int.Parse(tnc.gameObject.name))) {
				string message = string.Format(LocalizationData.Instance.GetWord(85338), Extensions.GetOpenworldName());
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(message);
			} else {
				PlayerController heroCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
				heroCont.InitTargetingInOpenWorld();

				NonCreateSingleton<MultiManager>.Instance.openworldAutoMove = OpenWorldAutoMovePoint.NPC_Quest;
				SceneManager.Instance.GoOpenworldNPC();
			}
		}

		private bool AllClearQuest(int npcId) {
			int total_quest_count = DungeonQuestDataHelper.Instance.GetTotalQuestCountFromNpcId(npcId);
			int progressed_cnt = DungeonQuestDataHelper.Instance.GetProgressedQuestCountFromNpcId(npcId);
			
			// True when the progressed count equals the total, including when both are zero.
			return total_quest_count == progressed_cnt;
		}
		#endregion

		#region ComboSkillInfo
		public void ComboInfoButtonClick() {
			BaseUIManager<PopupUIManager>.Instance.comboInfoPopup.ShowWindow(NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont().hero);
		}
		#endregion
	}
}
