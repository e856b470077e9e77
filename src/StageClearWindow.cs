/*
 * Runs the result screen shown after a battle or dungeon ends, and reports the outcome. Init
 * caches the child widgets under "Window", and every Invalidate_* method depends on those
 * references. SendGameResult sends the result once through a callback, chosen by game type.
 * ShowWindow starts a coroutine that closes detail and chat UIs, waits three seconds, and redraws
 * each section for the current game type. It then updates missions and quests and, while stage
 * repeat is on, presses Redo after REPEAT_INTERVAL. The resultSended and show flags block
 * duplicate reports, and HideWindow clears both.
 */
using Script.Data;
using UnityEngine;
using System.Collections;
using SealServerCommon.DataWraper;

public class StageClearWindow : MonoBehaviour
{
	#region Prefab에서 연결하는 변수들

	GameObject windowObj;
	
	LocalizeHelper localHelper;

	#endregion

	/// <summary>
	/// Makes sure SendGameResult reports only once. Only HideWindow sets it back to false.
	/// </summary>
	public bool resultSended;

	/// <summary>
	/// Public reward holder that this class never reads or writes.
	/// </summary>
	public SealServerCommon.DataWraper.SystemData.ClearStageRewardDataObject rewardObject;
		
	// Use this for initialization
	public void Init () 
	{
		// Every Init_* below looks up children by path under this component's transform, so the
		// prefab's hierarchy names must match these strings exactly.
		windowObj = transform.Find("Window").gameObject;
		
		// Init must run before ShowWindow: the Invalidate_* methods use the references cached here
		// with no null checks.
		Init_Hero();
		Init_SystemLevel();
		Init_Boss();
		
		Init_Reward();
		Init_Title();
		Init_Button();
		
		Init_Top();
		Init_Star();
		Init_Battle();
		Init_Damage();
		
		// localHelper is cached here and used later by the Invalidate_* methods for localized
		// button, level and PVP texts.
		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
		
		// Both section headers are written after Localize() has run.
		transform.Find("Window/Hero/Label").GetComponent<UILabel>().text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", LocalizationData.Instance.GetWord(84003));
		transform.Find("Window/Reward/Label").GetComponent<UILabel>().text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", LocalizationData.Instance.GetWord(84067));
	}
	
	/// <summary>
	/// 결과 보고(보상도 받아옴)
	/// </summary>
	/// <param name="isClear">Is clear.</param>
	public void SendGameResult(bool isClear)
	{
		// Guard against a second report for the same battle, for example when both a clear and a
		// timeout path call this.
		if(resultSended == true)
		{
			return;
		}
		
		// The flag is set before the visibility check below, so a call made while this window or
		// the stage-fail window is shown still uses up the single send until HideWindow runs.
		resultSended = true;
		
		if(show == true || BattleUIManager.Instance.stageFailWindow.show == true)
		{
			return;
		}
		
		// Game-specific end requests are issued only from inside the callback given to
		// SendDamageCheck, and each one follows GameManager.ProcessInGameEnd.
		SceneManager.Instance.SendDamageCheck(true, () => {
			NonCreateSingleton<GameManager>.Instance.ProcessInGameEnd(isClear);
			
			E_InGameType inGameType = Extensions.InGameType;
			// Each branch calls one end request: occupation, both PVP sizes (with the enemy user
			// id), world boss, guild battle (with the enemy guild id), guild dungeon, or the
			// generic dungeon end for every other type.
			if(Extensions.InGameType == E_InGameType.Occupation)
			{
				NonCreateSingleton<HeroManager>.Instance.SendEndOccupation(isClear);
			}
			else if(inGameType == E_InGameType.PVP_3v3 || inGameType == E_InGameType.PVP_5v5)
			{
				NonCreateSingleton<GameManager>.Instance.SendEndPVP(isClear, GameDataManager.Instance.enemyUser.userId);
			}
			else if(inGameType == E_InGameType.WorldBoss)
			{
				NonCreateSingleton<GameManager>.Instance.SendEndWorldBoss();
			}
			else if(inGameType == E_InGameType.GuildBattle)
			{
				NonCreateSingleton<GameManager>.Instance.SendEndGuildBattle(isClear, GameDataManager.Instance.enemyUser.userId, GuildData.Instance.guildBattleData.enemyId);
			}
			else if(inGameType == E_InGameType.GuildDungeon)
			{
				NonCreateSingleton<GameManager>.Instance.SendGuildDungeonDamage(true, isClear, () =>
				{
					// After the guild dungeon damage report finishes, CancelDungeon is sent with
					// null data and a zero argument.
					Sfs2X.Entities.Data.ISFSObject data = null;
					Protocol.CancelDungeon.Send(data, 0);
				});
			}
			else
			{
				NonCreateSingleton<GameManager>.Instance.SendEndDungeon(isClear);
			}
		});
	}
	
	public void ShowWindow(bool isClear)
	{
		// show is set before the coroutine starts, so SendGameResult returns early from this frame
		// on.
		show = true;
		StartCoroutine(C_ShowWindow(isClear));
	}
	
	IEnumerator C_ShowWindow(bool isClear)
	{
		// The else-if chain closes at most one detail UI (hero, then pet, then equipment). Chat is
		// checked separately.
		if(BaseUIManager<HeroDetailUIManager>.IsInstance == true)
		{
			BaseUIManager<HeroDetailUIManager>.Instance.DestroyUI();
		}
		else if(BaseUIManager<PetDetailUIManager>.IsInstance == true)
		{
			BaseUIManager<PetDetailUIManager>.Instance.DestroyUI();
		}
		else if(BaseUIManager<EquipDetailUIManager>.IsInstance == true)
		{
			BaseUIManager<EquipDetailUIManager>.Instance.DestroyUI();
		}
		
		if(BaseUIManager<ChatUIManager>.IsInstance == true)
		{
			BaseUIManager<ChatUIManager>.Instance.DestroyUI();
		}
		
		// Gives the battle scene three seconds before the result panels appear.
		yield return new WaitForSeconds(3f);
		
		if(NonCreateSingleton<GameManager>.Instance.gameResultData != null)
		{
			// systemLevel is a nullable value in the update data. A level-up window opens only
			// when the server result carries one.
			if(NonCreateSingleton<GameManager>.Instance.gameResultData.updateData.systemLevel.HasValue == true)
			{
				BaseUIManager<LevelUpUIManager>.Instance.levelUpWindow.ShowWindow(GameDataManager.Instance.userInfo.Level);
			}
		}
		
		windowObj.SetActive(true);
		// Each section decides for itself whether it is visible for the current game type.
		// Invalidate_Top runs after Invalidate_Star, so the stars are already set when the star
		// panel turns on.
		Invalidate_Hero();
		Invalidate_SystemLevel();
		Invalidate_Boss();
		Invalidate_Reward();
		Invalidate_Title();
		Invalidate_Button(isClear);
		Invalidate_Star();
		Invalidate_Top(isClear);
		Invalidate_Battle(isClear);
		Invalidate_Damage(isClear);

		// 스테이지 클리어 시간으로 미션 달성여부 체크.
		CheckMission(isClear);
		CheckOccupation(isClear);
		
		// 퀘스트 진행도 갱신
		QuestDataHelper.Instance.ApplyStageClear(isClear);

        // 크로스 이벤트 설정
        CheckCrossEventPopup();

		// CheckNextRepeat runs before the auto-repeat popup and before onStageRepeat is read again
		// below. A redo is scheduled only if repeat is still on at that point.
		if(NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
		{
			NonCreateSingleton<GameManager>.Instance.CheckNextRepeat();
		}

        ShowAutoRepeatPopup();

        if (NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
        {
            // This starts in the same frame as the PVP countdown from Invalidate_Battle, so both
            // use the same REPEAT_INTERVAL start time.
            StartCoroutine(StageRepeatCoroutine());
        }

		SceneManager.Instance.damageRecord.Log();
	}
		
	public void ShowAutoRepeatPopup()
	{
		// The flag is cleared as soon as it is read, so the summary popup appears once per
		// request.
		if (NonCreateSingleton<GameManager>.Instance.showRepeatResultPopup == true)
		{
			NonCreateSingleton<GameManager>.Instance.showRepeatResultPopup = false;
			// PVP 3v3 and Daily each have their own summary popup. Weekly and all other types
			// share repeatResultPopup.
			if(Extensions.InGameType == E_InGameType.PVP_3v3)
			{
				BattleUIManager.Instance.battleRepeatResultPopup.ShowWindow(true);
			}
			else if (Extensions.InGameType == E_InGameType.Daily)
			{
				BattleUIManager.Instance.dailyRepeatResultPopup.ShowPopup(true);
			}
			else if (Extensions.InGameType == E_InGameType.Weekly)
			{
				BattleUIManager.Instance.repeatResultPopup.ShowPopup(true);
			}
			else
			{
				BattleUIManager.Instance.repeatResultPopup.ShowPopup(true);
			}
			
			// Explains why repeat stopped. Running out of equipment space and running out of hero
			// space show the same message, and stop types not listed show nothing.
			switch (NonCreateSingleton<GameManager>.Instance.repeatStopType)
			{
				case GameManager.AutoRepeatStopType.NotHaveKey:
					BasisPopupUIManager.Instance.ShowMessagePopup(83093);
					break;
				case GameManager.AutoRepeatStopType.NotHaveCount:
					BasisPopupUIManager.Instance.ShowMessagePopup(90001);
					break;
				case GameManager.AutoRepeatStopType.NotHaveTicket:
					BasisPopupUIManager.Instance.ShowMessagePopup(90000);
					break;
				case GameManager.AutoRepeatStopType.NotHaveEquipInven:
                    BasisPopupUIManager.Instance.ShowMessagePopup(83094);
					break;
				case GameManager.AutoRepeatStopType.NotHaveHeroInven:
					BasisPopupUIManager.Instance.ShowMessagePopup(83094);
					break;
			}
		}
	}

    IEnumerator StageRepeatCoroutine()
    {
        // onStageRepeat is checked again after the wait, so a repeat stopped during those seconds
        // skips the redo.
        yield return new WaitForSeconds(REPEAT_INTERVAL);
        if (NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
        {
            // The repeat count goes up before Redo, so it includes the run about to start.
            ++(NonCreateSingleton<GameManager>.Instance.curRepeatCount);

            // A level-up window opened by C_ShowWindow is closed first, so it does not stay over
            // the next run.
            if (BaseUIManager<LevelUpUIManager>.IsInstance == true)
            {
                NonCreateSingleton<GameManager>.Instance.BackUI(false);
                BaseUIManager<LevelUpUIManager>.Instance.DestroyUI();
            }

            RedoButtonClick();
        }
    }
    
    public void HideWindow()
    {
		// Resets both guards, so the next battle can report and show its result again.
		resultSended = false;
        show = false;
        
        windowObj.SetActive(false);
    }

    /// <summary>
    /// True from ShowWindow until HideWindow. BattleUIManager reads stageFailWindow.show the same
    /// way.
    /// </summary>
    public bool show { get; private set; }

	/// <summary>
	/// True for Daily, WorldBoss and GuildDungeon: the modes that show the boss panel instead of
	/// the system-level panel.
	/// </summary>
	bool EnableBoss
	{
		get
		{
			E_InGameType inGameType = Extensions.InGameType;
			
			if(inGameType == E_InGameType.Daily || inGameType == E_InGameType.WorldBoss || inGameType == E_InGameType.GuildDungeon)
			{
				return true;
			}

			return false;
		}
	}
	
	#region Top UI
	
	GameObject victoryObj;
	GameObject defeatObj;
	GameObject resultObj;
	GameObject starObj;
	
	GameObject systemLevelObj;
	GameObject bossObj;
	
	Animation victoryAnim;
	Animation defeatAnim;
	Animation resultAnim;
	Animation starAnim;
	
	void Init_Top()
	{
		Transform rootTrs = transform;
		
		victoryObj = rootTrs.Find("Window/Victory").gameObject;
		victoryAnim = victoryObj.GetComponent<Animation>();
		defeatObj = rootTrs.Find("Window/Defeat").gameObject;
		defeatAnim = defeatObj.GetComponent<Animation>();
		resultObj = rootTrs.Find("Window/Result").gameObject;
		resultAnim = resultObj.GetComponent<Animation>();
		starObj = rootTrs.Find("Window/Star").gameObject;
		starAnim = starObj.GetComponent<Animation>();
		
		systemLevelObj = rootTrs.Find("Window/SystemLevel").gameObject;
		bossObj = rootTrs.Find("Window/Boss").gameObject;
	}
	
	/// <summary>
	/// Headline: WorldBoss always uses the neutral result banner whatever isClear is. A cleared
	/// GuildDungeon also uses it, other clears show victory, and any non-WorldBoss loss shows
	/// defeat.
	/// </summary>
	void Invalidate_Top(bool isClear)
	{
		if(Extensions.InGameType == E_InGameType.WorldBoss)
		{
			victoryObj.SetActive(false);
			defeatObj.SetActive(false);
			resultObj.SetActive(true);
			resultAnim.Play();
		}
		else if(isClear == true)
		{
			defeatObj.SetActive(false);
			
			if(Extensions.InGameType == E_InGameType.GuildDungeon)
			{
				victoryObj.SetActive(false);
				resultObj.SetActive(true);
				resultAnim.Play();
			}
			else
			{
				victoryObj.SetActive(true);
				resultObj.SetActive(false);
				victoryAnim.Play();
			}
		}
		else
		{
			victoryObj.SetActive(false);
			defeatObj.SetActive(true);
			resultObj.SetActive(false);
			defeatAnim.Play();
		}
		
		if(EnableBoss == true)
		{
			systemLevelObj.SetActive(false);
			bossObj.SetActive(true);
		}
		else
		{
			// PVP 3v3 hides both the level and boss panels, since Invalidate_Battle fills that
			// area. PVP 5v5 still shows the system level.
			if(Extensions.InGameType == E_InGameType.PVP_3v3)
			{
				systemLevelObj.SetActive(false);
				bossObj.SetActive(false);
			}
			else
			{
				systemLevelObj.SetActive(true);
				bossObj.SetActive(false);
			}
		}

		// The star row is only turned on here, for Adventure. Invalidate_Star has already picked
		// the sprites and which stars are visible.
		if(Extensions.InGameType == E_InGameType.Adventure)
		{
			starObj.SetActive(true);
			starAnim.Play();
		}
	}
	
	#endregion
	
	#region Hero UI
	
	GameObject heroObj;
	UIGrid heroGrid;
	/// <summary>
	/// Five fixed slots that match the children "Grid/0" to "Grid/4". The hero count must not go
	/// above five.
	/// </summary>
	ResultHeroIconHelper[] heroHelper = new ResultHeroIconHelper[5];

	void Init_Hero()
	{
		Transform rootTrs = transform.Find("Window/Hero");
		heroObj = rootTrs.gameObject;
		heroGrid = rootTrs.Find("Grid").GetComponent<UIGrid>();
		for(int i = 0; i < 5; ++i)
		{
			heroHelper[i] = rootTrs.Find(string.Format("Grid/{0}", i)).GetComponent<ResultHeroIconHelper>();
			heroHelper[i].Init();
		}
	}

	void Invalidate_Hero()
	{
		if(Extensions.InGameType == E_InGameType.GuildDungeon)
		{
			heroObj.SetActive(false);
			return;
		}
		
		heroObj.SetActive(true);
		
		for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; ++i) 
		{
			// Buffs on every in-game player are reset before the result icons read their heroes.
			NonCreateSingleton<HeroManager>.Instance.playerList[i].buffCont.InitBuff();
		}

		// This snapshot pairs with ShowFightPointChange in C_Invalidate_Hero, which runs four
		// seconds later.
		GameDataManager.Instance.SaveBeforeFightPoint(true);
		
		for(int i = 0; i < 5; ++i)
		{
			// All slots are hidden first, so slots past the current hero count never show leftover
			// heroes from an earlier battle.
			heroHelper[i].gameObject.SetActive(false);
		}
		
		int heroCount = Extensions.GetHeroCount();
		for(int i = 0; i < heroCount; ++i)
		{
			Hero hero = Extensions.GetIngameHero(i);
			// A missing hero at index i leaves a hidden gap in the grid. Reposition below closes
			// the gap.
			if(hero == null)
			{
				heroHelper[i].gameObject.SetActive(false);
				continue;
			}
			
			heroHelper[i].gameObject.SetActive(true);
			heroHelper[i].InvalidateWithAnim(hero);
			
		}
		
		// The grid is re-enabled and repositioned after slots change, so only the active icons are
		// laid out.
		heroGrid.enabled = true;
		heroGrid.Reposition();
		
		StartCoroutine(C_Invalidate_Hero());
	}
	
	IEnumerator C_Invalidate_Hero()
	{
		// The wait is longer than the icon animations started above, so the fight-point change
		// appears after them.
		yield return new WaitForSeconds(4f);
		
		GameDataManager.Instance.ShowFightPointChange(true, true);
	}
	#endregion
	
	#region Reward UI

	GameObject rewardObj;
	UIGrid rewardGrid;

    /// <summary>
    /// Four slots that match the children "Grid/0" to "Grid/3". No more than four shown rewards may
    /// come in.
    /// </summary>
    UI.Helper.RewardIconHelper[] rewardHelper = new UI.Helper.RewardIconHelper[4];

	void Init_Reward()
	{
		Transform rootTrs = transform.Find("Window/Reward");
		rewardObj = rootTrs.gameObject;
		rewardGrid = rootTrs.Find("Grid").GetComponent<UIGrid>();
		for (int i = 0; i < 4; ++i) 
		{
			rewardHelper[i] = rootTrs.Find(string.Format("Grid/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
		}
	}
	
	void Invalidate_Reward()
	{
		if (Extensions.InGameType == E_InGameType.GuildDungeon)
		{
			rewardObj.SetActive(false);
			return;
		}
		
		rewardObj.SetActive(true);
		
		for(int i = 0; i < 4; ++i)
		{
			rewardHelper[i].gameObject.SetActive(false);
		}
		
		// gameResultData may still be null here, as in Invalidate_SystemLevel; then no rewards are
		// shown.
		RewardSimpleData[] rewards = NonCreateSingleton<GameManager>.Instance.gameResultData != null ? NonCreateSingleton<GameManager>.Instance.gameResultData.rewards : null;
		if(rewards != null)
		{
			// count only grows for rewards marked IsShowResult, so visible rewards fill the first
			// slots in order. For example, rewards [hidden, A, B] put A in slot 0 and B in slot 1.
			int count = 0;
			for(int i = 0; i < rewards.Length; ++i)
			{
				RewardSimpleData rewardData = rewards[i];
				
				if(rewardData.IsShowResult == true)
				{
					// Only shown rewards are added to the repeat total that the auto-repeat
					// summary popup uses.
					NonCreateSingleton<GameManager>.Instance.AddRepeatReward(rewards[i]);
					rewardHelper[count].Invalidate(rewards[i]);
					count++;
				}

				// The equipment quest point is added even for rewards not shown on screen.
				if (rewardData.type == RewardDataType.Equipment)
				{
					QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipObtain, 1);
				}
			}
		}
		
		rewardGrid.enabled = true;
		rewardGrid.Reposition();
	}
	#endregion
	
	#region Button UI
	
	/// <summary>
	/// Four buttons from "Grid/0" to "Grid/3". Only slots 1 and 2 have a cost icon and count, which
	/// is why the two smaller arrays are indexed i + 1.
	/// </summary>
	GameObject[] buttonObj = new GameObject[4];
	UILabel[] buttonLab = new UILabel[4];
	UILabel[] buttonPointLab = new UILabel[2];
	UISprite[] buttonIconSpr = new UISprite[2];
	
	UIGrid buttonGrid;
	
	readonly string CARROT_SPRITENAME = "ui_icon_money_carrot";
	readonly string CLOVER_SPRITENAME = "ui_icon_money_clover";
	
	void Init_Button()
	{
		Transform rootTrs = transform.Find("Window/Button");
		buttonGrid = rootTrs.Find("Grid").GetComponent<UIGrid>();
		for(int i = 0; i < 4; ++i)
		{
			buttonObj[i] = rootTrs.Find(string.Format("Grid/{0}", i)).gameObject;
			buttonLab[i] = rootTrs.Find(string.Format("Grid/{0}/Label", i)).GetComponent<UILabel>();
		}
		
		for(int i = 0; i < 2; ++i)
		{
			buttonIconSpr[i] = rootTrs.Find(string.Format("Grid/{0}/Icon", i + 1)).GetComponent<UISprite>();
			buttonPointLab[i] = rootTrs.Find(string.Format("Grid/{0}/Count", i + 1)).GetComponent<UILabel>();
		}
		
	}
	
	void Invalidate_Button(bool isClear)
	{
		E_InGameType inGameType = Extensions.InGameType;
		
		// Adventure costs show the carrot icon and the stage ticket count. Every other type shows
		// the clover icon and the dungeon ticket count, for example "x3".
		if(inGameType == E_InGameType.Adventure)
		{
			for(int i = 0; i < 2; ++i)
			{
				buttonIconSpr[i].spriteName = CARROT_SPRITENAME;
				buttonIconSpr[i].MakePixelPerfect();
				buttonPointLab[i].text = string.Format("x{0}", NonCreateSingleton<GameManager>.Instance.stage.Ticket);
			}
		}
		else
		{
			for(int i = 0; i < 2; ++i)
			{
				buttonIconSpr[i].spriteName = CLOVER_SPRITENAME;
				buttonIconSpr[i].MakePixelPerfect();
				buttonPointLab[i].text = string.Format("x{0}", NonCreateSingleton<GameManager>.Instance.dungeonInfo.Ticket);
			}
		}
		
		for(int i = 0; i < 4; ++i)
		{
			// All buttons start hidden. In a multi dungeon none is turned back on.
			buttonObj[i].SetActive(false);
		}

		if (Globals.IsMultiDungeon == true)
		{
		}
		else if(inGameType == E_InGameType.Adventure)
		{
			buttonLab[0].text = localHelper.GetWord(1);
			buttonLab[1].text = localHelper.GetWord(2);
			buttonLab[2].text = localHelper.GetWord(3);
			
			buttonObj[0].SetActive(true);
			
			// A NextStage of 0 means no following stage, so button 1 stays hidden.
			if(NonCreateSingleton<GameManager>.Instance.stage.NextStage == 0)
				buttonObj[1].SetActive(false);
			else
				buttonObj[1].SetActive(true);
			
			buttonObj[2].SetActive(true);
		}
		else
		{
			// Outside Adventure, button 0 is labeled with the game type's name instead of a
			// localized word.
			buttonLab[0].text = Extensions.GetInGameType(inGameType);
			buttonObj[0].SetActive(true);
			
			if (isClear == true)
			{
				if (Extensions.InGameType == E_InGameType.Weekly)
				{
					buttonLab[2].text = localHelper.GetWord(3);
					buttonObj[2].SetActive(true);
				}
				else if (Extensions.InGameType == E_InGameType.InfiniteTower)
				{
					// The next-floor button shows only while the current level is below the table
					// size. With 30 entries, level 29 shows it and level 30 does not.
					if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.Level < DungeonDataHelper.Instance.dungeonInfiniteDic.Count)
					{
						buttonLab[1].text = LocalizationData.Instance.GetWord(85315);
						buttonObj[1].SetActive(true);
					}
				}
			}
			else
			{
				// A retry button is offered after a loss only outside battles, world bosses and
				// guild dungeons.
				if(Globals.IsBattle() == false &&
					Extensions.InGameType != E_InGameType.WorldBoss &&
					Extensions.InGameType != E_InGameType.GuildDungeon)
				{
					buttonLab[2].text = localHelper.GetWord(3);
					buttonObj[2].SetActive(true);
				}
			}
		}
		
		// Re-enabling the grid and calling Reposition packs the visible buttons, so hidden slots
		// leave no gaps.
		buttonGrid.enabled = true;
		buttonGrid.Reposition();
	}
	#endregion
	
	#region Title UI
	
	UILabel timerLab;
	
	void Init_Title()
	{
		timerLab = transform.Find("Window/TopAnchor/Timer/Label").GetComponent<UILabel>();
	}
	
	void Invalidate_Title()
	{
		// The timer turns red when GameManager's current game time passes the stage time limit.
		// The text itself comes from the play time, formatted for the dungeon's game type.
		timerLab.color = NonCreateSingleton<GameManager>.Instance.GetGameCurTime() > NonCreateSingleton<GameManager>.Instance.stage.StageTime ? Color.red : Color.white;
		timerLab.text = Extensions.GetTimeForIngameType(NonCreateSingleton<GameManager>.Instance.GetGamePlayTime(), NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType);
	}
	#endregion
	
	#region System Level UI Class
		
	SystemLevelUI systemLevelUI;
		
		/// <summary>
		/// Holds the three widgets of the system-level panel. Its Invalidate reads level and total
		/// experience from GameDataManager.
		/// </summary>
		class SystemLevelUI
		{
			UILabel levelLab;
			UISliderExtention gaugeSpr;
			UILabel addLab;

			public void Init(Transform t)
			{
				levelLab = t.Find("Level").GetComponent<UILabel>();
				gaugeSpr = t.Find("Gauge/Bar").GetComponent<UISliderExtention>();
				addLab = t.Find("Gauge/Label").GetComponent<UILabel>();
			}
			
			public void Invalidate(int add, LocalizeHelper lh)
			{
				// Localized word 5 is used as a format string, with the player level in place of
				// {0}.
				levelLab.text = string.Format(lh.GetWord(5), GameDataManager.Instance.userInfo.Level);
				// Gained experience is shown with a leading plus, for example 120 becomes
				// "+120EXP".
				addLab.text = string.Format("+{0}EXP", add);
				gaugeSpr.value = SystemLevelUpData.Instance.GetGage(GameDataManager.Instance.userInfo.totalExp);
			}
		}
		
		void Init_SystemLevel()
		{
			systemLevelUI = new SystemLevelUI();
			systemLevelUI.Init(transform.Find("Window/SystemLevel"));
		}
		
		void Invalidate_SystemLevel()
		{
			// Without server result data the panel keeps its earlier text.
			if(NonCreateSingleton<GameManager>.Instance.gameResultData == null)
			{
				return;
			}
			
			// Experience gained is the count of Exp-type rewards in the result.
			int add = NonCreateSingleton<GameManager>.Instance.gameResultData.GetRewardCountFromType(RewardDataType.Exp);
			systemLevelUI.Invalidate(add, localHelper);
		}
		
	#endregion

	#region Star UI

	readonly string NORMAL_STAR_SPRITENAME = "ui_mark_stagemission_nmode_001";
	readonly string HARD_STAR_SPRITENAME = "ui_mark_stagemission_hmode_001";
	readonly string Hell_STAR_SPRITENAME = "ui_mark_stagemission_hellmode_001";

    /// <summary>
    /// Three star objects found as "Star1" to "Star3" under "Window/Star".
    /// </summary>
    GameObject[] rankObj = new GameObject[3];
    UISprite[] rankSpr = new UISprite[3];

    void Init_Star()
    {
	    Transform tr = transform.Find("Window/Star");

	    for (int i = 0; i < 3; i++)
	    {
		    rankObj[i] = tr.Find(string.Format("Star{0}", i + 1)).gameObject;
			rankSpr[i] = rankObj[i].GetComponent<UISprite>();
	    }
    }

    void Invalidate_Star()
    {
		if(Extensions.InGameType == E_InGameType.Adventure)
		{
			// GetStageResult gives the number of stars earned. With 2, the loop below shows stars
			// 1 and 2 and hides star 3.
			int curRank = NonCreateSingleton<GameManager>.Instance.GetStageResult();

			for (int i = 0; i < rankObj.Length; i++)
			{
				// The sprite set depends on the stage difficulty. A difficulty other than Normal,
				// Hard or Hell leaves the earlier sprite in place.
				if (NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Normal)
				{
					rankSpr[i].spriteName = NORMAL_STAR_SPRITENAME;
				}
				else if (NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Hard)
				{
					rankSpr[i].spriteName = HARD_STAR_SPRITENAME;
				}
				else if (NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Hell)
				{
					rankSpr[i].spriteName = Hell_STAR_SPRITENAME;
				}
				rankObj[i].SetActive(i < curRank);
			}

			if (NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Normal)
			{
				// A first-time event is reported on Normal difficulty only, for stages 1, 5 and
				// 10. For example, chapter 3 stage 5 gives "AdventureMode3_5ClearComplete".
				if (NonCreateSingleton<GameManager>.Instance.stage.stageNum == 1 ||
				NonCreateSingleton<GameManager>.Instance.stage.stageNum == 5 ||
				NonCreateSingleton<GameManager>.Instance.stage.stageNum == 10)
				{
					NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience(string.Format("AdventureMode{0}_{1}ClearComplete", NonCreateSingleton<GameManager>.Instance.stage.chapterNum, NonCreateSingleton<GameManager>.Instance.stage.stageNum));
				}
			}
		}
    }

    #endregion
	
	#region Boss UI

	void Init_Boss()
	{
		Transform rootTrs = transform.Find("Window/Boss");
		// The fields filled here are declared below this method. Init must run before
		// Invalidate_Boss uses them.
		bossDamageLab = rootTrs.Find("Label").GetComponent<UILabel>();
		bossHpObj = rootTrs.Find("Gauge").gameObject;
		bossHpSli = rootTrs.Find("Gauge/Bar").GetComponent<UISliderExtention>();
		bossHpLab = rootTrs.Find("Gauge/Label").GetComponent<UILabel>();
		scoreLab = rootTrs.Find("Score").GetComponent<UILabel>();
	}

	UILabel bossDamageLab;
	GameObject bossHpObj;

	UISliderExtention bossHpSli;
	UILabel bossHpLab;

	UILabel scoreLab;
	
	void Invalidate_Boss()
	{
		// The score line is cleared each time, so only the guild dungeon branch shows a score.
		scoreLab.text = string.Empty;
		
		if(EnableBoss == true)
		{
			if(Extensions.InGameType == E_InGameType.WorldBoss)
			{
				bossHpObj.SetActive(true);
				
				// The bar is the boss's current HP divided by the world boss total-duration
				// constant, and the number label is hidden.
				bossHpSli.value = (float)NonCreateSingleton<GameManager>.Instance.dungeonInfo.curBossHP / (float)Globals.TOTAL_WORLDBOSS_DURATION;
				bossHpLab.enabled = false;
				bossDamageLab.text = string.Format("[FF2A00]{0}[-] {1}",
																			LocalizationData.Instance.GetWord(90074),
																			(int)(NonCreateSingleton<GameManager>.Instance.totalWorldbossDamage * 0.001f));
			}
			else if(Extensions.InGameType == E_InGameType.GuildDungeon)
			{
				bossHpObj.SetActive(false);
				
				bossDamageLab.text = string.Format("[FF2A00]{0}[-] {1}",
																			LocalizationData.Instance.GetWord(90074),
																			SceneManager.Instance.damageRecord.totalDamage.Value.ToString("n0"));
				
				scoreLab.text = string.Format("[8AD400]{0}[-] {1}", 
																			LocalizationData.Instance.GetWord(113108),
																			NonCreateSingleton<GameManager>.Instance.GetGuildDungeonScore().ToString("n0"));
			}
			else
			{
				bossHpObj.SetActive(true);
				
				// CurHpRatio runs from 0 to 1 of the boss's HP. For example, 0.4567 fills the bar
				// to 45.67% and its label reads "45.67%".
				bossHpSli.value = (float)NonCreateSingleton<GameManager>.Instance.raidDamageCont.CurHpRatio;
				bossHpLab.text = string.Format("{0:F2}%",
																			NonCreateSingleton<GameManager>.Instance.raidDamageCont.CurHpRatio * 100f);
				
				// Damage dealt is the boss HP at the start of the battle minus its current HP.
				float dealDam = (float)(NonCreateSingleton<GameManager>.Instance.raidBossFirstHp - NonCreateSingleton<GameManager>.Instance.raidDamageCont.CurHp);
				
				// The percentage divides damage dealt by the boss's final HP (cast to int). For
				// example, 25,000 dealt against 100,000 shows 25.
				bossDamageLab.text = Extensions.GetStringForAccumulatedDamage((int)dealDam, dealDam / (int)NonCreateSingleton<GameManager>.Instance.raidBoss.FinalHp * 100f); 
			}
		}
	}

	#endregion

	#region Damage UI

	GameObject damageObj;
	UIGrid damageGrid;

	/// <summary>
	/// Six slots from "Grid/0" to "Grid/5". They hold the heroes, then the pet.
	/// </summary>
	DamageIconSlot[] damageIconSlot = new DamageIconSlot[6];

	void Init_Damage()
	{
		Transform rootTrs = transform.Find("Window/Damage");
		damageObj = rootTrs.gameObject;
		damageGrid = rootTrs.Find("Grid").GetComponent<UIGrid>();
		for (int i = 0; i < damageIconSlot.Length; ++i) 
		{
			damageIconSlot[i] = rootTrs.Find(string.Format("Grid/{0}", i)).GetComponent<DamageIconSlot>();
			damageIconSlot[i].Init();
		}
	}

	void Invalidate_Damage (bool isClear)
	{
		// The damage breakdown appears only in guild dungeons, where Invalidate_Hero and
		// Invalidate_Reward hide their panels.
		if(Extensions.InGameType != E_InGameType.GuildDungeon)
		{
			damageObj.SetActive(false);
			return;
		}
		
		damageObj.SetActive(true);

		int herosCnt = NonCreateSingleton<HeroManager>.Instance.playerList.Count;
		for (int i = 0; i < 6; i++)
		{
			// Heroes fill the first slots, each with its player id and slot index.
			if (i < herosCnt)
			{
				Hero hero = NonCreateSingleton<HeroManager>.Instance.playerList[i].hero;
				damageIconSlot[i].Invalidate(hero.ID, hero.curGrade, hero.curLevel, NonCreateSingleton<HeroManager>.Instance.playerList[i].GetPlayerID(), i, isClear);
			}
			else
			{
				// The pet takes only the slot right after the last hero, with level 0 and player
				// id 5. With four heroes and a pet, slots 0 to 3 are heroes, slot 4 is the pet and
				// slot 5 is hidden.
				if (NonCreateSingleton<PetManager>.Instance.petCont != null && i == herosCnt)
				{
					damageIconSlot[i].Invalidate(NonCreateSingleton<PetManager>.Instance.petCont.pet.ID, NonCreateSingleton<PetManager>.Instance.petCont.pet.curGrade, 0, 5, i, isClear);
				}
				else
				{
					damageIconSlot[i].Hide();
				}
			}
		}

		// This sets the grid's repositionNow flag instead of calling Reposition right away.
		damageGrid.repositionNow = true;
	}

	#endregion

	#region Button Event
	
	public void TownButtonClick()
	{
		// Every navigation button hides the window first, which also resets resultSended and show
		// for the next battle.
		HideWindow();
		BattleUIManager.Instance.GoTown();
	}
	
	public void WorldMapButtonClick()
	{
		HideWindow();
		BattleUIManager.Instance.GoWorldmap();
	}
	
	public void RedoButtonClick()
	{
		HideWindow();
		BattleUIManager.Instance.GoRedo();
	}
	
	public void NextButtonClick()
	{
		HideWindow();
		BattleUIManager.Instance.GoNextStage();
	}
	#endregion
	
	#region CheckMission
	
	void CheckMission(bool isClear)
	{
		// Missions only move forward on a clear.
		if(isClear == false)
		{
			return;
		}

		E_InGameType type = Extensions.InGameType;

		if(type == E_InGameType.Adventure)
		{
			MissionDataHelper.Instance.AddMission(MissionID.DungeonClearAdventure, 1);

			if(NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Normal)
			{
				if(StageDataHelper.Instance.isFirstClear == true)
				{
					// First-clear missions are found by adding an offset to the stage ID: Normal
					// adds 71100 and Hard adds 71130. For example, stage ID 5 gives 71105 or
					// 71135. Hell difficulty adds no first-clear mission.
					int missionValue = NonCreateSingleton<GameManager>.Instance.stage.ID + 71100;
					MissionDataHelper.Instance.AddMission(Constant.ToEnum<MissionID>(missionValue), 1, true);
				}
			}
			else if(NonCreateSingleton<GameManager>.Instance.stage.balance == Script.Data.Enum.BalanceType.Hard)
			{
				if(StageDataHelper.Instance.isFirstClear == true)
				{
					int missionValue = NonCreateSingleton<GameManager>.Instance.stage.ID + 71130;
					MissionDataHelper.Instance.AddMission(Constant.ToEnum<MissionID>(missionValue), 1, true);
				}
			}
		}
		else if(type == E_InGameType.InfiniteTower)
		{
			// Infinite tower progress is reported as the challenge level minus one, not as a count
			// of one.
			MissionDataHelper.Instance.AddMission(MissionID.InfiniteLv10, NonCreateSingleton<GameManager>.Instance.challengeModeInfo.infinityDungeonLevel - 1, false, true);
		}
		else if(type == E_InGameType.Daily)
		{
			MissionDataHelper.Instance.AddMission(MissionID.DungeonClearDaily, 1, false, true);
		}
		else if(type == E_InGameType.PVP_3v3)
		{
            MissionDataHelper.Instance.AddMission(MissionID.DungeonWinBattle3, 1);
		}
		else if(type == E_InGameType.PVP_5v5)
		{
			MissionDataHelper.Instance.AddMission(MissionID.DungeonWinBattle6, 1);
		}
	}
		
	void CheckOccupation(bool isClear)
	{
		if(isClear == false)
		{
			return;
		}
		
		if(Extensions.InGameType == E_InGameType.Adventure)
		{
			// An occupation message is set only on the first clear of stage 10 of an Adventure
			// map.
			if(StageDataHelper.Instance.isFirstClear == false)
			{
				return;
			}
			
			Stage stageData = NonCreateSingleton<GameManager>.Instance.stage;
			if (stageData.stageNum != 10)
			{
				return;
			}
	
			// The map name uses the stage name of map number minus one with -1 as the second
			// argument, wrapped in localized format 85129. The message is then prefixed with the
			// difficulty name, as in "[Hard]...".
			string mapName = string.Format(LocalizationData.Instance.GetWord(85129), Extensions.GetStageName(stageData.GetMapNum() - 1, -1));
			HeroOccupationDataHelper.Instance.occupationResultMsg = string.Format("[{0}]{1}", stageData.balance.ToString(), mapName);
		}
	}
	
	#endregion
	
	#region 강제전송
	
	
	/// <summary>
	/// Set once a timeline post is confirmed, and HideWindow does not reset it. Later presses only
	/// show a notice.
	/// </summary>
	bool isSendTimeLine = false;
	
	public void SendTimeLineButtonClick()
	{
		if(isSendTimeLine == true)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85079);
			return;
		}
		
		BasisPopupUIManager.Instance.selectWindow.ShowPopup(84960,
		                                                    delegate(bool isYes) {
			if(isYes == true)
			{
				// The game type comes from dungeonInfo here, not from Extensions.InGameType as
				// elsewhere in this class.
				E_InGameType inGameType = NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType;
				isSendTimeLine = true;
				// Only friendly PVP and the infinite tower send a post. A confirm in any other
				// type still sets the flag and hides the button.
				if (inGameType == E_InGameType.PVPFriendly)
				{
					Singleton<LineGameManager>.Instance.SendLineTimeLine(E_LineTimeLineType.PVP_WIN, LocalizationData.Instance.GetExceptionWord(84950));
				}
				else if (inGameType == E_InGameType.InfiniteTower)
				{
					string message = string.Format(LocalizationData.Instance.GetExceptionWord(84948),
																			        NonCreateSingleton<GameManager>.Instance.dungeonInfo.Level);
					Singleton<LineGameManager>.Instance.SendLineTimeLine(E_LineTimeLineType.TOP_RESULT, message);
				}
				// Button 3 is the only button index that Invalidate_Button never shows.
				buttonObj[3].SetActive(false);
			}
		});
	}

	#endregion
	#region BattleUI
	
	/// <summary>
	/// One delay is used for both the auto-redo wait and the PVP countdown text, so the countdown
	/// ends about when Redo fires.
	/// </summary>
	private readonly float REPEAT_INTERVAL = 5f;

	GameObject battleWinObj;
	UILabel continuityLab;
	UILabel winPointLab;
	UILabel continuityPointLab;
	UILabel threatPointLab;
	UILabel totalPointLab;
	UILabel winRepeatLab;

	Animation winBattleAnim;
	
	GameObject battleLoseObj;
	UILabel loseContinuityLab;
	UILabel keepCountLab;
	UILabel loseTotalPointLab;
	GameObject KeepCountBtnObj;
	UILabel loseRepeatLab;

	Animation loseBattleAnim;
	
	public void Init_Battle()
	{
		Transform root = transform;
		battleWinObj = root.Find("Window/BattleWin").gameObject;
		continuityLab = root.Find("Window/BattleWin/Continuity").GetComponent<UILabel>();
		winPointLab = root.Find("Window/BattleWin/WinPoint").GetComponent<UILabel>();
		continuityPointLab = root.Find("Window/BattleWin/ContinuityPoint").GetComponent<UILabel>();
		threatPointLab = root.Find("Window/BattleWin/ThreatPoint").GetComponent<UILabel>();
		totalPointLab = root.Find("Window/BattleWin/TotalPoint").GetComponent<UILabel>();
		winRepeatLab = root.Find("Window/BattleWin/NextBattle").GetComponent<UILabel>();
		winBattleAnim = root.Find("Window/BattleWin/Anim").GetComponent<Animation>();
		
		battleLoseObj = root.Find("Window/BattleLose").gameObject;
		loseContinuityLab = root.Find("Window/BattleLose/Continuity").GetComponent<UILabel>();
		loseTotalPointLab = root.Find("Window/BattleLose/TotalPoint").GetComponent<UILabel>();
		keepCountLab = root.Find("Window/BattleLose/WinHoldBtn/Count").GetComponent<UILabel>();
		KeepCountBtnObj = root.Find("Window/BattleLose/WinHoldBtn").gameObject;
		loseRepeatLab = root.Find("Window/BattleLose/NextBattle").GetComponent<UILabel>();
		loseBattleAnim = root.Find("Window/BattleLose/Anim").GetComponent<Animation>();
	}
	
	public void Invalidate_Battle(bool isWin)
	{
		if(Extensions.InGameType == E_InGameType.PVP_3v3)
		{
			if(isWin == true)
			{
				battleWinObj.SetActive(true);
				battleLoseObj.SetActive(false);
				
				// The win streak is increased before it is displayed, so the label includes this
				// win.
				GameDataManager.Instance.continuityWinCount++;
				continuityLab.text = string.Format(localHelper.GetWord(6), GameDataManager.Instance.continuityWinCount);
				
				winPointLab.text = string.Format("{0}: {1}P", localHelper.GetWord(7), Script.Data.Enum.BasisType.WIN_3v3_POINT.GetInt());
				
				// Streak bonus points grow one per win and stop at the configured maximum. For
				// example, with a cap of 5 a seventh straight win still shows 5P.
				int continuityWinPoint = Mathf.Min(GameDataManager.Instance.continuityWinCount, Script.Data.Enum.BasisType.MAX_3v3_WINNING_STREAK_POINT.GetInt());
				continuityPointLab.text = string.Format("{0}: {1}P", localHelper.GetWord(8), continuityWinPoint);
				
				// deltaPoint is added to the stored battle point here, so Invalidate_Battle must
				// run only once per result.
				GameDataManager.Instance.myBattlePoint += GameDataManager.Instance.deltaPoint;
				totalPointLab.text = string.Format("{0}: {1} [AAFF00]({2}▲)[-]", localHelper.GetWord(10),
				                                   GameDataManager.Instance.myBattlePoint,
				                                   GameDataManager.Instance.deltaPoint);

				winRepeatLab.enabled = NonCreateSingleton<GameManager>.Instance.onStageRepeat;
				if(NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
				{
					StartCoroutine(C_BattleRepeat(winRepeatLab));
				}
				
				// The tier is worked out again from the new point total, and the change popup
				// appears only when it differs from the stored tier.
				TierType tier = PvPTierDataHelper.Instance.GetTier(GameDataManager.Instance.myBattlePoint);
				if(GameDataManager.Instance.myTier != tier)
				{
					GameDataManager.Instance.myTier = tier;
					BaseUIManager<PopupUIManager>.Instance.tierChangePopup.ShowWindow(true, tier);
				}

				if (NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
				{
					// Repeat totals count wins and points for the auto-repeat summary popup.
					NonCreateSingleton<GameManager>.Instance.repeatBattleWin++;
					NonCreateSingleton<GameManager>.Instance.repeatObtainPoint += GameDataManager.Instance.deltaPoint;
				}

				winBattleAnim.Play();
			}
			else
			{
				battleWinObj.SetActive(false);
				battleLoseObj.SetActive(true);
				
				// With no streak to lose, the streak text and the keep-streak button are hidden.
				if(GameDataManager.Instance.continuityWinCount == 0)
				{
					loseContinuityLab.text = string.Empty;
					KeepCountBtnObj.SetActive(false);
				}
				else
				{
					// The label gets the streak plus one. The streak is then stored in
					// tempWinCount before being reset to 0: a streak of 3 saves 3 and shows 4.
					loseContinuityLab.text = string.Format(localHelper.GetWord(11), GameDataManager.Instance.continuityWinCount + 1);

					GameDataManager.Instance.tempWinCount = GameDataManager.Instance.continuityWinCount;
					GameDataManager.Instance.continuityWinCount = 0;
					
					// The keep-streak button shows its price from a configured constant.
					keepCountLab.text = string.Format("{0}", 
					                                  Script.Data.Enum.BasisType.PvP_3v3_CONTINUE_PRICE.GetInt());
					
					KeepCountBtnObj.SetActive(true);
				}
				
				// deltaPoint is added here just as on a win. The label shows it with a down
				// marker.
				GameDataManager.Instance.myBattlePoint += GameDataManager.Instance.deltaPoint;
				loseTotalPointLab.text = string.Format("{0}: {1} [FF2A00]({2}▼)[-]",
				                localHelper.GetWord(10),
				                GameDataManager.Instance.myBattlePoint,
				                GameDataManager.Instance.deltaPoint
				                );
				
				loseRepeatLab.enabled = NonCreateSingleton<GameManager>.Instance.onStageRepeat;
				if(NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
				{
					StartCoroutine(C_BattleRepeat(loseRepeatLab));
				}

				TierType tier = PvPTierDataHelper.Instance.GetTier(GameDataManager.Instance.myBattlePoint);
				if(GameDataManager.Instance.myTier != tier)
				{
					GameDataManager.Instance.myTier = tier;
					BaseUIManager<PopupUIManager>.Instance.tierChangePopup.ShowWindow(false, tier);
				}

				if (NonCreateSingleton<GameManager>.Instance.onStageRepeat == true)
				{
					NonCreateSingleton<GameManager>.Instance.repeatBattleLose++;
					NonCreateSingleton<GameManager>.Instance.repeatObtainPoint += GameDataManager.Instance.deltaPoint;
				}
				
				loseBattleAnim.Play();
			}
		}
		else
		{
			battleWinObj.SetActive(false);
			battleLoseObj.SetActive(false);
		}
	}
	
	IEnumerator C_BattleRepeat(UILabel label)
	{
		// The countdown starts from REPEAT_INTERVAL and goes down by frame time. {1:0} rounds it,
		// so 4.6 seconds shows as "5".
		float timer = REPEAT_INTERVAL;
		while (timer > 0f)
		{
			label.text = string.Format("[FFD400]{0}[-] [FF2A00]{1:0}{2}[-]", LocalizationData.Instance.GetWord(85259), timer, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));
			yield return null;
			timer -= Time.deltaTime;
		}
	}
	
	public void DisableKeepCountButton()
	{
		KeepCountBtnObj.SetActive(false);
	}
	

	public void WinKeepButtonClick()
	{
		// Repeat is stopped before the keep-streak popup opens, since the popup needs player
		// input.
		NonCreateSingleton<GameManager>.Instance.StopStageRepeat();
		BaseUIManager<PopupUIManager>.Instance.winKeepPopup.ShowWindow();
	}
	
	#endregion

	#region CrossEvent

	void CheckCrossEventPopup()
	{
		// The cross-event prompt appears only when GameManager holds a non-empty URL.
		if(string.IsNullOrEmpty(NonCreateSingleton<GameManager>.Instance.crossEventUrl) == false)
		{
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(0,
															    delegate(bool isYes) {
				if(isYes == true)
				{
					// The URL is read again when the player answers, not when the prompt is shown.
					Application.OpenURL(NonCreateSingleton<GameManager>.Instance.crossEventUrl);
				}
			});
		}
	}
	#endregion
}
