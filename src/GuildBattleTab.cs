/*
 * Shows the guild battle tab, comparing the player's guild with the matched enemy guild and the
 * remaining battle entries, and starts a guild battle from its button. Invalidate takes the battle
 * data from GuildData and draws both sides; the button then relies on that stored data for the
 * entry count and the enemy id. A successful start request loads the enemy player data, tears down
 * the guild and town UIs and loads the guild battle dungeon map.
 */
using Script.Data.Enum;
using SealServerCommon.DataWraper.BattleInfo;
using Sfs2X.Entities.Data;
using UnityEngine;

public class GuildBattleTab : MonoBehaviour
{
	private LocalizeHelper localHelper;

	private UITexture allyIconTex;

	private UILabel allyLevelLab;

	private UILabel allyName;

	private UILabel allyScore;

	private UITexture enemyIconTex;

	private UILabel enemyLevelLab;

	private UILabel enemyName;

	private UILabel enemyScore;

	private UILabel enterLab;

	private bool isInit;

	/// <summary>
	/// Replaced by GuildData's battle data on each Invalidate; until then the button sees this
	/// default instance.
	/// </summary>
	private GuildBattleData guildBattleData = new GuildBattleData();

	public void Init()
	{
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		Transform transform = base.transform.Find("Ally");
		this.allyIconTex = transform.Find("Texture").GetComponent<UITexture>();
		this.allyLevelLab = transform.Find("Level").GetComponent<UILabel>();
		this.allyName = transform.Find("Name").GetComponent<UILabel>();
		this.allyScore = transform.Find("Score").GetComponent<UILabel>();
		transform = base.transform.Find("Enemy");
		this.enemyIconTex = transform.Find("Texture").GetComponent<UITexture>();
		this.enemyLevelLab = transform.Find("Level").GetComponent<UILabel>();
		this.enemyName = transform.Find("Name").GetComponent<UILabel>();
		this.enemyScore = transform.Find("Score").GetComponent<UILabel>();
		this.enterLab = base.transform.Find("Button/Label").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void Invalidate()
	{
		this.Init();
		this.guildBattleData = GuildData.Instance.guildBattleData;
		base.gameObject.SetActive(true);
		this.allyIconTex.ItemIcon("Guild" + GuildData.Instance.guildInfoData.emblemId);
		this.allyLevelLab.text = string.Format("Lv.{0}", GuildData.Instance.guildInfoData.level);
		this.allyName.text = GuildData.Instance.guildInfoData.name;
		// Each side reads as wins with localized word 0, a space, then losses with localized word
		// 1.
		this.allyScore.text = string.Format("{0}{1} {2}{3}", new object[]
		{
			GuildData.Instance.guildInfoData.win,
			this.localHelper.GetWord(0),
			GuildData.Instance.guildInfoData.lose,
			this.localHelper.GetWord(1)
		});
		this.enemyIconTex.ItemIcon("Guild" + this.guildBattleData.enemyEmblemId);
		this.enemyLevelLab.text = string.Format("Lv.{0}", this.guildBattleData.enemyLevel);
		this.enemyName.text = this.guildBattleData.enemyName;
		this.enemyScore.text = string.Format("{0}{1} {2}{3}", new object[]
		{
			this.guildBattleData.enemyWin,
			this.localHelper.GetWord(0),
			this.guildBattleData.enemyLose,
			this.localHelper.GetWord(1)
		});
		int @int = BasisType.GUILD_BATTLE_PLAY_MAX.GetInt(-1);
		// Shows remaining entries over the maximum: with a maximum of 3 and 1 battle played, the
		// label ends in (2/3).
		this.enterLab.text = string.Format("{0}({1}/{2})", this.localHelper.GetWord(2), @int - this.guildBattleData.battleCount, @int);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void GuildBattleButton()
	{
		if (GuildData.Instance.IsExitGuild())
		{
			return;
		}
		if (!GuildData.Instance.isMatching)
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83102);
			return;
		}
		// Checks run in order: still in a guild, a match exists, entries left, then the
		// GuildBattle nobody check; each failure stops before the request, and all but the first
		// show a message here.
		if (this.guildBattleData.battleCount == BasisType.GUILD_BATTLE_PLAY_MAX.GetInt(-1))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83097);
			return;
		}
		if (E_InGameType.GuildBattle.CheckNobody(0))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83071);
			return;
		}
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutInt("1", this.guildBattleData.enemyId);
		Protocol.StartGuildBattle.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				TeamBuffDataHelper.Instance.CheckTeamBuff(-1);
				CombinationBuffDataHelper.Instance.CheckHeroCollection();
				PVPUserDataObject pvpuserDataObject = new PVPUserDataObject();
				// Enemy player data arrives under key 6 and is stored as the enemy user before the
				// scene change.
				pvpuserDataObject.Parse(sfsObject.GetSFSObject("6"));
				GameDataManager.Instance.enemyUser.SetPvPUser(pvpuserDataObject);
				this.StartGuildBattleComplete();
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	private void StartGuildBattleComplete()
	{
		// Order matters: the guild town is exited and the dungeon info set before
		// LoadingManager.Load reads its Map, and the three UIs are destroyed before the new map
		// loads.
		NonCreateSingleton<MultiManager>.Instance.GuildTownExit(false);
		NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;
		NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57800];
		BaseUIManager<GuildTownUIManager>.Instance.DestroyUI();
		BaseUIManager<GuildUIManager>.Instance.DestroyUI();
		TownUIManager.Instance.DestotryUI();
		LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map, LoaingType.Basic, null);
	}
}
