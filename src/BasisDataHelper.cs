/*
 * Caches two SQLite tables of settings in memory, keyed by BasisType, and serves them as bool, int
 * or string. SetDataLoad fills one dictionary of single values and one of values indexed by a
 * sequence number, and the getters then read from these without touching the database. Each raw
 * string is converted once at load according to the type's Data_Unit, and a getter must match that
 * unit, because it unboxes the stored value. Lookups that miss, including any made before loading,
 * return false, 0 or an empty string.
 */
using Script.Data.DNData;
using Script.Data.Enum;
using System.Collections.Generic;
using UnityEngine;

public class BasisDataHelper
{
    #region Static var

    private static BasisDataHelper instance;

    #endregion

    #region Var

    private Dictionary<BasisType, System.IConvertible> basisDataDic;

    private Dictionary<BasisType, Dictionary<int, System.IConvertible>> basisDetailDataDic;

    #endregion

    #region Public function

    public BasisDataHelper()
    {
    }

    public static BasisDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BasisDataHelper();
            }
            return instance;
        }
    }

    public void SetDataLoad()
    {
        ReadBasisData();
        ReadBasisDetailData();
    }

    /// <summary>
    /// If the table read returns null, earlier contents stay as they are, since the method returns
    /// before Clear. Rows whose id maps to no BasisType are skipped, and for repeated ids the first
    /// row wins.
    /// </summary>
    private void ReadBasisData()
    {
        List<BasisData> list = SQLiteManager.Instance.GameDatabase.ReadTable<BasisData>();

        if (list == null)
            return;

        int count = list.Count;

        if (basisDataDic == null)
        {
            basisDataDic = new Dictionary<BasisType, System.IConvertible>(count);
        }

        basisDataDic.Clear();

        for (int i = 0; i < count; i++)
        {
            if (list[i] == null) continue;
            BasisType basisType = BasisType.GetByKey(list[i].id);
            if (basisType == null) continue;
            if (basisDataDic.ContainsKey(basisType)) continue;

            // Booleans are true for any text except "0". Units outside the four handled kinds add
            // nothing.
            if (basisType.Data_Unit == DataUnit.BOOLEAN) basisDataDic.Add(basisType, list[i].data != "0");
            else if (basisType.Data_Unit == DataUnit.STRING) basisDataDic.Add(basisType, list[i].data);
            else if (basisType.Data_Unit.IsInteger)
            {
                // Integer units are stored as int when the text fits, otherwise as long.
                // long.Parse throws on text that is not a number, and that exception leaves
                // SetDataLoad before the detail table is read.
                int IntData = 0;
                if (int.TryParse(list[i].data, out IntData))
                {
                    basisDataDic.Add(basisType, IntData);
                }
                else
                {
                    basisDataDic.Add(basisType, long.Parse(list[i].data));
                }
            }
            else if (basisType.Data_Unit.IsLong) basisDataDic.Add(basisType, long.Parse(list[i].data));
        }
    }

    private void ReadBasisDetailData()
    {
        List<BasisDetailData> list = SQLiteManager.Instance.GameDatabase.ReadTable<BasisDetailData>();

        if (list == null)
            return;

        int count = list.Count;

        if (basisDetailDataDic == null)
            basisDetailDataDic = new Dictionary<BasisType, Dictionary<int, System.IConvertible>>(count);

        basisDetailDataDic.Clear();

        for (int i = 0; i < count; i++)
        {
            if (list[i] == null) continue;
            BasisType basisType = BasisType.GetByKey(list[i].basis_data_id);
            if (basisType == null) continue;
            // The inner dictionary for a type is created the first time the type is seen, and for
            // a repeated type and seq pair only the first row is kept. Integer units here use
            // int.Parse, so a value outside int range throws.
            if (basisDetailDataDic.ContainsKey(basisType) == false) basisDetailDataDic.Add(basisType, new Dictionary<int, System.IConvertible>());
            if (basisDetailDataDic[basisType].ContainsKey(list[i].seq)) continue;

            if (basisType.Data_Unit == DataUnit.BOOLEAN) basisDetailDataDic[basisType].Add(list[i].seq, list[i].data != "0");
            else if (basisType.Data_Unit == DataUnit.STRING) basisDetailDataDic[basisType].Add(list[i].seq, list[i].data);
            else if (basisType.Data_Unit.IsInteger) basisDetailDataDic[basisType].Add(list[i].seq, int.Parse(list[i].data));
        }
    }

    public bool GetBool(BasisType basisType)
    {
        return isContainsKey(basisType) ? (bool)basisDataDic[basisType] : default(bool);
    }

    public int GetInt(BasisType basisType)
    {
        // Stored values may be int or long, so they are widened to long and clamped: a stored
        // 3000000000 becomes 2147483647.
        return isContainsKey(basisType) ? (int)System.Math.Max(int.MinValue, System.Math.Min(int.MaxValue, System.Convert.ToInt64(basisDataDic[basisType]))) : default(int);
    }

    public string GetString(BasisType basisType)
    {
        return isContainsKey(basisType) ? (string)basisDataDic[basisType] : string.Empty;
    }

    public bool GetBool(BasisType basisType, int seq)
    {
        return isContainsKey(basisType, seq) ? (bool)basisDetailDataDic[basisType][seq] : default(bool);
    }

    public int GetInt(BasisType basisType, int seq)
    {
        // Detail values of integer units are always stored as int, so a direct unbox is enough
        // here.
        return isContainsKey(basisType, seq) ? (int)basisDetailDataDic[basisType][seq] : default(int);
    }

    public string GetString(BasisType basisType, int seq)
    {
        return isContainsKey(basisType, seq) ? (string)basisDetailDataDic[basisType][seq] : string.Empty;
    }

    private bool isContainsKey(BasisType basisType)
    {
        if (basisDataDic == null)
            return false;

        if (basisDataDic.ContainsKey(basisType)) return true;
        return false;
    }

    private bool isContainsKey(BasisType basisType, int seq)
    {
        if (basisDetailDataDic == null)
            return false;

        if (basisDetailDataDic.ContainsKey(basisType))
        {
            if (basisDetailDataDic[basisType].ContainsKey(seq)) return true;
        }

        return false;
    }
    #endregion
}
