/*
 * Loads the reward and login bonus tables. Reward rows are stored in rewardDic under a composite
 * long key built from category and two conditions, and rewardIdParsing maps each row id to that
 * key. Login bonus rows are split by type into loginRewardDic and the ordered attendRewardDic
 * list. gamePlayTime adds real seconds since the last assignment to a stored base. haveAttence is
 * backed by a stat flag where 0 means true.
 */
using Script.Data.DNData;
using Script.Data.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardDataHelper
{
    private static RewardDataHelper instance;
    public Dictionary<int, LoginReward> loginRewardDic;
    public List<LoginReward> attendRewardDic;
    public Dictionary<long, Reward> rewardDic;

	/// <summary>
	/// Maps a reward row id to its composite key in rewardDic.
	/// </summary>
	private Dictionary<int, long> rewardIdParsing;

    public bool isNewLoginReward;
    private float interval;
    private int _gameplayTime;

    public RewardDataHelper()
    {
    }
    #region View Methods

    public static RewardDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RewardDataHelper();
            }
            return instance;
        }
    }
	
    /// <summary>
    /// Key = type × 10^10 + condition1 × 10^5 + condition2 × 10. Example: type 3, conditions 12 and
    /// 4 give 30000000000 + 1200000 + 40 = 30001200040. Keys stay distinct only while condition1
    /// &lt; 100000 and condition2 &lt; 10000. Both overloads must compute the same key, because
    /// loading uses one and lookup the other.
    /// </summary>
    private long GetRewardKey(RewardCategoryType type, int condition1, int condition2)
    {
		long idEncrypt = ((int)type) * (long)10000000000;
		idEncrypt += (condition1 * (long)100000);
		idEncrypt += (condition2 * (long)10);
		return idEncrypt;
    }
	private long GetRewardKey(Reward r)
	{
		long idEncrypt = ((int)r.type) * (long)10000000000;
		idEncrypt += (r.condition1 * (long)100000);
		idEncrypt += (r.condition2 * (long)10);
		return idEncrypt;
	}

	/// <summary>
	/// Two lookups: row id to key, then key to reward. An unknown id throws.
	/// </summary>
	public Reward GetReward(int id)
	{
		return rewardDic[rewardIdParsing[id]];
	}

    /// <summary>
    /// condition2 defaults to 0. A missing key throws rather than returning null.
    /// </summary>
    public Reward GetReward(RewardCategoryType type, int condition1, int? condition2 = 0)
    {
        return rewardDic[GetRewardKey(type, condition1, condition2.Value)];
    }
    public int GetRewardCount(RewardCategoryType type, int condition1)
    {
        int count = 0;
        foreach (var data in rewardDic)
        {
            if ((data.Value.type == type) && (data.Value.condition1 == condition1))
            {
                count++;
            }
        }
        return count;
    }

    public List<Reward> GetRewardList(RewardCategoryType type)
    {
        List<Reward> retVal = new List<Reward>();
        foreach (var rewardSet in rewardDic)
        {
            if (rewardSet.Value.type == type)
            {
                retVal.Add(rewardSet.Value);
            }
        }
        return retVal;
    }
    /// <summary>
    /// Example: assigning 100 at realtime 50 and reading at realtime 80 gives 130. Before any
    /// assignment, interval is 0 and the value counts from startup.
    /// </summary>
    public int gamePlayTime
    {
        get
        {
            return _gameplayTime + (int)(Time.realtimeSinceStartup - interval);
        }
        set
        {
            _gameplayTime = value;
            interval = Time.realtimeSinceStartup;
        }
    }
    public List<Reward> GetWorldBossRankingReward()
    {
        List<Reward> retVal = new List<Reward>();
        foreach (var rewardSet in rewardDic)
        {
            if (rewardSet.Value.type == RewardCategoryType.WorldBossRank)
            {
                retVal.Add(rewardSet.Value);
            }
        }
        return retVal;
    }

    /// <summary>
    /// The reward table loads before the login bonus table. Each loader returns early on a null
    /// read and keeps its old data.
    /// </summary>
    public void SetDataLoad()
    {
        SetRewardDataLoad();
        SetLoginDataLoad();
    }
    #endregion
    #region Protected and Private Methods
	private void SetRewardDataLoad()
    {
		List<Script.Data.DNData.RewardData> list = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.RewardData>();
		if (list == null) return;
		int length = list.Count;

		if (rewardDic == null)
			rewardDic = new Dictionary<long, Reward>();
		if (rewardIdParsing == null)
			rewardIdParsing = new Dictionary<int, long>();

		rewardDic.Clear();
		rewardIdParsing.Clear();

		for (int i = 0; i < length; i++)
		{
			if (list[i] == null) continue;
			Reward data = new Reward(list[i]);
			// Add throws on a repeated composite key or row id, so both must be unique across the
			// table.
			rewardDic.Add(GetRewardKey(data), data);
			rewardIdParsing.Add(data.id, GetRewardKey(data));
        }
    }
	private void SetLoginDataLoad()
	{
		List<Script.Data.DNData.LoginBonusData> list = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.LoginBonusData>();

		if (list == null) return;
        int length = list.Count;

		if (loginRewardDic == null)
			loginRewardDic = new Dictionary<int, LoginReward>();

		if (attendRewardDic == null)
			attendRewardDic = new List<LoginReward>();

		loginRewardDic.Clear();
		attendRewardDic.Clear();

		for (int i = 0; i < length; i++)
		{
			if (list[i] == null) continue;
			LoginReward data = new LoginReward();
            data.id = list[i].id;
            data.vipLevel = list[i].vip_level;
			data.vipRewardRate = list[i].vip_reward_rate;
            data.type = (Script.Data.Enum.E_LoginType)list[i].bonus_type;
            data.order = list[i].order_no;
            data.minute = list[i].login_min;
            data.reward[0] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(list[i].reward_type1), list[i].reward_id1, list[i].reward_count1, (int)list[i].reward_option1,1);
            data.reward[1] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(list[i].reward_type2), list[i].reward_id2, list[i].reward_count2, (int)list[i].reward_option2, 1);
            data.rewardID1 = data.reward[0].RewardId;
            data.num1 = data.reward[0].count;
            data.rewardID2 = data.reward[1].RewardId;
            data.num2 = data.reward[1].count;
			// Only Login and Attendance rows are kept. Login rows are keyed by id, and attendance
			// rows keep table order.
			if (data.type == E_LoginType.Login)
			{
				loginRewardDic.Add(list[i].id, data);
			}
			else if (data.type == E_LoginType.Attendance)
			{
				attendRewardDic.Add(data);
			}
		}
	}
	#endregion

	#region 출석이벤트
	public int attenceDay
	{
		get { return _attenceDay; }
		set { _attenceDay = value; }
	}
	private int _attenceDay;
	/// <summary>
	/// The stored flag is inverted: 0 reads as true, and setting true writes 0.
	/// </summary>
	public bool haveAttence
	{
		get
		{
			return GameDataManager.Instance.GetStatData(GameStatKey.LOGIN_BONUS_FLAG) == 0;
		}
		set
		{
			if (value)
				GameDataManager.Instance.SetStatData(GameStatKey.LOGIN_BONUS_FLAG, 0);
			else
				GameDataManager.Instance.SetStatData(GameStatKey.LOGIN_BONUS_FLAG, 1);
		}
	}
	#region 접속 보상
	/// <summary>
	/// Setting gamePlayTime to 0 also restarts its clock from the current realtime.
	/// </summary>
	public void ResetOnlineReward()
	{
		this.gamePlayTime = 0;
		this.isNewLoginReward = false;
	}

	public List<LoginReward> GetCurAttendRewradData()
	{
		return attendRewardDic;
	}
	#endregion
	
	#endregion

}

public class LoginReward
{
    public int id;
	public byte vipLevel;
	public byte vipRewardRate;
	public E_LoginType type;
    public int order;
    public int minute;
    public int rewardID1;
    public int num1;
    public int rewardID2;
    public int num2;
	public bool isGain;
	/// <summary>
	/// Slot 0 holds the first reward and slot 1 the second, matching rewardID1/num1 and
	/// rewardID2/num2.
	/// </summary>
	public RewardSimpleData[] reward = new RewardSimpleData[2];
	public LoginReward()
	{
	}
}

public class Reward
{
	/// <summary>
	/// Slot 0 is the base reward with rate 1, and slots 1 to 3 carry their table rates.
	/// </summary>
	public RewardSimpleData[] rewardData = new RewardSimpleData[4];
    public Reward(Script.Data.DNData.RewardData data)
    {
		id = data.id;
        type = Constant.ToEnum<RewardCategoryType>(data.reward_category);
        condition1 = data.condition1;
        condition2 = data.condition2;

        rewardData[0] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type), data.reward_id, data.num, (int)data.reward_option, 1);
        rewardData[1] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type1), data.reward_id1, data.num1, (int)data.reward_option1, data.rate1);
		rewardData[2] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type2), data.reward_id2, data.num2, (int)data.reward_option2, data.rate2);
		rewardData[3] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type3), data.reward_id3, data.num3, (int)data.reward_option3, data.rate3);
	}
	public int id { get; private set; }
	public RewardCategoryType type { get; private set; }
	public int condition1 { get; private set; }
	public int condition2 { get; private set; }
	/// <summary>
	/// Adds up the counts of hero, equipment and pet rewards over all four slots. It then checks
	/// equipment, hero and pet space in that order and stops at the first failure. Example:
	/// equipment in two slots with counts 1 and 2 makes one check for 3. needSpace is sized by
	/// E_InvenType.None, so the three indices used must be below None.
	/// </summary>
	public bool CheckInvenSpace()
	{
		int[] needSpace = new int[(int)E_InvenType.None];
		for (int i = 0; i < 4; ++i)
		{
			switch (rewardData[i].type)
			{
				case RewardDataType.Hero:
				needSpace[(int)E_InvenType.HeroList] += rewardData[i].count;
					break;
				case RewardDataType.Equipment:
					needSpace[(int)E_InvenType.Equipment] += rewardData[i].count;
					break;
				case RewardDataType.Pet:
					needSpace[(int)E_InvenType.Pet] += rewardData[i].count;
					break;
			}
		}
		if(needSpace[(int)E_InvenType.Equipment] > 0)
		{
			if(!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Equipment, needSpace[(int)E_InvenType.Equipment], true))
			{
				return false;
			}
		}
		if(needSpace[(int)E_InvenType.HeroList] > 0)
		{
			if(!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Hero, needSpace[(int)E_InvenType.HeroList], true))
			{
				return false;
			}
		}
		if(needSpace[(int)E_InvenType.Pet] > 0)
		{
			if(!GameDataManager.Instance.CheckInvenSpace(RewardDataType.Pet, needSpace[(int)E_InvenType.Pet], true))
			{
				return false;
			}
		}
		return true;
	}
}
