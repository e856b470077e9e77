/*
 * Loads the CalcParamData table into one shared dictionary keyed by CalcParamType, converting each
 * row's text value by the key's Data_Unit, and serves typed lookups from it. SetDataLoad must run
 * before any getter, since the dictionary stays null until then; missing keys yield false, 0 or
 * string.Empty.
 */
using Assets.src.datas;
using System;
using System.Collections.Generic;

public class CalcParamDataHelper
{
	private static CalcParamDataHelper instance;

	private Dictionary<Script.Data.Enum.CalcParamType, IConvertible> CalcParamDic = null;

	public CalcParamDataHelper()
	{
	}

	public static CalcParamDataHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CalcParamDataHelper();
			}
			return instance;
		}
	}

	public void SetDataLoad()
	{
		List<Script.Data.DNData.CalcParamData> list = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.CalcParamData>();
		// A null table leaves any earlier contents in place.
		if (list == null)
			return;

		int cnt = list.Count;
		if (CalcParamDic == null)
		{
			CalcParamDic = new Dictionary<Script.Data.Enum.CalcParamType, IConvertible>(cnt);
		}
		CalcParamDic.Clear();
		for (int i = 0; i < cnt; i++)
		{
			if (list[i] == null)
			{
				continue;
			}
			Script.Data.Enum.CalcParamType EnumData = Script.Data.Enum.CalcParamType.GetByKey(list[i].id);
			if (EnumData == null)
			{
				continue;
			}
			// Duplicate ids keep the first row.
			if (CalcParamDic.ContainsKey(EnumData))
			{
				continue;
			}
			if (EnumData.Data_Unit == DataUnit.BOOLEAN)
			{
				// Any text other than "0" counts as true, so "1" and "2" both give true.
				CalcParamDic.Add(EnumData, list[i].value != "0");
			}
			else if (EnumData.Data_Unit == DataUnit.STRING)
			{
				CalcParamDic.Add(EnumData, list[i].value);
			}
			else if (EnumData.Data_Unit.IsInteger)
			{
				int value;
				// Values beyond int range are kept as long, e.g. "3000000000"; text that is not a
				// number makes long.Parse throw and ends the load part way.
				if (int.TryParse(list[i].value, out value))
				{
					CalcParamDic.Add(EnumData, value);
				}
				else
				{
					CalcParamDic.Add(EnumData, long.Parse(list[i].value));
				}
			}
			else if (EnumData.Data_Unit.IsLong)
			{
				CalcParamDic.Add(EnumData, long.Parse(list[i].value));
			}
		}
	}

	public bool GetBool(Script.Data.Enum.CalcParamType calcparamType)
	{
		if (calcparamType.Data_Unit != DataUnit.BOOLEAN)
		{
		}

		// The unboxing cast throws if the stored value is not a bool.
		return isContainsKey(calcparamType) ? (bool)CalcParamDic[calcparamType] : false;
	}

	public int GetInt(Script.Data.Enum.CalcParamType calcparamType)
	{
		if (!calcparamType.Data_Unit.IsInteger)
		{

		}

		// Clamps to int range: a stored long 3000000000 comes back as 2147483647.
		return isContainsKey(calcparamType) ? (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Convert.ToInt64(CalcParamDic[calcparamType]))) : 0;
	}

	public string GetString(Script.Data.Enum.CalcParamType calcparamType)
	{
		if (calcparamType.Data_Unit != DataUnit.STRING)
		{

		}

		return isContainsKey(calcparamType) ? (string)CalcParamDic[calcparamType] : string.Empty;
	}

	private bool isContainsKey(Script.Data.Enum.CalcParamType calcparamType)
	{
		if (this.CalcParamDic.ContainsKey(calcparamType))
		{
			return true;
		}
		return false;
	}
}
