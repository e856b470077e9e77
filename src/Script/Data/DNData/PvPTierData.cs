/*
 * Row type for the PvP tier table, giving the database layer its table name and primary key.
 */
using Assets.src.datas;

namespace Script.Data.DNData
{
    public class PvPTierData : Assets.src.datas.DNData
    {
        public int id;
        public int min_score;
        public int max_score;
        public int reset_score;
        public int down_grade_score;

        /// <summary>
        /// id is the sole primary key column.
        /// </summary>
        private readonly string[] primaryKey = { "id", };

        /// <summary>
        /// The table name is the name of the PvPTierData enum member.
        /// </summary>
        private readonly string tableName = global::Constant.Resource.E_DataType.PvPTierData.ToString();

        public override string[] getPrimaryKey()
        {
            return primaryKey;
        }

        public override string getTableName()
        {
            return tableName;
        }
        /// <summary>
        /// Shows only the id.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id : {0}", id);
        }
    }
}
