/*
 * Carries one HeroData row as public fields, from text and message ids, dissolve rewards and guide
 * book placement through class, grade, level caps and base stats to leader buff values, attack
 * ids, skill ids and a combo skill. getPrimaryKey reports "id" as the sole key column and
 * getTableName a name from E_DataType.HeroData; ToString prints only the id.
 */
namespace Script.Data.DNData
{
    public class HeroData : Assets.src.datas.DNData
    {
        public int id;
		public int group_id;
		public int class_text_id;
		public int die_text_id;
		public int skill1_msg_id;
		public int skill2_msg_id;
		public byte dissolve_reward_01_type;
		public int dissolve_reward_01_id;
		public byte dissolve_reward_02_type;
		public int dissolve_reward_02_id;
		public string get_place;
		public byte guide_book_tab_no;
		public byte guide_book_no;
		public int guide_book_vector_x;
		public int guide_book_vector_y;
		public int guide_book_vector_z;
		public int guide_book_vector_offset;
		public int prefab_no;
		public byte charge_type;
		public byte hero_class;
		public byte grade;
		/// <summary>
		/// max_level is a short and the three max count fields are bytes, so those caps stay within
		/// 32767 and 255.
		/// </summary>
		public short max_level;
		public int piece_id;
		public int piece_count;
		public byte max_strength_count;
		public byte max_equipment_count;
		public byte max_relic_count;
		public byte attribute_type;
		public short attribute_value;
		public int hp;
		public int attack;
		public int dex;
		public int hit;
		public int avoid;
		public int speed;
		public short radius;
		public int absorb_hp_rate;
		public int skill_attack_rate;
		public int debuff_time;
		public short attack_speed;
		public short move_speed;
		public int cool_time_speed;
		public int aggro_point;
		public int fight_point;
		public int leader_buff_name;
		public byte leader_buff_type;
		public short leader_buff_value_0;
		public short leader_buff_value_1;
		public short leader_buff_value_2;
		public short leader_buff_value_3;
		public int attack1;
		public int attack2;
		public int attack3;
		public int skill1_id;
		public int skill1_text_id;
		public int skill2_id;
		public int skill2_text_id;
		public int passive_skill_id;
		public int passive_text_id;
		/// <summary>
		/// is_human is a byte rather than a bool, so it can hold any value from 0 to 255.
		/// </summary>
		public byte is_human;
		public int scale;
		public byte buff_attribute;
		public int combo_skill_id;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.HeroData.ToString();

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
            // Trailing comma: id 3 prints as "id : 3,".
            return string.Format("id : {0},", this.id);
        }
    }
}
