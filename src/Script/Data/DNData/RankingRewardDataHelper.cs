/*
 * Maps the ranking reward table and turns each row into a RankingRewardInfoData. RankingRewardData
 * declares the table columns, and the table name and primary key the database reader uses.
 * SetDataLoad stores the converted rows in rankingRewardDic by id. GetRankingRewardList returns
 * the entries for one content type.
 */
using Script.Data.DNData;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

namespace Script.Data.DNData
{
	/// <summary>
	/// One row of the ranking reward table, keyed by id.
	/// </summary>
	public class RankingRewardData : Assets.src.datas.DNData
	{
		#region DB_Column
		public int id;
		public int contents_type;
		public int rank;
		public int reward_id_01;
		public int reward_count_01;
		public int reward_id_02;
		public int reward_count_02;
		public int reward_id_03;
		public int reward_count_03;
		#endregion
		
		#region DB_overrideFields
		/// <summary>
		/// The reader finds this table through these two values, which come from getPrimaryKey and
		/// getTableName.
		/// </summary>
		private readonly string[] primaryKey = new string[] {"id"};
		private readonly string tableName = "RankingRewardData";
		public override string[] getPrimaryKey(){ return primaryKey; }
		public override string getTableName(){ return tableName; }
		#endregion
		
		#region toString
		public override string ToString()
		{
			return string.Format( "id : {0}," , id ); 
		}
		#endregion
	}
}
public class RankingRewardDataHelper
{
	#region View Methods
    private static RankingRewardDataHelper instance;
    public Dictionary<int, RankingRewardInfoData> rankingRewardDic;
    #region Constructor
    public RankingRewardDataHelper()
    {
    }
    #endregion
    #region View Methods
    public static RankingRewardDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankingRewardDataHelper();
            }
            return instance;
        }
    }
    #endregion
    /// <summary>
    /// Rebuilds rankingRewardDic in place. A null read returns early and keeps the old entries. A
    /// repeated id makes Add throw.
    /// </summary>
    public void SetDataLoad()
    {
		List<RankingRewardData> list = SQLiteManager.Instance.GameDatabase.ReadTable<RankingRewardData>();
        if (list == null) return;
        if(rankingRewardDic == null)
			rankingRewardDic = new Dictionary<int, RankingRewardInfoData>();
        
        rankingRewardDic.Clear();

        int length = list.Count;
        for (int i = 0; i < length; i++)
        {
            if (list[i] == null) continue;
			RankingRewardInfoData data = new RankingRewardInfoData();
			data.id = list[i].id;
			data.contentType = Constant.ToEnum<RankingRewardContentType>(list[i].contents_type);
			data.rank = list[i].rank;
			// The three numbered id and count columns map by position to slots 0 to 2 of the
			// paired arrays.
			data.rewardId[0] = list[i].reward_id_01;
			data.rewardId[1] = list[i].reward_id_02;
			data.rewardId[2] = list[i].reward_id_03;
			data.rewardCount[0] = list[i].reward_count_01;
			data.rewardCount[1] = list[i].reward_count_02;
			data.rewardCount[2] = list[i].reward_count_03;
			rankingRewardDic.Add( data.id, data );
        }
    }
    #endregion
    #region Protected and Private Methods
    /// <summary>
    /// The result follows dictionary enumeration order rather than rank order. An unmatched type
    /// gives an empty list.
    /// </summary>
    public List<RankingRewardInfoData> GetRankingRewardList( RankingRewardContentType type )
    {
        List<RankingRewardInfoData> resultList = new List<RankingRewardInfoData>();
        foreach (var data in rankingRewardDic)
        {
            if(data.Value.contentType == type)
            {
                resultList.Add(data.Value);
            }
        }
        return resultList;
    }
    #endregion
}

public class RankingRewardInfoData
{
	#region View Methods
	public int id;
	public RankingRewardContentType contentType;
	public int rank;
	/// <summary>
	/// The arrays are parallel and fixed at three slots: rewardId[i] pairs with rewardCount[i].
	/// </summary>
	public int[] rewardId = new int[3];
	public int[] rewardCount = new int[3];
	#region Constructor
    public RankingRewardInfoData ()
    {

    }
    #endregion
    #endregion
}
