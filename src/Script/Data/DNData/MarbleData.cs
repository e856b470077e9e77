/*
 * Carries one MarbleData row: a turn number and one reward type, id, count and option, with "id"
 * as the only key column and the table name from E_DataType.MarbleData.
 */
namespace Script.Data.DNData
{
    public class MarbleData : Assets.src.datas.DNData
    {
        public int id;
        /// <summary>
        /// turn is a byte, so it holds 0 to 255.
        /// </summary>
        public byte turn;
        public byte reward_type;
        public int reward_id;
        public int reward_count;
        public byte reward_option;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.MarbleData.ToString();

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
            return string.Format("id : {0}", this.id);
        }
    }
}
