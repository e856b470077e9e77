/*
 * Carries one DungeonInstantData row as public fields covering map name, group, reward use,
 * timing, camera, boss and stat-rate columns plus recommended values. Like the other DNData rows
 * here, it reports "id" as its only key column and takes its table name from E_DataType.
 */
namespace Script.Data.DNData
{
    public class DungeonInstantData : Assets.src.datas.DNData
    {
        public int id;
		public short dungeon_level;
		public byte dungeon_type;
		public string map_name;
		public byte group_no;
		public short system_level_point;
		/// <summary>
		/// open, flag and is_skill_camera are bytes, not bools, so any value from 0 to 255 can be
		/// held.
		/// </summary>
		public byte open;
		public byte use_reward_type;
		public int use_reward_id;
		public byte use_reward_num;
		public byte is_skill_camera;
		public int play_time;
		public short anger_time;
		public short anger_value;
		public int camera_init;
		public int camera_end;
		public int fail_reward_id;
		public int clear_reward_id;
		public int boss_id;
		public int level_point;
		public int boss_hp;
		public byte flag;
		public int hp_rate;
		public int dex_rate;
		public int att_rate;
		public int hit_rate;
		public int avoid_rate;
		public int speed_rate;
		public int info_id_1;
		public int info_id_2;
		public int recommend_fight_point;
		public int recommend_element;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.DungeonInstantData.ToString();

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
