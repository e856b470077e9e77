/*
 * Carries one MonsterData row as public fields: prefab name, guide book vector and offset, message
 * ids, type, charge, player-attack flag, grade, level, attribute, base stats, radius and collider
 * values, three attack ids, seven boss skill ids and scale. getPrimaryKey reports "id" as the only
 * key column and getTableName a name from E_DataType.
 */
namespace Script.Data.DNData
{
    public class MonsterData : Assets.src.datas.DNData
    {
        public int id;
		public string prefab_name;
		public int guide_book_vector_x;
		public int guide_book_vector_y;
		public int guide_book_vector_z;
		public int guide_book_offset;
		public int die_msg_id;
		public int msg1_id;
		public int msg2_id;
		public int msg3_id;
		public int skill1_msg_id;
		public int skill2_msg_id;
		public byte monster_type;
		public byte monster_charge;
		/// <summary>
		/// is_player_attack is a byte, not a bool, so any of 0 to 255 can be stored.
		/// </summary>
		public byte is_player_attack;
		public byte grade;
		public short level;
		public byte attribute_type;
		public short attribute_value;
		public int hp;
		public int dex;
		public int attack;
		public int hit;
		public int avoid;
		public int speed;
		public int radius;
		public int collider_x;
		public int collider_z;
		public int collider_range;
		public int attack1_id;
		public int attack2_id;
		public int attack3_id;
		public int boss_skill_id1;
		public int boss_skill_id2;
		public int boss_skill_id3;
		public int boss_skill_id4;
		public int boss_skill_id5;
		public int boss_skill_id6;
		public int boss_skill_id7;
		public int scale;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.MonsterData.ToString();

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
            // Output ends in a comma: "id : 2,".
            return string.Format("id : {0},", this.id);
        }
    }
}
