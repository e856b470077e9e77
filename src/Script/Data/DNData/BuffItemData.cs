namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    /// <summary>
    /// One row of the BuffItemData table, keyed by id. buff_type and buff_stat_type are stored as
    /// bytes.
    /// </summary>
    public class BuffItemData : DNData
    {
        public int id;
        public byte buff_type;
        public byte buff_stat_type;
        public int buff_value;
        public int buff_time;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.BuffItemData.ToString();

        public override string[] getPrimaryKey()
        {
            return this.primaryKey;
        }

        public override string getTableName()
        {
            return this.tableName;
        }
    }
}
