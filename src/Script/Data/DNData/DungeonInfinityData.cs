/*
 * Carries one DungeonInfinityData row as public fields: level, time, ticket, camera ids, two
 * reward id and count pairs, six stat rate values and need_fight_point. getPrimaryKey reports the
 * single key column "id" and getTableName a name built from E_DataType.
 */
namespace Script.Data.DNData
{
    public class DungeonInfinityData : Assets.src.datas.DNData
    {
        public int id;
		public short dungeon_level;
		public short dungeon_time;
		public short system_level_point;
		public byte ticket;
		public int camera_init;
		public int camera_end;
		public int reward_id1;
		public int reward_count1;
		public int reward_id2;
		public int reward_count2;
		public int level_point;
		public int hp_rate;
		public int dex_rate;
		public int att_rate;
		public int hit_rate;
		public int avoid_rate;
		public int speed_rate;
		public int need_fight_point	;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.DungeonInfinityData.ToString();

        public override string[] getPrimaryKey()
        {
            // Returns the same array on every call, so a caller that changes it changes what later
            // calls return.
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
