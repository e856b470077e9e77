using System.Collections.Generic;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

// The world boss lobby: the boss and its remaining hp, and the damage ranking.
public class WorldBossWindow : MonoBehaviour
{
	public CUIListView rankListView;

	private bool isAwake;
	private UILabel bossNameLab;
	private UISlider bossHpSli;
	private UILabel bossHpLab;
	private WorldBossRankSlot myRankSlot;

	private List<WorldBossRankInfo> rankList = new List<WorldBossRankInfo>();
	private Monster boss;

	/// <summary>
	/// ShowWindow calls Awake directly because an inactive object has not run it yet; the flag
	/// keeps setup to one run.
	/// </summary>
	private void Awake()
	{
		if (isAwake)
			return;
		isAwake = true;

		Transform t = transform;
		bossNameLab = t.Find("Boss/Name").GetComponent<UILabel>();
		bossHpSli = t.Find("Boss/Hp").GetComponent<UISlider>();
		bossHpLab = t.Find("Boss/Hp/Label").GetComponent<UILabel>();
		myRankSlot = t.Find("MyRank").GetComponent<WorldBossRankSlot>();

		rankListView.OnUpdateItem = OnUpdateRank;
		rankListView.OnGetItemCount = OnGetRankCount;

		GetComponent<LocalizeHelper>().Localize();
	}

	public void ShowWindow()
	{
		Awake();

		Protocol.WorldBossInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			// On failure the window stays closed and nothing is pushed onto the UI stack.
			if (!isSuccess)
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
				return;
			}

			NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
			NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
			gameObject.SetActive(true);

			// The dungeon id in "1" must be in dungeonInstantDic, and its boss in monsterDic, or
			// the lookup throws.
			DungeonInfo dungeon = DungeonDataHelper.Instance.dungeonInstantDic[sfsObject.GetInt("1")];
			// "2" is the current boss hp, stored on the shared dungeon info that Invalidate and
			// the battle start read.
			dungeon.curBossHP = sfsObject.GetInt("2");
			NonCreateSingleton<GameManager>.Instance.dungeonInfo = dungeon;
			boss = MonsterDataHelper.Instance.monsterDic[dungeon.bossId];

			rankList.Clear();
			// "3" replaces the whole ranking.
			ISFSArray ranks = sfsObject.GetSFSArray("3");
			for (int i = 0; i < ranks.Count; i++)
				rankList.Add(ToRankInfo(ranks.GetSFSObject(i)));

			// "4" is the player's own row; the slot is hidden when it is absent.
			myRankSlot.gameObject.SetActive(sfsObject.ContainsKey("4"));
			if (sfsObject.ContainsKey("4"))
				myRankSlot.RenewSlot(ToRankInfo(sfsObject.GetSFSObject("4")));

			// Needs boss and GameManager.dungeonInfo, both set above.
			Invalidate();
			RenderMonster();
		});
	}

	/// <summary>
	/// Keys "1" to "10" map in order to the fields below.
	/// </summary>
	private WorldBossRankInfo ToRankInfo(ISFSObject obj)
	{
		WorldBossRankInfo info = new WorldBossRankInfo();
		info.uid = obj.GetInt("1");
		info.rank = obj.GetInt("2");
		info.level = obj.GetInt("3");
		info.userName = obj.GetUtfString("4");
		info.score = obj.GetInt("5");
		info.heroId = obj.GetInt("6");
		info.heroLevel = obj.GetInt("7");
		info.heroGrade = obj.GetInt("8");
		info.heroTranscend = obj.GetInt("9");
		info.heroStrength = obj.GetInt("10");
		return info;
	}

	private void Invalidate()
	{
		DungeonInfo dungeon = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
		bossNameLab.text = LocalizationData.Instance.GetWord(boss.nameCode);
		bossHpSli.value = dungeon.BossRatio;
		// n0 groups thousands in the current culture, e.g. 1234567 as "1,234,567".
		bossHpLab.text = string.Format("{0:n0}/{1:n0}", dungeon.curBossHP, dungeon.BossHp);
		rankListView.Init(true);
	}

	public void RenderMonster()
	{
		NonCreateSingleton<GameManager>.Instance.RenderMonster(boss.prefabName);
	}

	// The fight with the team on the hero screen's current line-up; the server's "c" is the
	// random-table index that the end (110) echoes back.
	public void BattleStartButtonClick()
	{
		// When CheckNobody is true for WorldBoss, only a message shows and no request is sent.
		if (Extensions.CheckNobody(E_InGameType.WorldBoss))
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83054);
			return;
		}

		DungeonInfo dungeon = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
		ISFSObject sendData = SFSObject.NewInstance();
		sendData.PutInt("1", dungeon.ID);
		Protocol.StartWorldBossBattle.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if (!isSuccess)
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
				return;
			}

			// Without "c" the previous randomIndex stays.
			if (sfsObject.ContainsKey("c"))
				NonCreateSingleton<GameManager>.Instance.randomIndex = sfsObject.GetInt("c");

			NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;
			TownUIManager.Instance.DestotryUI();
			// Group counts from 1 and the index from 0: group 1 gives index 0.
			MonsterGroupType.index = dungeon.Group - 1;
			LoadingManager.Load(dungeon.Map);
		});
	}

	// The hero screen comes back to this window (HeroWindow) when it closes.
	public void HeroChangeButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(false);
		gameObject.SetActive(false);
		BaseUIManager<HeroUIManager>.Instance.window.ShowUI(GameDataManager.Instance.userInfo.teamIndex);
	}

	private void OnUpdateRank(int index, GameObject go)
	{
		go.GetComponent<WorldBossRankSlot>().RenewSlot(rankList[index]);
	}

	private int OnGetRankCount()
	{
		return rankList.Count;
	}

	private void CloseEvent()
	{
		// Removes the rendered boss before the window is destroyed.
		NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();
		BaseUIManager<WorldBossUIManager>.Instance.DestroyUI();
	}
}
