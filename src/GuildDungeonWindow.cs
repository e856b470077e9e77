/*
 * Runs the guild dungeon window. GuildInit does one-time setup: it runs Init, finds the dungeon
 * helper and subscribes to GuildData.isExit. ShowUI calls it, registers CloseEvent with
 * GameManager, redraws and activates the window. CloseEvent destroys the dungeon UI and reopens
 * the guild window when a GuildUIManager instance exists.
 */
using System;
using Shared;
using Shared.Common;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;
using UniRx;

public class GuildDungeonWindow : Team6
{
	private GuildDungeonHelper guilddungeon;
	private LocalizeHelper localHelper;

	bool init;

	void GuildInit()
	{
		if (init) {
			return;
		}
		init = true;

		Init();

		Transform trans = transform;

		guilddungeon = trans.Find("Dungeon").GetComponent<GuildDungeonHelper>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();

		// A reactive property sends its current value on subscribe, so if isExit is already true
		// the exit popup appears immediately.
		GuildData.Instance.isExit.Subscribe(UpdateExitGuild).AddTo(this);
	}

	public void ShowUI()
	{
		GuildInit();
		NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);

		Invalidate();

		// guilddungeon.Invaildate runs after the window's own Invalidate, while the object is
		// still inactive.
		guilddungeon.Invaildate();

		base.gameObject.SetActive(true);
	}

	private void CloseEvent()
	{
		BaseUIManager<GuildDungeonUIManager>.Instance.DestroyUI();

		if (BaseUIManager<GuildUIManager>.IsInstance) {
			BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow();
		}
	}

	private void UpdateExitGuild(bool isExit)
	{
		if (!isExit) {
			return;
		}
		PopupData popupData = LocalizationData.Instance.GetPopupWord(83098);
		string info = string.Format(popupData.info, GuildData.Instance.guildInfoData.name);
		// On confirm, a player inside the guild town leaves through MultiManager and the lobby
		// town scene loads; otherwise only the shortcut UI is torn down and the notice refreshed.
		BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, info, popupData.pivot, () => {
			if (BaseUIManager<GuildTownUIManager>.IsInstance) {
				NonCreateSingleton<MultiManager>.Instance.GuildTownExit(true);

				LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple, null);
				Globals.isTown = true;
			}
			else {
				Extensions.DestroyUIForGoShortcut();
				TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
			}
		});
	}

	#region Buttons

	public void CloseButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	public void HelpButton()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73048);
	}

	public void HeroChangeButton()
	{
		// BackUI is passed false here, unlike CloseButton, and then the window hides itself before
		// the hero UI opens with argument 3.
		NonCreateSingleton<GameManager>.Instance.BackUI(false);
		gameObject.SetActive(false);
		BaseUIManager<HeroUIManager>.Instance.window.ShowUI(3);
	}

	#endregion
}
