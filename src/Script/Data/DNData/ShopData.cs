/*
 * Holds one row of the shop table. Each public field matches a column, and the overrides give the
 * key column and the table name used to read it.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class ShopData : DNData
    {
        public int id;
        public byte shop_type;
        public byte need_reward_type;
        public int need_reward_id;
        public int need_reward_count;
        public byte reward_type;
        public int reward_num;
        public int reward_id;
        public byte reward_option;
        public int weight;
        public byte is_fixed;
        private readonly string[] primaryKey = new string[] { "id" };
        /// <summary>
        /// The table name is the name of E_DataType.ShopData as text, computed for each instance.
        /// </summary>
        private readonly string tableName = E_DataType.ShopData.ToString();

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
            // Shows only id; other fields are left out of the text.
            return string.Format("id : {0}", this.id);
        }
    }
}
