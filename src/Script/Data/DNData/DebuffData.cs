/*
 * Carries one DebuffData row: a debuff type, chance, value and time, keyed by id alone through the
 * DNData overrides.
 */
namespace Script.Data.DNData
{
    public class DebuffData : Assets.src.datas.DNData
    {
        public int id;
		public byte debuff_type;
		/// <summary>
		/// chance is a byte and debuff_time a short, so they hold 0 to 255 and up to 32767.
		/// </summary>
		public byte chance;
		public int debuff_value;
		public short debuff_time;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.DebuffData.ToString();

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
