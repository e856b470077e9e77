namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    /// <summary>
    /// One row of the DungeonMonsterData table: which monster spawns in a dungeon, at which zone,
    /// wave and pos, and when.
    /// </summary>
    public class DungeonMonsterData : DNData
    {
        public int id;
        public int dungeon_id;
        public int monster_id;
        public short zone;
        public short wave;
        public short pos;
        /// <summary>
        /// Units follow the names: _sec means seconds and _min means minutes.
        /// </summary>
        public int spwan_delay_time_sec;
        public int spwan_cooltime_sec;
        public int schedule_start_min;
        public int schedule_duration_min;
        public int schedule_cycle_min;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.DungeonMonsterData.ToString();

        public override string[] getPrimaryKey()
        {
            return this.primaryKey;
        }

        public override string getTableName()
        {
            return this.tableName;
        }
    }
}
