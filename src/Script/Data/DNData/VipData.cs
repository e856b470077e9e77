/*
 * Holds one row of the VIP table, pairing a VIP level with an exp value. The table name comes from
 * E_DataType.VipData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class VipData : DNData
    {
        public byte vip_level;
        public int exp;

        /// <summary>
        /// Keyed by vip_level rather than an id column, since this class has no id field.
        /// </summary>
        private readonly string[] primaryKey = new string[] { "vip_level" };

        private readonly string tableName = E_DataType.VipData.ToString();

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
            // Labels vip_level as "id", so level 3 prints as "id : 3".
            return string.Format("id : {0}", this.vip_level);
        }
    }
}
