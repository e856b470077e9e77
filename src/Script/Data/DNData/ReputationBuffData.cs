/*
 * Carries one ReputationBuffData row: a buff type and rate value and a reputation type and value,
 * keyed on id through the DNData overrides.
 */
namespace Script.Data.DNData
{
    public class ReputationBuffData : Assets.src.datas.DNData
    {
        public int id;
		public byte buff_type;
		/// <summary>
		/// Both value fields are shorts, so they hold -32768 to 32767.
		/// </summary>
		public short buff_value_rate;
		public byte reputation_type;
		public short reputation_value;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.ReputationBuffData.ToString();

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
