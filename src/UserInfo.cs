/*
 * Holds the signed-in player's profile and runs the client-side bookkeeping around it.
 * SetGameUserDada copies a login reply into these fields and into several shared singletons, and
 * the steps must run in their order because later ones read what earlier ones stored. The team
 * dictionary, the five-slot team and the seat flags come from the hero settings that InitTeam
 * unpacks. Fight-point properties add up hero and pet values. The combo members keep a capped
 * running count and send it to the server when it is spent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Script.Network.Message;
public class UserInfo
{
	public delegate void GoodPointHandler(int value);
	public static event GoodPointHandler SetShekel;
	public int Shekel
	{
		get { return this._shekel; }
		set
		{
			// Any rise in the balance counts toward the BuyCoin mission and any drop toward
			// UseCoin. The balance loaded from the login reply is written to the field directly and
			// does not pass through here.
			if (value - this._shekel > 0)
				MissionDataHelper.Instance.AddMission(MissionID.BuyCoin, value - this._shekel);
			else if (this._shekel - value > 0)
				MissionDataHelper.Instance.AddMission(MissionID.UseCoin, this._shekel - value, true);
			
			// The field is updated before listeners run, so a handler that reads Shekel sees the
			// new balance.
			this._shekel = value;
			if (SetShekel != null) SetShekel(this._shekel);
		}
	}
	public static event GoodPointHandler SetRuby;
	public int Ruby
	{
		get { return this._ruby; }
		set
		{
			// Only a drop in rubies counts toward a mission; a rise updates the balance and
			// notifies listeners without mission progress.
			if (this._ruby - value > 0)
				MissionDataHelper.Instance.AddMission(MissionID.UseRubby, this._ruby - value, true);
			
			this._ruby = value;
			if (SetRuby != null) SetRuby(this._ruby);
		}
	}
	
	#region 공개 변수
	public int ID;
	public string NicName;
	public DateTime LastNameChangeDate;
	public int totalExp;
	public int Level;
	public ObscuredInt ReputationID;
	public ObscuredInt DungeonPoint;
	public ObscuredInt FishingPoint;
	public ObscuredInt GuildPoint;
	public ObscuredInt SocialPoint;
	public ObscuredInt OpenWorldPoint;
	public int CurrentMaxStage;
	private ObscuredInt _shekel;
	private ObscuredInt _ruby;
	public ObscuredInt LeaderID;

	public int LeaderHeroID
	{
		// Resolves the hero behind LeaderID at each read rather than caching its ID.
		get { return HeroDataHelper.Instance.GetHero(LeaderID).ID; }
	}
	public int teamIndex;

	public bool isTeamInit;
	public HeroSettingSimpleData[] info;
	public int InfinityTowerLevel;
	public int DailyDungeonLevel;
	public int WeeklyDungeonLevel;
	public Dictionary<int, TeamInfo> teamInfo = new Dictionary<int, TeamInfo>();
	#region team six
	public TeamSixInfo teamSixInfo = new TeamSixInfo();
	#endregion
	/// <summary>팀 전투력
	/// </summary>
	public int TeamFightPoint
	{
		get
		{
			// Sums the three hero slots and the pet of the active team, truncating each value to
			// int before adding; for example 1200.7 and 800.9 give 2000.
			int fightPoint = 0;
			TeamInfo curInfo = GetTeamInfo();
			for (int i = 0; i < 3; i++)
			{
				var hero = HeroDataHelper.Instance.GetHero(curInfo.EquipHeroList[i]);
				if(hero != null)
				{
					// Stats are recomputed before FightPoint is read so the total reflects current
					// gear. The other team totals read FightPoint as it is.
					hero.ForceRenewFinalStat(HeroSettingType.None);
					fightPoint += (int)hero.FightPoint;
				}
			}

			Pet pet = PetDataHelper.Instance.GetPet(curInfo.EquipPet);

			if (pet != null)
				fightPoint += (int)pet.PetFightPoint;
			return fightPoint;
		}
	}

	public int TeamBattleFightPoint
	{
		get
		{
			int fightPoint = 0;
			// Always reads the team stored under key 2, whatever teamIndex is.
			TeamInfo curInfo = GetTeamInfo(2);
			for (int i = 0; i < 3; i++)
			{
				var hero = HeroDataHelper.Instance.GetHero(curInfo.EquipHeroList[i]);
				if (hero != null)
				{
					fightPoint += (int)hero.FightPoint;
				}
			}

			Pet pet = PetDataHelper.Instance.GetPet(curInfo.EquipPet);

			if (pet != null)
				fightPoint += (int)pet.PetFightPoint;
			return fightPoint;
		}
	}

	public int TeamSixFightPoint
	{
		get
		{
			int fightPoint = 0;
			TeamSixInfo curInfo = this.teamSixInfo;
			// The six-slot team is summed over five hero slots plus its pet.
			for (int i = 0; i < 5; i++)
			{
				var hero = HeroDataHelper.Instance.GetHero(curInfo.EquipHeroList[i]);
				if (hero != null)
				{
					fightPoint += (int)hero.FightPoint;
				}
			}

			Pet pet = PetDataHelper.Instance.GetPet(curInfo.EquipPet);

			if (pet != null)
				fightPoint += (int)pet.PetFightPoint;
			return fightPoint;
		}
	}
	#endregion
	public TeamInfo GetTeamInfo()
	{
		// The dictionary indexer throws if teamIndex has no entry; InitTeam creates only keys 0 to
		// 2.
		return teamInfo[this.teamIndex];
	}
	
	public TeamInfo GetTeamInfo(int index)
	{
		return teamInfo[index];
	}

	public void InitTeam()
	{
		// Clearing first lets InitTeam run again without Add failing on existing keys.
		this.teamInfo.Clear();
		// Entries 0 to 2 of info must each have at least three hero IDs. Entry 3 must have at
		// least five, which fill the five-slot team.
		for (int i=0;i<3;i++)
		{
			TeamInfo team = new TeamInfo();
			for (int j = 0; j < 3; j++)
				team.EquipHeroList[j] = this.info [i].heroIds [j];
			team.EquipPet = this.info [i].petId;
			this.teamInfo.Add (i, team);
		}

		for (int i = 0; i < 5; i++)
		{
			this.teamSixInfo.EquipHeroList[i] = this.info[3].heroIds[i];
		}
		this.teamSixInfo.EquipPet = this.info[3].petId;
	}
	public void SetTeamHero()
	{
		var heroData = HeroDataHelper.Instance;
		// Indexes teamInfo by loop counter, so it relies on the keys being 0 to Count-1 as
		// InitTeam creates them. Flags are only set to true here, never cleared.
		for (int i = 0; i < this.teamInfo.Count; i++)
			for (int j = 0; j < this.teamInfo [i].EquipHeroList.Length; j++)
			{
				if (heroData.IsContainsKey(teamInfo[i].EquipHeroList[j]))
					heroData.GetHero(teamInfo[i].EquipHeroList[j]).isSeat3 = true;
			}
		for (int i = 0; i < this.teamSixInfo.EquipHeroList.Length; i++)
		{
			if (heroData.IsContainsKey(teamSixInfo.EquipHeroList[i]))
				heroData.GetHero(teamSixInfo.EquipHeroList[i]).isSeat6 = true;
		}
	}
	public void SetTeamPet()
	{
		var petData = PetDataHelper.Instance;
		for (int i = 0; i < teamInfo.Count; i++)
			if (petData.IsContainsKey(teamInfo[i].EquipPet))
				petData.GetPet(teamInfo[i].EquipPet).isSeat3 = true;
		// The five-slot team's pet is marked with the separate isSeat6 flag.
		if (petData.IsContainsKey(teamSixInfo.EquipPet))
			petData.GetPet(teamSixInfo.EquipPet).isSeat6 = true;
	}




	public float coupleStat
	{
		get
		{
			float stat = 0;

			if(GameDataManager.Instance.specialFriends != null && GameDataManager.Instance.specialFriends[0] != null)
			{
				// Tries buff IDs 74001 to 74007 in turn and stops at the first whose condition is
				// active. If none is, the value from the last call, for 74007, is returned, not 0.
				for (int i = 1; i < 8; i++)
				{
					bool isConditionActive = false;
					
					stat = Extensions.SetBuff(74000 + i, GameDataManager.Instance.specialFriends[0].SinceWhen, out isConditionActive);
					
					if (isConditionActive)
						break;
				}
			}
			
			return stat;
		}
	}

	public float bestFriendStat
	{
		get
		{
			float stat = 0;
			
			if(GameDataManager.Instance.specialFriends != null && GameDataManager.Instance.specialFriends[1] != null)
			{
				// Same search as the couple stat, over IDs 74101 to 74107 against the friend in
				// slot 1.
				for (int i = 1; i < 8; i++)
				{
					bool isConditionActive = false;
					
					stat = Extensions.SetBuff(74100 + i, GameDataManager.Instance.specialFriends[1].SinceWhen, out isConditionActive);
					
					if (isConditionActive)
						break;
				}
			}
			
			return stat;
		}
	}

	public float mentorStat
	{
		get
		{
			float stat = 0;
			
			if(GameDataManager.Instance.specialFriends != null && GameDataManager.Instance.specialFriends[2] != null)
			{
				// Same search over IDs 74201 to 74207 against the friend in slot 2.
				for (int i = 1; i < 8; i++)
				{
					bool isConditionActive = false;
					
					stat = Extensions.SetBuff(74200 + i, GameDataManager.Instance.specialFriends[2].SinceWhen, out isConditionActive);
					
					if (isConditionActive)
						break;
				}
			}
			
			return stat;
		}
	}

	public float rivalStat
	{
		get
		{
			float stat = 0;
			
			if(GameDataManager.Instance.specialFriends != null && GameDataManager.Instance.specialFriends[3] != null)
			{
				// Same search over IDs 74301 to 74307 against the friend in slot 3.
				for (int i = 1; i < 8; i++)
				{
					bool isConditionActive = false;
					
					stat = Extensions.SetBuff(74300 + i, GameDataManager.Instance.specialFriends[3].SinceWhen, out isConditionActive);
					
					if (isConditionActive)
						break;
				}
			}
			
			return stat;
		}
	}
	#region COMBO
	/// <summary>
	/// comboPoint is the stored total; curComboPoint counts only what was added since the last
	/// InitCombo or UseCombo.
	/// </summary>
	public int comboPoint { get; private set; }
	public int curComboPoint { get; private set; }

	public bool EnableCombo
	{
		get
		{
			E_InGameType inGameType = Extensions.InGameType;
			return inGameType == E_InGameType.Battle ||
					inGameType == E_InGameType.WorldBoss ||
					inGameType == E_InGameType.Weekly ||
					inGameType == E_InGameType.Daily ||
					inGameType == E_InGameType.InfiniteTower;
		}
	}

	public float ComboRatio
	{
		// Fraction of the cap, for example 25 points with a cap of 100 gives 0.25.
		get { return (float)comboPoint / Script.Data.Enum.BasisType.MAXIMUM_COMBO_POINT.GetInt(); }
	}

	public void InitCombo()
	{
		curComboPoint = 0;
	}

	public void AddCombo()
	{
		if (!EnableCombo)
			return;

		// Once the total reaches the cap, further hits add nothing to either counter.
		if (comboPoint >= Script.Data.Enum.BasisType.MAXIMUM_COMBO_POINT.GetInt())
			return;

		++comboPoint;
		++curComboPoint;
	}

	public void RollbackCombo()
	{
		// Removes this session's gains from the total; curComboPoint itself is left as it is.
		comboPoint -= curComboPoint;
	}

	public void UseCombo()
	{
		if (!EnableCombo)
			return;

		if (comboPoint < Script.Data.Enum.BasisType.REQUIRE_COMBO_POINT.GetInt())
			return;

		if (SceneManager.Instance.stageState != StageState.Battle)
			return;

		// The server is told the stage ID in normal battles and the dungeon ID in every other
		// combo-enabled mode.
		int instanceId = (Extensions.InGameType == E_InGameType.Battle) ?
							NonCreateSingleton<GameManager>.Instance.stage.ID :
							NonCreateSingleton<GameManager>.Instance.dungeonInfo.ID;

		SFSObject sfsObject = SFSObject.NewInstance();
		sfsObject.PutInt("1", instanceId);
		// Sends the points gained this session, not the stored total, then resets both counters.
		sfsObject.PutInt("2", curComboPoint);
		Protocol.InvokeCombo.Send(sfsObject);
		comboPoint = 0;
		curComboPoint = 0;
	}
	#endregion
	public void SetGameUserDada(LoginUserInfoData data)
	{
		this.ID = data.userId;

		Globals.curTutorialPart = (UITutorialPart) data.tutorialStep;

		this.totalExp = data.exp;
		this.FishingPoint = data.fishingExp;
		this.GuildPoint = data.guildPoint;
		this.DungeonPoint = data.battlePoint;
		this.SocialPoint = data.socialPoint;
		this.OpenWorldPoint = data.openWorldPoint;
		this.Level = data.level;
		
		NonCreateSingleton<PushManager>.Instance.CacelAllLocalNotification();
        // CurTime must be set here, before the weekly reset below compares against it.
        NonCreateSingleton<GameKeyManager>.Instance.CurTime = data.currentTime;
        NonCreateSingleton<GameKeyManager>.Instance.SetKeyInit(data.key, data.keyTime);
        NonCreateSingleton<GameKeyManager>.Instance.SetHonorInit(data.honor, data.honorTime);
        
        //서버시간 / 일반 재화(키 리셋시간/ 명예 리셋시간)/ 일일미션 리셋( 시간 )/ 주간 Resetdayofweek / 서버 resettime

        GameKeyManager.Instance.DayResetHour = data.serverResetHour;
        // The next daily reset is today at the reset hour if that hour is still ahead, otherwise
        // tomorrow. With a reset hour of 5 and a current time of 10:30, it is tomorrow at 05:00.
        if (data.currentTime.Hour < data.serverResetHour)
            GameKeyManager.Instance.ServerResetHour = new DateTime(data.currentTime.Year, data.currentTime.Month, data.currentTime.Day, data.serverResetHour, 0, 0);
        else
            GameKeyManager.Instance.ServerResetHour = new DateTime(data.currentTime.Year, data.currentTime.Month, data.currentTime.Day, data.serverResetHour, 0, 0).AddDays(1);
        
        // DayOfWeek counts Sunday as 0. If the next daily reset falls on Wednesday (3) and the
        // weekly day is 1, adding -2 days gives Monday at the reset hour.
        int currentDayType = Convert.ToInt32(GameKeyManager.Instance.ServerResetHour.DayOfWeek);
        GameKeyManager.Instance.ServerResetDayOfWeek = GameKeyManager.Instance.ServerResetHour.AddDays(data.serverResetDayOfWeek - currentDayType);
		// A weekly reset that lands before the current time moves forward one week so it is always
		// the next one.
		if (GameKeyManager.Instance.ServerResetDayOfWeek.Ticks < GameKeyManager.Instance.CurTime.Ticks)
		{
			GameKeyManager.Instance.ServerResetDayOfWeek = GameKeyManager.Instance.ServerResetDayOfWeek.AddDays(7);
        }
		this.NicName = data.name;
		this.LastNameChangeDate = data.lastNameChangedTime;
		// Ruby is set through its property, which fires the mission and listener logic; shekel is
		// written to the field so the loaded balance counts toward no mission, then listeners are
		// notified.
		this.Ruby = data.ruby;
		this._shekel = data.segel;
		if (SetShekel != null) SetShekel(this._shekel);
		ItemDataHelper.Instance.SetItemData(data.items);
		this.CurrentMaxStage = data.curMaxStage;
		this.teamIndex = data.curHeroSettingId;

		// info must be assigned before InitTeam, which unpacks it into the team structures.
		this.info = data.heroSettings;
		InitTeam();
		this.LeaderID = data.leaderHeroIndex;
		this.ReputationID = data.titleId;
		HeroDataHelper.Instance._Count = data.heroSize;
		PetDataHelper.Instance._Count = data.petSize;
		EquipmentDataHelper.Instance._Count = data.equipSize;

		HeroDataHelper.Instance.MaxCount = data.maxHero;
		PetDataHelper.Instance.MaxCount = data.maxPet;
		EquipmentDataHelper.Instance.MaxCount = data.maxEquip;
		
		//운명의 갈림길
		GameDataManager.Instance.TimeDateList.Clear();
		// TimeDateList is rebuilt here before the guild-buff and occupation-date lookups below
		// read it.
		for (int i = 0, cnt = data.freePicks.Count; i < cnt; ++i)
		{
			GameDataManager.Instance.TimeDateList.Add(data.freePicks[i].typeId, data.freePicks[i].time);
		}

		//VIP
		VIPDataHelper.Instance.SetMyVIP(data.vipLevel, data.vipExp);
		
		//유저 stat
		GameDataManager.Instance.StatDataList.Clear();
		// Stats are loaded before the guild block, which reads the current guild buff from them.
		for(int i=0;i<data.userStat.Length;i++)
			GameDataManager.Instance.StatDataList.Add(data.userStat[i]);

		//길드
		GuildData.Instance.guildInfoData.id = data.guildId;
		GuildData.Instance.guildInfoData.level = data.guildLevel;
		GuildData.Instance.guildInfoData.name = data.guildName;
		if(GuildData.Instance.hasGuild)
		{
			int currGuildBuffId = GameDataManager.Instance.GetStatData(GameStatKey.CURENT_GUILD_BUFF);
			// A buff is restored only when a buff ID above 0 and an end time are both present.
			// Otherwise the buff's end time is set to now.
			if(currGuildBuffId > 0 && GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.GUILD_BUFF_END_TIME.getCode()))
			{
				GuildData.Instance.guildBuffInfo = GuildBuffDataHelper.Instance.guildBuffDic[currGuildBuffId];
				GuildData.Instance.guildBuff.endureTime = GameDataManager.Instance.TimeDateList[GameDateKey.GUILD_BUFF_END_TIME.getCode()];
			}
			else
			{
				GuildData.Instance.guildBuff.endureTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
			}
		}
		
		CombinationBuffDataHelper.Instance.SetCollection (data.combiBuffs);
		
		// Each team buff from the reply sets its level by buff ID.
		for(int i=0, cnt = data.teamBuffs.Count;i<cnt;i++)
		{
			TeamBuffDataHelper.Instance.SetTeamBuffLevel(data.teamBuffs[i].buffId, data.teamBuffs[i].buffLevel);
		}
		
		//7데이 이벤트
		GameDataManager.Instance.InitSevenCard (data.sevenDayCount, data.sevenDayCompleteReward == 1, data.sevenDayRuby);
		
		//길드 퀘스트
		QuestDataHelper.Instance.InitQuest (data.questId, data.questCount);
		
        GameDataManager.Instance.summon_gate_01_gauge = data.summonGauge1;
        GameDataManager.Instance.summon_gate_02_gauge = data.summonGauge2;
        GameDataManager.Instance.summon_gate_03_gauge = data.summonGauge3;
        
        // The last occupation date is set only when the reply's time list holds it; otherwise the
        // earlier value stays.
        if (GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.LAST_CHAPTER_OCCUPTAION_DATE.getCode()))
            HeroOccupationDataHelper.Instance.lastOccupationDate = GameDataManager.Instance.TimeDateList[GameDateKey.LAST_CHAPTER_OCCUPTAION_DATE.getCode()];
        Globals.SetServerKey(data.serverAccountId, data.serverAccountKey, data.name);

		GameDataManager.Instance.noticeUrl = data.noticeUrl;

		// GameManager content, reward, world-boss, secret and dispatch data are set up last, after
		// the profile fields are in place.
		NonCreateSingleton<GameManager>.Instance.SetUpdateContents(data.updateContents);
        NonCreateSingleton<GameManager>.Instance.SetCompleteSpoonReward(data.spoonRewardLevel);
        NonCreateSingleton<GameManager>.Instance.SetWorldBossData();
		NonCreateSingleton<GameManager>.Instance.SetSecretData();
		GameDataManager.Instance.InitDispatchData();
	}
}
