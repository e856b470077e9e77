/*
 * Keeps every mission definition in missionDic by ID and tracks progress and per-group new flags.
 * SetDataLoad builds the dictionary from the MissionData table. SetMission applies server
 * progress, while AddMission and ClearMission apply local progress and clears. Missions with
 * consecutive IDs and one group number form a chain whose progress passes from a cleared step to
 * the next ID. Reaching a goal sets the group's new flag through CompleteMission, and ResetMission
 * zeroes daily or weekly missions.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDataHelper
{
	private static MissionDataHelper instance;
	public Dictionary<int, Mission> missionDic;

	public bool isNewDaily;
	public bool isNewWeekly;
	public bool isNewAchievement;

	bool isReceiveDaily;
	bool isReceiveWeekly;
	bool isReceiveAchievement;

	List<string> missionMessage = new List<string>();

	public static MissionDataHelper Instance
	{
		get
		{
			if (instance == null)
				instance = new MissionDataHelper();
			return instance;
		}
	}
	
	public void SetDataLoad()
	{
		isReceiveAchievement = false;
		isReceiveWeekly = false;
		isReceiveDaily = false;

        List<Script.Data.DNData.MissionData> mission = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.MissionData>();
        // A null table returns early and keeps missionDic as it was.
        if (mission == null)
            return;
        int num = mission.Count;
		if(missionDic == null)
			missionDic = new Dictionary<int, Mission>();
		missionDic.Clear();
		for(int i = 0 ; i < num ; i++)
		{
			if(mission[i] == null)
				continue;
			
			Mission missionData = new Mission();
            missionData.ID = mission[i].id;
			// The text key is the mission ID itself.
			missionData.stringID = missionData.ID;
            missionData.iconName = mission[i].icon_no;
            missionData.missionGroup = (MissionGroup)mission[i].mission_type;

			missionData.group = mission[i].group_no;
			missionData.list = mission[i].list;
            missionData.option = mission[i].clear_option;
            missionData.value = mission[i].value;
            missionData.clearPoint = mission[i].mission_parent;
            missionData.reward[0] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(mission[i].reward_type1), mission[i].reward_id1, mission[i].reward_count1, (int)mission[i].reward_option1, 1);
			missionData.reward[1] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(mission[i].reward_type2), mission[i].reward_id2, mission[i].reward_count2, (int)mission[i].reward_option2, 1);
			missionData.reward[2] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(mission[i].reward_type3), mission[i].reward_id3, mission[i].reward_count3, (int)mission[i].reward_option3, 1);
            missionData.Point = mission[i].point;

			// A list of 2 also marks the mission with ID−1 as grouped, so that mission must
			// already be loaded; rows must come in ID order or the indexer throws. Any list other
			// than 1 or 2 also marks a group, and a 1 stays ungrouped unless a 2 follows it.
			if(missionData.list == 2)
			{
				missionDic[missionData.ID - 1].isGroup = true;
				missionData.isGroup = true;
			}
			else if(missionData.list != 1)
			{
				missionData.isGroup = true;
			}
		
			// A repeated ID makes Add throw.
			missionDic.Add(missionData.ID, missionData);
		}
	}

	public bool isNewMission
	{
		get
		{
			if(isNewDaily || isNewWeekly || isNewAchievement)
				return true;
			return false;
		}
	}

	public bool IsReceiveMission(MissionGroup group)
	{
		return false;
	}


	public void SetReceiveMission(MissionGroup group, bool isReceive)
	{
		switch(group)
		{
		case MissionGroup.Daily:
			isReceiveDaily = isReceive;
			break;
		case MissionGroup.Weekly:
			isReceiveWeekly = isReceive;
			break;
		case MissionGroup.Achievement:
			isReceiveAchievement = isReceive;
			break;
		}
	}
	
	/// <summary>
	/// Copies server progress into the definition, marks it in progress and appends it to the
	/// caller's list; unknown IDs are ignored.
	/// </summary>
	public void SetMission(int id, int num, byte state, ref List<Mission> missionList)
	{
		if(missionDic.ContainsKey(id) == true)
		{
			missionDic[id].isIng = true;
			missionDic[id].CompleteNum = num;
			missionDic[id].State = state;
			missionList.Add(missionDic[id]);
		}
	}

	public List<Mission> GetMission(MissionGroup group)
	{
		List<Mission> missionList = new List<Mission>();
		
		// Order follows dictionary enumeration, not ID.
		foreach(var mission in missionDic)
		{
			if(mission.Value.missionGroup == group)
			{
				missionList.Add(mission.Value);
			}
		}
		
		return missionList;
	}

    /// <summary>
    /// Sums Point over the group's missions at State 2 or more; two such missions worth 10 and 20
    /// give 30.
    /// </summary>
    public int GetMissionPoint(MissionGroup group)
    {
        int point = 0;
        foreach (var mission in missionDic)
        {
            if (mission.Value.missionGroup == group && mission.Value.State >= 2)
            {
                point += mission.Value.Point;
            }
        }

        return point;
    }
	
	public void SetNewMission(MissionGroup group, bool isNew)
	{
		switch(group)
		{
		case MissionGroup.Daily:
			isNewDaily = isNew;
			break;
		case MissionGroup.Weekly:
			isNewWeekly = isNew;
			break;
		case MissionGroup.Achievement:
			isNewAchievement = isNew;
			break;
		}
	}
	
	/// <summary>
	/// Only raises the group's new flag; the ID must exist or the indexer throws.
	/// </summary>
	public void CompleteMission(int id)
	{
		SetNewMission(missionDic[id].missionGroup, true);
	}

	/// <summary>
	/// Returns the stringID of the first mission, in dictionary order, that has the ID in any of
	/// its three rewards, or 0 when none has it.
	/// </summary>
	public int GetMissionStringIndexFromRewardId(int rewardId)
	{
		foreach(Mission mission in missionDic.Values)
		{
			if(mission.reward[0].RewardId == rewardId
			   || mission.reward[1].RewardId == rewardId
			   || mission.reward[2].RewardId == rewardId)
			{
				return mission.stringID;
			}
		}
		return 0;
	}

	// Counts progress of the mission with that ID, or adds to it (isSet sets it). A cleared step of a
	// group hands on to the next step, as in ClearMission. Only isOver keeps a count past the goal,
	// for steps that carry it on; reaching the goal raises the group's new flag. Unknown IDs are ignored.
	public void AddMission(MissionID type, int count = 1, bool isOver = false, bool isSet = false)
	{
		int id = (int)type;
		if(missionDic.ContainsKey(id) == false)
			return;
		// Walks past cleared steps: with IDs 10, 11 and 12 in one group and 10 and 11 at State 2,
		// progress lands on 12.
		while(missionDic[id].State >= 2 && missionDic[id].isGroup && missionDic.ContainsKey(id+1) && missionDic[id+1].group == missionDic[id].group)
			id++;

		Mission mission = missionDic[id];
		if(mission.State >= 2)
			return;
		// reached is read before adding, so only the call that crosses the goal raises the flag.
		// With value 10, a count of 8 plus 5 gives 13, which is clamped to 10 without isOver and
		// raises it.
		bool reached = mission.CompleteNum >= mission.value;
		mission.CompleteNum = isSet ? count : mission.CompleteNum + count;
		if(isOver == false && mission.CompleteNum > mission.value)
			mission.CompleteNum = mission.value;
		if(reached == false && mission.CompleteNum >= mission.value)
			CompleteMission(id);
	}

	public void ClearMission(int id)
	{
		// State 2 also makes AddMission skip this step and GetMissionPoint count it.
		missionDic[id].State = 2;

		if(missionDic[id].isGroup && missionDic.ContainsKey(id+1))
		{
			int group = missionDic[id].group;
			if(missionDic[id+1].group == group)
			{
				missionDic[id].isIng = false;
				missionDic[id+1].isIng = true;
				// A count of 12 carried onto a step with value 10 raises the new flag at once.
				missionDic[id+1].CompleteNum = missionDic[id].CompleteNum;
				if(missionDic[id+1].CompleteNum >= missionDic[id+1].value)
					CompleteMission(id+1);
			}
		}
	}

    public void CompleteMissionInfo(string info)
    {
        missionMessage.Add(info);
    }

	/// <summary>
	/// Only Daily and Weekly reset, and isIng is left as it is.
	/// </summary>
	public void ResetMission(MissionGroup group)
	{
		if(group == MissionGroup.Daily)
		{
			foreach(var mission in missionDic)
			{
				if(mission.Value.missionGroup == group)
				{
					mission.Value.State = 0;
					mission.Value.CompleteNum = 0;
				}
			}
			isNewDaily = false;
		}
		else if(group == MissionGroup.Weekly)
		{
			foreach(var mission in missionDic)
			{
				if(mission.Value.missionGroup == group)
				{
					mission.Value.State = 0;
					mission.Value.CompleteNum = 0;
				}
			}
			isNewWeekly = false;
		}
	}
}
