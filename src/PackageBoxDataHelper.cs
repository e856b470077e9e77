/*
 * Holds package box rows, each pairing a package with one reward, and answers per-package queries
 * over them. SetDataLoad reads the PackageBoxData table into packageBoxDic, keyed by row id. It
 * must run first, because both query methods enumerate that dictionary and throw
 * NullReferenceException while it is null. Several rows that share a packageId together form one
 * package's contents.
 */
using System.Collections.Generic;
using static Constant.Resource;

public class PackageBoxInfoData
{
    public int id { get; private set; }
    public int packageId { get; private set; }
    public int packageType { get; private set; }

    public RewardSimpleData reward { get; private set; }

    public PackageBoxInfoData(int id, int packageId, int packageType, int rewardType, int rewardId, int rewardCnt, int rewardOp)
    {
        this.id = id;
        this.packageId = packageId;
        this.packageType = packageType;
        // The raw reward type number is converted to RewardDataType before the reward is built.
        this.reward = new RewardSimpleData(Constant.ToEnum<RewardDataType>(rewardType), rewardId, rewardCnt, rewardOp);
    }
}

public class PackageBoxDataHelper
{
    private static PackageBoxDataHelper instance = null;

    public static PackageBoxDataHelper Instance
    {
        get
        {
            if (instance == null)
                instance = new PackageBoxDataHelper();
            return instance;
        }
    }
    
    private Dictionary<int, PackageBoxInfoData> packageBoxDic;

    /// <summary>
    /// Scans every row linearly, so results follow the dictionary's enumeration order. Each hero
    /// gets the row id in uidOfMaster, so every returned hero carries the id of the row it came
    /// from.
    /// </summary>
    public List<Hero> GetHeroChoiceList(int packageId) 
    {
        var ret = new List<Hero>();
        var enumerator = packageBoxDic.GetEnumerator();
        while(enumerator.MoveNext())
        {
            var packageBoxData = enumerator.Current.Value;
            if(packageBoxData.packageId == packageId)
            {
                var hero = packageBoxData.reward.RewardHero;
                hero.uidOfMaster = packageBoxData.id;
                ret.Add(hero);
            }
        }
        return ret;
    }

    /// <summary>
    /// An unknown packageId gives an empty list.
    /// </summary>
    public List<RewardSimpleData> GetPackageRewards(int packageId)
    {
        var ret = new List<RewardSimpleData>();
        var enumerator = packageBoxDic.GetEnumerator();
        while(enumerator.MoveNext())
        {
            var packageBoxData = enumerator.Current.Value;
            if(packageBoxData.packageId == packageId)
            {
                ret.Add(packageBoxData.reward);
            }
        }
        return ret;
    }

    public void SetDataLoad()
    {
        List<Script.Data.DNData.PackageBoxData> packageBoxList = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.PackageBoxData>();
        // A null table result returns before clearing and keeps any previously loaded rows. Null
        // rows are skipped, and a repeated id throws at Add.
        if (packageBoxList == null)
            return;
        
        int length = packageBoxList.Count;

        if (packageBoxDic == null)
            packageBoxDic = new Dictionary<int, PackageBoxInfoData>();

        packageBoxDic.Clear();

        for (int i = 0; i < length; i++)
        {
            if (packageBoxList[i] == null)
                continue;

            var packageBoxData = 
                new PackageBoxInfoData(packageBoxList[i].id
                                    , packageBoxList[i].package_id
                                    , packageBoxList[i].package_type
                                    , packageBoxList[i].reward_type, packageBoxList[i].reward_id
                                    , packageBoxList[i].num
                                    , packageBoxList[i].reward_option);
            packageBoxDic.Add(packageBoxData.id, packageBoxData);
        }
    }
}
