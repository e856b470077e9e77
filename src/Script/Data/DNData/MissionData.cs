/*
 * Carries one MissionData row as public fields: icon, type, group, list, point, clear type, string
 * clear_option and mission_parent, an int value, and three reward sets of id, count, type and
 * option. The DNData overrides key it on id and take the table name from E_DataType.
 */
namespace Script.Data.DNData
{
    public class MissionData : Assets.src.datas.DNData
    {
        public int id;
		public int icon_no;
		public byte mission_type;
		public byte group_no;
		public byte list;
		public short point;
		public byte clear_type;
		/// <summary>
		/// clear_option and mission_parent are strings, not numbers.
		/// </summary>
		public string clear_option;
		public int value;
		public string mission_parent;
		
        public int reward_id1;
        public int reward_count1;
		public byte reward_type1;
		public byte reward_option1;

        public int reward_id2;
        public int reward_count2;
		public byte reward_type2;
		public byte reward_option2;

        public int reward_id3;
        public int reward_count3;
		public byte reward_type3;
		public byte reward_option3;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.MissionData.ToString();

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
