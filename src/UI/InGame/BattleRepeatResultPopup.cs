/*
 * Shows the repeat-battle summary window in two modes. With isResult false it pauses time and
 * offers a stop button; with isResult true it offers an OK button. ShowWindow registers CloseEvent
 * with GameManager's UI stack, and closing goes through GameManager.BackUI. The window lists the
 * heroes of team 2 and shows points and the win/loss tally.
 */
namespace UI.InGame {
	using UnityEngine;


	public class BattleRepeatResultPopup : MonoBehaviour {
		private UnitIcon[] heroIcons = new UnitIcon[3];

		private UILabel obtainPointLab;
		private UILabel totalPointLab;
		private UILabel ratioLab;

		private GameObject windowObj;
		private GameObject stopBtnObj;
		private GameObject okBtnObj;

		private LocalizeHelper localHelper;

		private bool result;

		private static System.Action<bool> bps;

		public void Init() {
			Transform trans = transform;
			for (int i = 0; i < 3; i++) {
				heroIcons[i] = trans.Find(string.Format("Window/Hero/Grid/{0}", i)).GetComponent<UnitIcon>();
			}

			obtainPointLab = trans.Find("Window/Point/ObtainPoint").GetComponent<UILabel>();
			totalPointLab = trans.Find("Window/Point/TotalPoint").GetComponent<UILabel>();
			ratioLab = trans.Find("Window/Point/Ratio").GetComponent<UILabel>();

			windowObj = trans.Find("Window").gameObject;
			stopBtnObj = trans.Find("Window/Button/StopBtn").gameObject;
			okBtnObj = trans.Find("Window/Button/OkBtn").gameObject;

			localHelper = GetComponent<LocalizeHelper>();
			localHelper.Localize();
		}

		public void ShowWindow(bool isResult) {
			// Registering CloseEvent here is what lets BackUI in the button handlers hide the
			// window and restore game speed.
			NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
			windowObj.SetActive(true);

			result = isResult;
			if (!isResult) {
				// Time is frozen only in the stop-confirmation mode; CloseEvent undoes it through
				// RenewGameSpeed.
				Extensions.ChangeTimeScaleZero();
			}

			Invalidate();
		}

		private void Invalidate() {
			stopBtnObj.SetActive(!result);
			okBtnObj.SetActive(result);

			// Team 2's hero list indexes the three heroIcons, so it must hold at most three
			// entries. A slot whose hero lookup returns null gets its icon hidden.
			for (int i = 0; i < GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList.Length; i++) {
				Hero hero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList[i]);
				if (hero == null) {
					heroIcons[i].gameObject.SetActive(false);
				} else {
					heroIcons[i].gameObject.SetActive(true);
					heroIcons[i].SetHeroIcon(hero);
				}
			}

			obtainPointLab.text = string.Format("[E5BF7F]{0}:[-] {1}", localHelper.GetWord(0), NonCreateSingleton<GameManager>.Instance.repeatObtainPoint);
			totalPointLab.text = string.Format("[E5BF7F]{0}:[-] {1}", localHelper.GetWord(1), GameDataManager.Instance.myBattlePoint);
			// Shows wins and losses, each followed by its localized unit word.
			ratioLab.text = string.Format("[E5BF7F]{0}:[-] {1}{2} {3}{4}", localHelper.GetWord(2), NonCreateSingleton<GameManager>.Instance.repeatBattleWin, LocalizationData.Instance.GetWord(84383), NonCreateSingleton<GameManager>.Instance.repeatBattleLose, LocalizationData.Instance.GetWord(84384));        // 승, 패
		}

		private void CloseEvent() {
			NonCreateSingleton<GameManager>.Instance.RenewGameSpeed(true);

			windowObj.SetActive(false);
		}

		public void CloseButtonClick() {
			NonCreateSingleton<GameManager>.Instance.BackUI(true);
		}

		public void StopButtonClick() {
			// Asks for confirmation first. On yes it stops the repeat, refreshes the battle button
			// slot, flags the result popup to be shown, and closes this window through BackUI.
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(84931, (isYes) => { // 반복 전투를 즉시 종료하겠습니까?
				if (isYes) {
					NonCreateSingleton<GameManager>.Instance.StopStageRepeat(false, GameManager.AutoRepeatStopType.None);
					BattleUIManager.Instance.battleWindow.buttonSlot.Invalidate();
					NonCreateSingleton<GameManager>.Instance.showRepeatResultPopup = true;
					NonCreateSingleton<GameManager>.Instance.BackUI(true);
				}
			}, 0);
		}
	}
}
