/*
 * Carries one EquipmentData row as public fields: two dissolve reward type and id pairs, guide
 * book place, parts, grade, piece count, option and set option ids, fight point and price. The
 * table name and the "id" key come from the DNData overrides.
 */
namespace Script.Data.DNData
{
    public class EquipmentData : Assets.src.datas.DNData
    {
        public int id;
		public byte dissolve_reward_01_type;
		public int dissolve_reward_01_id;
		public byte dissolve_reward_02_type;
		public int dissolve_reward_02_id;
		public string get_place;
		public byte guide_book_tab_no;
		public short guide_book_no;
		public byte parts;
		public byte grade;
		public byte piece_count;
		public byte basic_option;
		public int basic_bonus_value;
		public int set_option_id;
		public short fight_point;
		public int price;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.EquipmentData.ToString();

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
            // The format ends in a comma, giving "id : 5," for id 5.
            return string.Format("id : {0},", this.id);
        }
    }
}
