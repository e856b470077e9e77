/*
 * Carries one SetOptionData row: four option type bytes, four option value ints and four buff
 * attribute bytes, numbered 1 to 4. The DNData overrides report "id" as key column and a name from
 * E_DataType as table.
 */
namespace Script.Data.DNData
{
    public class SetOptionData : Assets.src.datas.DNData
    {
        public int id;
 		public byte option_type_1;
		public byte option_type_2;
		public byte option_type_3;
		public byte option_type_4;
		public int option_value_1;
		public int option_value_2;
		public int option_value_3;
		public int option_value_4;
		public byte buff_attribute_1;
		public byte buff_attribute_2;
		public byte buff_attribute_3;
		public byte buff_attribute_4;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.SetOptionData.ToString();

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
            // Formats only the id, e.g. "id : 6".
            return string.Format("id : {0}", this.id);
        }
    }
}
