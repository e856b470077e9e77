/*
 * Carries one ExpData row: an id, an exp value and six numbered grade columns, all int, keyed on
 * id through the DNData overrides.
 */
namespace Script.Data.DNData
{
    public class ExpData  : Assets.src.datas.DNData
    {
        public int id;
		public int exp;
        public int grade1;
		public int grade2;
		public int grade3;
		public int grade4;
		public int grade5;
		public int grade6;


        private readonly string[] primaryKey = new string[] { "id" };
        /// <summary>
        /// Evaluated once per instance as a field initializer and returned unchanged by
        /// getTableName.
        /// </summary>
        private readonly string tableName = Constant.Resource.E_DataType.ExpData.ToString();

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
