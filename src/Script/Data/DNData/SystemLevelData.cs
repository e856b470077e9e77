/*
 * Holds one row of the system level table: a level point value plus the reward fields granted with
 * it. The overrides give "id" as key and the table name from E_DataType.SystemLevelData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class SystemLevelData : DNData
    {
        public int id;
        public int level_point;
        public int reward_ruby;
        public int reward_segel;
        public byte reward_contents;
        public int reward_reputation;
        public int reward_etc;
        public int reward_etc_value;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.SystemLevelData.ToString();

        public override string[] getPrimaryKey()
        {
            return this.primaryKey;
        }

        public override string getTableName()
        {
            return this.tableName;
        }

        public override string ToString()
        {
            // The format ends in a comma, so id 7 prints as "id : 7,".
            return string.Format("id : {0},", this.id);
        }
    }
}
