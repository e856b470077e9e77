namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    /// <summary>
    /// One row of the CalcParamData table. Each parameter's value is kept as text, so callers must
    /// parse it themselves.
    /// </summary>
    public class CalcParamData : DNData
    {
        public int id;
        public string value;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.CalcParamData.ToString();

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
