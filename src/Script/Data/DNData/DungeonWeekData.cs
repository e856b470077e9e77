/*
 * Carries one DungeonWeekData row as public fields: dungeon level, type and time, monster count,
 * an npc id, ticket, camera ids, a clear reward id and six stat rates. The overrides take the
 * table name from E_DataType.DungeonWeekData and key it on id.
 */
namespace Script.Data.DNData
{
    public class DungeonWeekData : Assets.src.datas.DNData
    {
        public int id;
		public short dungeon_level;
		public byte dungeon_type;
		public short dungeon_time;
		public short monster_count;
		public int npc_id;
		public byte group_no;
		public short system_level_point;
		public byte ticket;
		public byte is_skill_camera;
		public int camera_init;
		public int camera_end;
		public int clear_reward_id;
		public int level_point;
		public int hp_rate;
		public int dex_rate;
		public int att_rate;
		public int hit_rate;
		public int avoid_rate;
		public int speed_rate;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.DungeonWeekData.ToString();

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
            // Gives e.g. "id : 12" for id 12, with no other fields.
            return string.Format("id : {0}", this.id);
        }
    }
}
