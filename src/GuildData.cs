using System;
using System.Collections.Generic;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UniRx;

// The player's guild state: info, members, buffs, dungeon, battle, ranking and board pages.
public class GuildData
{
	private static GuildData instance;

	public static GuildData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GuildData();
			}
			return instance;
		}
	}

	public GuildInfoData guildInfoData = new GuildInfoData();
	public GuildBattleData guildBattleData = new GuildBattleData();
	public GuildDungeonInfo guildDungeonInfo = new GuildDungeonInfo();
	public GuildContributeData guildContributeData = new GuildContributeData();
	public GuildBuffState guildBuff = new GuildBuffState();
	public GuildBuffInfo guildBuffInfo;
	public GuildBuffInfo[] buffs = new GuildBuffInfo[4];
	public GuildDungeonRank todayGuildRank = new GuildDungeonRank();
	public GuildDungeonRank yesterdayGuildRank = new GuildDungeonRank();
	public List<GuildRankData> guildRankData = new List<GuildRankData>();
	public List<GuildBoardData> guildBoardData = new List<GuildBoardData>();
	public ReactiveProperty<bool> isExit = new ReactiveProperty<bool>(false);
	public bool isMatching;

	private List<GuildMemberData> memberList = new List<GuildMemberData>();

	public bool hasGuild
	{
		// A guild id of 0 or less means the player has no guild.
		get { return guildInfoData.id > 0; }
	}

	/// <summary>
	/// Founding and joining share the same rejoin lock.
	/// </summary>
	public bool canGuildCreat
	{
		get { return IsRejoinTimePassed(); }
	}

	public bool canGuildJoin
	{
		get { return IsRejoinTimePassed(); }
	}

	public GuildMemberData MineMemberData
	{
		get
		{
			int myId = GameDataManager.Instance.userInfo.ID;
			// Null when the player is not in memberList, for example before SetGuildMemberInfo has
			// run.
			return memberList.Find(x => x.id == myId);
		}
	}

	public int CurrentAttendanceCount
	{
		get { return memberList.FindAll(x => x.onAttendance).Count; }
	}

	// Joining or founding is locked for GUILD_REJOIN_LIMIT_TIME seconds after the last exit.
	private bool IsRejoinTimePassed()
	{
		// With no recorded exit, the player may join or found a guild at once.
		if (!GameDataManager.Instance.TimeDateList.ContainsKey(GameDateKey.LAST_GUILD_EXIT_DATE.getCode()))
		{
			return true;
		}
		// For example, an exit at 12:00 with a limit of 3600 gives 13:00. The lock ends when
		// CurTime reaches that time.
		DateTime limit = GameDataManager.Instance.TimeDateList[GameDateKey.LAST_GUILD_EXIT_DATE.getCode()].AddSeconds(BasisType.GUILD_REJOIN_LIMIT_TIME.GetInt());
		return limit <= NonCreateSingleton<GameKeyManager>.Instance.CurTime;
	}

	public bool IsExitGuild()
	{
		return isExit.Value;
	}

	// A tier counts as donated when its last donation falls on the current game day.
	public bool IsGuildContribute(int index)
	{
		// Only calendar dates are compared. A slot never filled holds DateTime's default, so it
		// never matches. index must be 0 to 2.
		return guildContributeData.date[index].Date == NonCreateSingleton<GameKeyManager>.Instance.CurTime.Date;
	}

	// Guild info object: "1" id, "2" name, "3" level, "4" exp, "5" point, "6" member count,
	// "7" master id, "8" notice, "9" free join, "10" emblem, "11" rank, "12" wins, "13" losses,
	// "14" yesterday's attendance, optional "15" last donation time per tier.
	public void SetGuildInfo(ISFSObject data)
	{
		guildInfoData.id = data.GetInt("1");
		guildInfoData.name = data.GetUtfString("2");
		guildInfoData.level = data.GetInt("3");
		guildInfoData.curExp = data.GetInt("4");
		guildInfoData.point = data.GetInt("5");
		// Member count is read as a byte.
		guildInfoData.memberNum = data.GetByte("6");
		guildInfoData.masterId = data.GetInt("7");
		guildInfoData.notice = data.GetUtfString("8");
		guildInfoData.isFreeJoin = data.GetBool("9");
		guildInfoData.emblemId = data.GetInt("10");
		guildInfoData.rank = data.GetInt("11");
		guildInfoData.win = data.GetInt("12");
		guildInfoData.lose = data.GetInt("13");
		guildInfoData.yesterdayAttendanceCount = data.GetInt("14");

		if (data.ContainsKey("15"))
		{
			ISFSArray dates = data.GetSFSArray("15");
			// Entries beyond the three tiers are ignored. A shorter array leaves the old dates in
			// the later slots.
			for (int i = 0; i < dates.Count && i < guildContributeData.date.Length; i++)
			{
				guildContributeData.date[i] = dates.GetSFSObject(i).GetLong("1").ToDateTime();
			}
			// isRecieve is set only when "15" is present. Nothing here ever resets it.
			guildContributeData.isRecieve = true;
		}
	}

	// Member object: "1" id, "2" name, "3" level, "4" leader hero, "5" point, "6" donation,
	// "7" online, "8" logout time, "9" honor state, "10" honor time, "11" attended today,
	// "12" yesterday's reward taken.
	public void SetGuildMemberInfo(ISFSArray arr)
	{
		// The whole member list is replaced. Dungeon scores need it loaded first.
		memberList.Clear();
		for (int i = 0; i < arr.Count; i++)
		{
			ISFSObject obj = arr.GetSFSObject(i);
			GuildMemberData member = new GuildMemberData();
			member.id = obj.GetInt("1");
			member.name = obj.GetUtfString("2");
			member.level = obj.GetInt("3");
			member.leaderId = obj.GetInt("4");
			member.point = obj.GetInt("5");
			member.donateAmount = obj.GetInt("6");
			member.online = obj.GetBool("7");
			member.logoutTime = obj.GetLong("8").ToDateTime();
			member.honorState = obj.GetByte("9");
			member.honorTime = obj.GetLong("10").ToDateTime();
			member.onAttendance = obj.GetBool("11");
			member.attendanceRewarded = obj.GetBool("12");
			memberList.Add(member);
		}
	}

	public List<GuildMemberData> GetGuildMeberList()
	{
		// Returns the live list, not a copy. Changes made through it affect MineMemberData and
		// CurrentAttendanceCount.
		return memberList;
	}

	// Battle object: "1" enemy guild id, "2" name, "3" emblem, "4" level, "5" wins, "6" losses,
	// "7" battles played today.
	public void SetGuildBattleInfo(ISFSObject data)
	{
		// A new object is created so that fields from an earlier rival do not carry over.
		guildBattleData = new GuildBattleData();
		guildBattleData.enemyId = data.GetInt("1");
		guildBattleData.enemyName = data.GetUtfString("2");
		guildBattleData.enemyEmblemId = data.GetInt("3");
		guildBattleData.enemyLevel = data.GetInt("4");
		guildBattleData.enemyWin = data.GetInt("5");
		guildBattleData.enemyLose = data.GetInt("6");
		guildBattleData.battleCount = data.GetByte("7");
	}

	// The GetMyGuildInfo reply: "1" guild info, "2" members, optional "3" the matched rival.
	public void GetGuildInfo(Action callback)
	{
		Protocol.GetMyGuildInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if (isSuccess)
			{
				SetGuildInfo(sfsObject.GetSFSObject("1"));
				SetGuildMemberInfo(sfsObject.GetSFSArray("2"));
				// Without "3", guildBattleData keeps its last value. isMatching tells whether that
				// value is current.
				isMatching = sfsObject.ContainsKey("3");
				if (isMatching)
				{
					SetGuildBattleInfo(sfsObject.GetSFSObject("3"));
				}
				// The callback runs only on success. On failure only the server error is handled.
				callback();
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	// The reply holds "1": one buff id per stat type, in GUILD_BUFF_STAT_TYPES order.
	public void LoadGuildBuff(Action callback)
	{
		Protocol.GetGuildBuffInfo.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if (isSuccess)
			{
				int[] ids = sfsObject.GetIntArray("1");
				for (int i = 0; i < buffs.Length; i++)
				{
					// The reply needs at least buffs.Length (4) ids, and each id must be in
					// guildBuffDic. Otherwise this throws.
					buffs[i] = GuildBuffDataHelper.Instance.guildBuffDic[ids[i]];
				}
				callback();
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	public void SetGuildRankInfo(ISFSArray arr, bool isFirstPage)
	{
		// Paging: the first page clears the list and later pages append to it.
		if (isFirstPage)
		{
			guildRankData.Clear();
		}
		for (int i = 0; i < arr.Count; i++)
		{
			ISFSObject obj = arr.GetSFSObject(i);
			GuildRankData rank = new GuildRankData();
			rank.rank = obj.GetInt("1");
			rank.name = obj.GetUtfString("2");
			rank.level = obj.GetInt("3");
			rank.point = obj.GetInt("4");
			rank.member = obj.GetByte("5");
			// The emblem is read as a byte here but as an int in guild info and dungeon ranks.
			rank.emblemId = obj.GetByte("6");
			rank.masterName = obj.GetUtfString("7");
			guildRankData.Add(rank);
		}
	}

	public void SetGuildBoardInfo(ISFSArray arr, bool isFirstPage)
	{
		if (isFirstPage)
		{
			guildBoardData.Clear();
		}
		for (int i = 0; i < arr.Count; i++)
		{
			ISFSObject obj = arr.GetSFSObject(i);
			GuildBoardData board = new GuildBoardData();
			board.id = obj.GetInt("1");
			board.name = obj.GetUtfString("2");
			board.leaderHeroId = obj.GetInt("3");
			board.text = obj.GetUtfString("4");
			board.date = obj.GetLong("5").ToDateTime();
			guildBoardData.Add(board);
		}
	}

	// GetGuildDungeonInfo reply: "1" dungeon id, "2" plays today, "3" can play, "4" end time,
	// "5" reward waiting, "6" member scores {"1" member id, "2" score}.
	public void SetGuildDungeonInfo(ISFSObject data)
	{
		guildDungeonInfo.dungeonId.Value = data.GetInt("1");
		guildDungeonInfo.playCount.Value = data.GetByte("2");
		guildDungeonInfo.canPlay.Value = data.GetBool("3");
		guildDungeonInfo.endTime = data.GetLong("4").ToDateTime();
		guildDungeonInfo.canReward.Value = data.GetBool("5");

		guildDungeonInfo.scoreList.Clear();
		int total = 0;
		ISFSArray scores = data.GetSFSArray("6");
		for (int i = 0; i < scores.Count; i++)
		{
			ISFSObject obj = scores.GetSFSObject(i);
			int memberId = obj.GetInt("1");
			GuildMemberData member = memberList.Find(x => x.id == memberId);
			// Scores of players missing from memberList are dropped and left out of the total.
			if (member == null)
			{
				continue;
			}
			MemberScore score = new MemberScore();
			score.data = member;
			score.score = obj.GetInt("2");
			guildDungeonInfo.scoreList.Add(score);
			total += score.score;
		}
		guildDungeonInfo.totalScore.Value = total;
		RankScores();
	}

	private void RankScores()
	{
		// Sorted by score, highest first. List.Sort is not stable, so tied scores get consecutive
		// ranks in no fixed order. For example, 50, 30, 30 gives ranks 1, 2, 3.
		guildDungeonInfo.scoreList.Sort((a, b) => b.score.CompareTo(a.score));
		for (int i = 0; i < guildDungeonInfo.scoreList.Count; i++)
		{
			guildDungeonInfo.scoreList[i].rank = i + 1;
		}
	}

	// With isRank the list is re-sorted first, so a score just added gets its new rank.
	public MemberScore GetMyScore(bool isRank = true)
	{
		if (isRank)
		{
			RankScores();
		}
		int myId = GameDataManager.Instance.userInfo.ID;
		MemberScore mine = guildDungeonInfo.scoreList.Find(x => x.data.id == myId);
		if (mine == null)
		{
			mine = new MemberScore();
			mine.data = MineMemberData;
			// A player without an entry is added with score 0 and rank count+1. Its data is null
			// if MineMemberData finds no member.
			mine.rank = guildDungeonInfo.scoreList.Count + 1;
			guildDungeonInfo.scoreList.Add(mine);
		}
		return mine;
	}

	public void AddGuildDungeonScore(int score)
	{
		// Passing false skips one sort, since the list is ranked again right after the score
		// changes.
		GetMyScore(false).score += score;
		guildDungeonInfo.totalScore.Value += score;
		RankScores();
	}

	// Sends "1" true for today's ranking; the reply holds "1" the guild list and "2" the own
	// guild, each {"1" rank, "2" score, "3" emblem, "4" name, "5" level, "6" plays, opt "7" members joined}.
	public void GetGuildDungeonRank(bool isToday, Action callback)
	{
		ISFSObject sendObject = SFSObject.NewInstance();
		sendObject.PutBool("1", isToday);
		Protocol.GetGuildDungeonRank.Send(sendObject, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
		{
			if (isSuccess)
			{
				// The reply fills only the chosen day's cache, and that cache's list is cleared
				// first.
				GuildDungeonRank rank = isToday ? todayGuildRank : yesterdayGuildRank;
				rank.guildList.Clear();
				ISFSArray arr = sfsObject.GetSFSArray("1");
				for (int i = 0; i < arr.Count; i++)
				{
					rank.guildList.Add(ToGuildScore(arr.GetSFSObject(i)));
				}
				rank.myScore = ToGuildScore(sfsObject.GetSFSObject("2"));
				callback();
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	private GuildScore ToGuildScore(ISFSObject obj)
	{
		GuildScore score = new GuildScore();
		score.rank = obj.GetInt("1");
		score.score = obj.GetInt("2");
		score.emblemId = obj.GetInt("3");
		score.guildName = obj.GetUtfString("4");
		score.guildLevel = obj.GetInt("5");
		score.playCount = obj.GetInt("6");
		// joinNum keeps its default when "7" is absent.
		if (obj.ContainsKey("7"))
		{
			score.joinNum = obj.GetInt("7");
		}
		return score;
	}

	public class GuildDungeonInfo
	{
		public ReactiveProperty<int> dungeonId = new ReactiveProperty<int>();
		public ReactiveProperty<int> playCount = new ReactiveProperty<int>();
		public ReactiveProperty<bool> canPlay = new ReactiveProperty<bool>();
		public ReactiveProperty<bool> canReward = new ReactiveProperty<bool>();
		public ReactiveProperty<int> totalScore = new ReactiveProperty<int>();
		public DateTime endTime;
		public List<MemberScore> scoreList = new List<MemberScore>();
	}

	public class GuildContributeData
	{
		public DateTime[] date = new DateTime[3];
		public bool isRecieve;
	}

	public class GuildDungeonRank
	{
		public List<GuildScore> guildList = new List<GuildScore>();
		public GuildScore myScore = new GuildScore();
	}

	// The town guild buff shown in the buff bar; it runs until endureTime.
	public class GuildBuffState : IIngameBuff
	{
		public DateTime endureTime;

		public string name
		{
			// name and desc read guildBuffInfo without a null check, so use them only while onBuff
			// is true.
			get { return Globals.ToStringFromStat(Instance.guildBuffInfo.statType); }
		}

		public string desc
		{
			// statValue is truncated, so 12.7 shows as "+12%".
			get { return string.Format("{0} +{1}%", name, (int)Instance.guildBuffInfo.statValue); }
		}

		public DateTime endTime
		{
			get { return endureTime; }
		}

		public string iconSpriteName
		{
			get { return "buff_guild"; }
		}

		public bool onBuff
		{
			// The buff is off once CurTime reaches endureTime, and off when no buff info is set.
			get { return Instance.guildBuffInfo != null && endureTime > NonCreateSingleton<GameKeyManager>.Instance.CurTime; }
		}
	}
}
