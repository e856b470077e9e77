/*
 * Builds marble reward sets from the MarbleData table and caches the player's marble progress from
 * the server. SetDataLoad cuts the table into sets of 21 rows. GetMarbleInfo sends a request only
 * while its cache flag is false, and ResetDaily clears that flag. Each reply yields point, curPos,
 * curNumber and challengeCount.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Script.Data.DNData;
using Script.Data.Enum;

public class MarbleDataHelper
{
	private static MarbleDataHelper instance;

	public List<MarbleSet> marbleList;
	public int curNumber;
	public int curPos;
	public int point;

    /// <summary>
    /// Stays 20 until a server reply replaces it.
    /// </summary>
    public int challengeCount = 20;

    private bool isReceveData;

	public static MarbleDataHelper Instance
	{
		get
		{
			if (instance == null)
				instance = new MarbleDataHelper();
			return instance;
		}
	}

	public void SetDataLoad()
	{
		List<MarbleData> bonus = SQLiteManager.Instance.GameDatabase.ReadTable<MarbleData>();
		if(bonus == null)
			return;
		int num = bonus.Count;
		
		if(marbleList == null)
			marbleList = new List<MarbleSet>();
		marbleList.Clear();
		MarbleSet set = null;
		for(int i = 0 ; i < num ; i++)
		{
			// Row 0 of each group of 21 sets index, turn and reward[0], and rows 1–20 fill the
			// rest. A set joins marbleList only when its row 20 is read, so 45 rows give two sets
			// and the last three rows are dropped; a null row 20 also drops its set.
			int idx = i % 21;
			if(idx == 0)
				set = new MarbleSet();
			if(bonus[i] == null)
				continue;

			if(idx == 0)
			{
				set.index = bonus[i].id;
				set.turn = bonus[i].turn;
				set.reward[idx] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(bonus[i].reward_type), bonus[i].reward_id, bonus[i].reward_count, (int)bonus[i].reward_option, 1);
			}
			else
			{
                set.reward[idx] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(bonus[i].reward_type), bonus[i].reward_id, bonus[i].reward_count, (int)bonus[i].reward_option, 1);

                if (idx == 20)
                    marbleList.Add(set);
			}
		}
	}

    public void ResetDaily()
    {
        isReceveData = false;
    }
	
	public void GetMarbleInfo(System.Action callback)
	{
        // After one success the callback runs at once, with no request.
        if (isReceveData)
        {
            callback.Invoke();
            return;
        }

		Protocol.MarbleInfo.Send(
			null, 
			delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
				// On failure the callback is never called.
				if (isSuccess)
				{
                    isReceveData = true;

                    byte playCount = sfsObject.GetByte("1");
					short index = sfsObject.GetShort("2");
					point = index;
					// point keeps the raw value; 47 gives curPos 3 and curNumber 2.
					curPos = (index) % 22;
					curNumber = index / 22;

					challengeCount = BasisType.MARBLE_PLAY_MAX.GetInt() - playCount;
					callback();
				}
			}
		);
	}
}

public class MarbleSet
{
	public int index;
	public byte turn;
	public RewardSimpleData[] reward = new RewardSimpleData[21];
}

public class MarbleContent
{
	public int index;
	public int rewardIndex;
	public int rewardAmount;
}
