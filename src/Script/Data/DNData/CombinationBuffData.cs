/*
 * Carries one CombinationBuffData row as public fields, from combination_type and open_level
 * through five need_obj ids to buff_type and buff_value. The DNData overrides report "id" as the
 * sole primary key column and take the table name from E_DataType.CombinationBuffData.
 */
namespace Script.Data.DNData
{
    public class CombinationBuffData : Assets.src.datas.DNData
    {
        public int id;
		public byte combination_type;
		public int open_level;
		public int need_obj_01_id;
		public int need_obj_02_id;
		public int need_obj_03_id;
		public int need_obj_04_id;
		public int need_obj_05_id;
		public byte buff_type;
		public int buff_value;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.CombinationBuffData.ToString();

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
