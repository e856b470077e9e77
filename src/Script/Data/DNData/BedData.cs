/*
 * Holds one row of the BedData table as a serializable DNData record, with a level requirement,
 * reward fields and a name id, keyed by id.
 */
using Assets.src.datas;
using System;

namespace Script.Data.DNData
{
    [Serializable]
    public class BedData : Assets.src.datas.DNData
    {
        public int id;
        public int need_level;
        public byte reward_type;
        public int reward_num;
        public int reward_id;
        public byte reward_option;
        public int max_reward_num;
        public int reward_time;
        public int name_id;

        private readonly string[] primaryKey = new string[] { "id" };
        /// <summary>
        /// The table name is taken from the enum member's name.
        /// </summary>
        private readonly string tableName = Constant.Resource.E_DataType.BedData.ToString();

        public BedData()
        {
        }

        /// <summary>
        /// プライマリーキーを取得
        /// </summary>
        /// <returns>プライマリーキー</returns>
        public override string[] getPrimaryKey()
        {
            return this.primaryKey;
        }

        /// <summary>
        /// テーブル名を取得
        /// </summary>
        /// <returns>テーブル名</returns>
        public override string getTableName()
        {
            return this.tableName;
        }

        public override string ToString()
        {
            // Only the id is printed, so id 7 gives "id : 7," with the reward fields left out.
            return string.Format("id : {0},", this.id);
        }
    }
}
