/*
 * Manages reputation titles. SetDataLoad reads the buff table into reputationDic and resets
 * isReceiveData. LoadData then fetches the owned title ids from the server once and appends them
 * to haveReputationList, and later calls go straight to the callback. Reputation holds one title's
 * buff values. ReputationSort orders titles with the equipped one first and owned ones next.
 */
using Script.Data.DNData;
using Script.Data.Enum;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class ReputationDataHelper
{
	public const int FIRST_REPUTATION_INDEX = 72001;
	public const int LAST_REPUTATION_INDEX = 72999;
    private static ReputationDataHelper instance;
	public Dictionary<int, Reputation> reputationDic;
	public bool isReceiveData;
	public List<int> haveReputationList;

	public int firstReputationIndex { get; private set; }
	public int lastReputationIndex { get; private set; }

	/// <summary>
	/// GetReputation and GetRepution both return null for an unknown id.
	/// </summary>
	public Reputation GetReputation(int index)
	{
		if (reputationDic.ContainsKey(index))
			return reputationDic[index];
		return null;
	}

	#region Constructor
	public ReputationDataHelper()
    {
		haveReputationList = new List<int>();
	}
	#endregion
	#region View Methods
	/// <summary>
	/// After the first success, isReceiveData stays true until SetDataLoad clears it. Only then
	/// does another call go back to the server.
	/// </summary>
	public void LoadData(Action callback)
	{
		if(!isReceiveData)
		{
			Protocol.GetTitleList.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
			{
				if (isSuccess)
				{
					isReceiveData = true;

					ISFSArray sfsList = sfsObject.GetSFSArray("1");
					for (int n = 0; n < sfsList.Count; n++)
					{
						ISFSObject data = sfsList.GetSFSObject(n);
						// Each array element carries the owned title id under key "1".
						AddReputaion(data.GetInt("1"));
					}
					callback();
				}
				else
				{
					// On failure only the error lookup runs, and the callback is never invoked.
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}
		else
		{
			callback();
		}
	}
	public List<Reputation> GetAllReputationList()
	{
		var list = new List<Reputation>();

		foreach (var _reputation in reputationDic)
		{
			var r = _reputation.Value;

			if (r.ID == 0)
			{
				continue; // 무칭호는 넣지않음
			}

			list.Add(r);
		}

		return list;
	}

	public static ReputationDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ReputationDataHelper();
            }
            return instance;
        }
    }
    public void SetDataLoad()
    {
		isReceiveData = false;
		List<Script.Data.DNData.ReputationBuffData> list = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.ReputationBuffData>();
        if (list == null) return;
        int length = list.Count;
        if(reputationDic == null)
			reputationDic = new Dictionary<int,Reputation>();
        
        reputationDic.Clear();

		// Add throws on a repeated id, so title ids must be unique.
		for (int i = 0; i < length; i++)
        {
            if (list[i] == null) continue;
			Reputation data = new Reputation();
            data.ID = list[i].id;
			data.NameCode = data.ID;
			data.reputationType = Constant.ToEnum<E_RepuType>(list[i].reputation_type);
            data.reputationValue = Extensions.ShortToPermil(list[i].reputation_value);
            data.buffType = Constant.ToEnum<E_StatType>(list[i].buff_type);
			data.buffValue = Extensions.ShortToPermil(list[i].buff_value_rate);
			reputationDic.Add(data.ID, data);

			// firstReputationIndex takes the id of the first row read while it is still 0.
			// lastReputationIndex ends as the id of the last row read.
			if (firstReputationIndex == 0)
				firstReputationIndex = data.ID;
			lastReputationIndex = data.ID;
		}
    }
	public Reputation GetCurrentReputation()
	{
		UserInfo userInfo = GameDataManager.Instance.userInfo;
		if (!reputationDic.ContainsKey(userInfo.ReputationID))
		{
			// An equipped id missing from the table gives a new Reputation with ID 0 rather than
			// null.
			return new Reputation() { ID = 0 };
		}
		return reputationDic[userInfo.ReputationID];
	}
	#endregion
	#region Protected and Private Methods
	public string GetName(int id)
	{
		if (id == 0)
			return string.Empty;

		if (reputationDic.ContainsKey(id))
			return LocalizationData.Instance.GetWord(reputationDic[id].NameCode);
		return string.Empty;
	}
	public Reputation GetRepution(int id)
	{
		if (reputationDic.ContainsKey(id))
			return reputationDic[id];
		return null;
	}
	public string GetReputationBuff(int id)
	{
		// The indexer throws for an id not in reputationDic.
		var data = reputationDic[id];
		// The value is scaled by 100 before formatting; for example, a buff value of 0.05 is shown
		// as 5.
		return string.Format(data.reputationType.ToString(data.buffType), data.GetBuffValue() * 100);
	}
	#endregion
	public void Clear()
	{
		haveReputationList.Clear();
	}
	public void AddReputaion(int id)
	{
		haveReputationList.Add(id);
	}
	public int GetCount()
	{
		return haveReputationList.Count;
	}
	/// <summary>
	/// The index is a position in haveReputationList, not a title id. A position out of range
	/// throws.
	/// </summary>
	public Reputation GetReputationByIndex(int index)
	{
		return GetRepution(haveReputationList[index]);
	}
}
public class Reputation
{
	public int ID;
	public int NameCode;
	public E_RepuType reputationType;
	public ObscuredFloat reputationValue;
	public E_StatType buffType;
	public ObscuredFloat buffValue;

	public Reputation()
	{
	}
	/// <summary>
	/// Stat titles return buffValue; all other types return reputationValue.
	/// </summary>
	public float GetBuffValue()
	{
		if (reputationType == E_RepuType.Stat)
			return buffValue;
		return reputationValue;
	}
	public string Name
	{
		get
		{
			return LocalizationData.Instance.GetWord(ID);
		}
	}
	public string Buff
	{
		get
		{
			return ReputationDataHelper.Instance.GetReputationBuff(ID);
		}
	}
	public string Mission
	{
		get
		{	// 어짜피 보상 ID를 칭호보상에서 미션스트링 인덱스에 쓰으니 저 함수로 대체함
			return LocalizationData.Instance.GetString(MissionDataHelper.Instance.GetMissionStringIndexFromRewardId(ID));
		}
	}
}
/// <summary>
/// 칭호 판매창 정렬기준
/// </summary>
public class ReputationSort : Comparer<Reputation>
{
	public static Comparer<Reputation> instance = new ReputationSort();
	/// <summary>
	/// The equipped title sorts first and owned titles before unowned ones. Ties return 0, so order
	/// within each group is not defined here.
	/// </summary>
	public override int Compare(Reputation item1, Reputation item2)
	{
		int equipID = GameDataManager.Instance.userInfo.ReputationID;
		if (item1.ID == equipID && item2.ID != equipID)
			return -1;
		if (item1.ID != equipID && item2.ID == equipID)
			return 1;

		if (ReputationDataHelper.Instance.haveReputationList.Contains(item1.ID) && !ReputationDataHelper.Instance.haveReputationList.Contains(item2.ID))
			return -1;
		if (!ReputationDataHelper.Instance.haveReputationList.Contains(item1.ID) && ReputationDataHelper.Instance.haveReputationList.Contains(item2.ID))
			return 1;
		
		return 0;
	}
}
