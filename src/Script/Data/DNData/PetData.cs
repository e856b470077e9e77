/*
 * Carries one PetData row as public fields: guide book place and vector, prefab id, charge, grade,
 * max level, attribute type, piece count, attack, fight point, passive and active skill ids with
 * their text ids, two dissolve rewards and two next pet ids. It is keyed on id alone.
 */
namespace Script.Data.DNData
{
    public class PetData : Assets.src.datas.DNData
    {
        public int id;
		public string get_place;
		public byte guide_book_tab_no;
		public short guide_book_no;
		public int guide_book_vector_x;
		public int guide_book_vector_y;
		public int guide_book_vector_z;
		public int guide_book_vector_offest;
		public int prefab_id;
		public byte pet_charge;
		public byte grade;
		public short max_level;
		public int attribute_type;
		public byte piece_count;
		/// <summary>
		/// attack is a short here, so it tops out at 32767.
		/// </summary>
		public short attack;
		public int fight_point;
		public int passive_skill_id;
		public int active_skill_id;
		public int passive_skill_text_id;
		public int active_skill_text_id;
		public byte dissolve_reward_01_type;
		public int dissolve_reward_01_id;
		public byte dissolve_reward_02_type;
		public int dissolve_reward_02_id;
		public int next_pet_id;
		public int next_special_pet_id;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.PetData.ToString();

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
            // Trailing comma: "id : 4,".
            return string.Format("id : {0},", this.id);
        }
    }
}
