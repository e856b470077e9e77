/*
 * Carries one FriendBuffData row as public fields: friend type, hour, a buff type and value, a
 * reward type, id, count and option, and blue_tooth_buff_value. It reports "id" as the only key
 * column.
 */
namespace Script.Data.DNData
{
    public class FriendBuffData  : Assets.src.datas.DNData
    {
        public int id;
		public byte friend_type;
		public int hour;
		public byte bufff_type;
		/// <summary>
		/// buff_value and blue_tooth_buff_value are shorts, capped at 32767.
		/// </summary>
		public short buff_value;
		public byte reward_type;
		public int reward_id;
		public int reward_count;
		public byte reward_option;
		public short blue_tooth_buff_value;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.FriendBuffData.ToString();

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
