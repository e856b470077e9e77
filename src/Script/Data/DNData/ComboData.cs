namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    /// <summary>
    /// One row of the ComboData table, keyed by id. inputs and speeds are held as raw strings.
    /// </summary>
    public class ComboData : DNData
    {
        public int id;
        public string inputs;
        public string speeds;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.ComboData.ToString();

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
