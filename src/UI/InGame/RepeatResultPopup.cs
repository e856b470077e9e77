/*
 * Popup that summarizes repeat battle runs: the energy spent, the heroes taking part and the
 * rewards gathered so far. Init caches the widgets and must run first. ShowPopup hands CloseEvent
 * to GameManager.AddUI, and the close paths here all go through BackUI rather than hiding the
 * window directly. With isResult false the popup opens mid-run, so it sets the time scale to zero
 * and shows the Stop button; with true it shows the OK button.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Script.Data.Enum;
using UI.Helper;

namespace UI.InGame
{
	public class RepeatResultPopup : MonoBehaviour
	{
		private GameObject windowObj;

		private UISprite enegyIcon;
		private UILabel enegyLab;

		private ResultHeroIconHelper[] heroHelper = new ResultHeroIconHelper[3];
		private UIGrid heroGrid;

		private UIGrid rewardGrid;
		private RewardIconHelper[] rewardHelper = new RewardIconHelper[4];

		private GameObject stopBtnObj;
		private GameObject okBtnObj;

		private LocalizeHelper localHelper;

		public void Init()
		{
			var trans = transform.Find("Window");
			windowObj = trans.gameObject;

			enegyIcon = trans.Find("Enegy/Icon").GetComponent<UISprite>();
			enegyLab = trans.Find("Enegy/Count").GetComponent<UILabel>();

			heroGrid = trans.Find("Hero/HeroGrid").GetComponent<UIGrid>();
			for (int i = 0; i < 3; i++)
			{
				heroHelper[i] = trans.Find(string.Format("Hero/HeroGrid/{0}", i)).GetComponent<ResultHeroIconHelper>();
				heroHelper[i].Init();
			}

			rewardGrid = trans.Find("Reward/RewardGrid").GetComponent<UIGrid>();
			for (int i = 0; i < 4; i++)
			{
				rewardHelper[i] = trans.Find(string.Format("Reward/RewardGrid/{0}", i)).GetComponent<RewardIconHelper>();
				rewardHelper[i].Init();
			}

			stopBtnObj = trans.Find("Button/StopBtn").gameObject;
			okBtnObj = trans.Find("Button/OkBtn").gameObject;

			localHelper = GetComponent<LocalizeHelper>();
			localHelper.Localize();
		}

		public void ShowPopup(bool isResult)
		{
			// CloseEvent is registered before the window is shown; it restores game speed and
			// hides the window.
			GameManager.Instance.AddUI(CloseEvent, false);
			if (!isResult)
			{
				Extensions.ChangeTimeScaleZero();
			}
			stopBtnObj.SetActive(!isResult);
			okBtnObj.SetActive(isResult);
			windowObj.SetActive(true);

			Invalidate();
		}

		public void HidePopup()
		{
			GameManager.Instance.BackUI();
		}

		private void CloseEvent()
		{
			// Restores game speed, which ShowPopup set to zero when opened mid-run.
			GameManager.Instance.RenewGameSpeed(true);
			windowObj.SetActive(false);
		}

		private void Invalidate()
		{
			// Stage runs show the carrot icon and the stage ticket cost, and other runs show the
			// clover icon and the dungeon ticket cost. MakePixelPerfect resizes the sprite after
			// its name changes.
			enegyIcon.spriteName = Extensions.InGameType == E_InGameType.Stage ? "ui_icon_money_carrot" : "ui_icon_money_clover";
			enegyIcon.MakePixelPerfect();
			int ticket = Extensions.InGameType == E_InGameType.Stage ? GameManager.Instance.stage.Ticket : GameManager.Instance.dungeonInfo.Ticket;
			// Energy spent is runs times cost per run; 5 runs at 6 each show "X30".
			enegyLab.text = string.Format("X{0}", GameManager.Instance.curRepeatCount * ticket);

			// All three hero slots are hidden first, and then only non-null heroes up to
			// GetHeroCount are shown.
			for (int i = 0; i < 3; i++)
			{
				heroHelper[i].gameObject.SetActive(false);
			}

			int heroCount = Extensions.GetHeroCount();
			for (int i = 0; i < heroCount; i++)
			{
				Hero hero = Extensions.GetIngameHero(i);
				if (hero == null)
				{
					heroHelper[i].gameObject.SetActive(false);
				}
				else
				{
					heroHelper[i].gameObject.SetActive(true);
					heroHelper[i].InvalidateWithRepeat(hero);
				}
			}

			// The grid is re-enabled and repositioned after the slot visibility changes.
			heroGrid.enabled = true;
			heroGrid.Reposition();

			for (int i = 0; i < 4; i++)
			{
				rewardHelper[i].gameObject.SetActive(false);
			}

			Reward reward = null;
			if (Extensions.InGameType == E_InGameType.Stage)
			{
				reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Stage, Extensions.GetStageIndex(), 0);
			}
			else if (Extensions.InGameType == E_InGameType.Weekly)
			{
				reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.WeeklyDungeon, GameManager.Instance.dungeonInfo.ID, 0);
			}
			else if (Extensions.InGameType == E_InGameType.InfiniteTower)
			{
				reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.InfinityTower, GameManager.Instance.dungeonInfo.ID, 1);
			}

			List<GameManager.RepeatReward> list = GameManager.Instance.repeatRewardList;
			for (int i = 0; i < list.Count; i++)
			{
				GameManager.RepeatReward data = list[i];
				// Only the first four repeat rewards get a slot; any further ones are not shown.
				if (i < rewardHelper.Length)
				{
					rewardHelper[i].Invalidate(data.reward, data.count);
					rewardHelper[i].gameObject.SetActive(true);
				}
			}

			rewardGrid.enabled = true;
			rewardGrid.Reposition();
		}

		public void CloseButtonClick()
		{
			GameManager.Instance.BackUI();
		}

		public void StopButtonClick()
		{
			// Asks for confirmation; on yes it stops the repeat, refreshes the battle button slot,
			// sets showRepeatResultPopup and closes this popup through BackUI. On no, nothing
			// changes.
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(84931, (bool isYes) =>
			{
				if (isYes)
				{
					GameManager.Instance.StopStageRepeat(false);
					BattleUIManager.Instance.battleWindow.buttonSlot.Invalidate();
					GameManager.Instance.showRepeatResultPopup = true;
					GameManager.Instance.BackUI();
				}
			});
		}
	}
}
