/*
 * Holds one row of the stage table. It covers chapter and stage numbers, stat rates, linked stage
 * ids, camera values, rewards, boss and info ids, and recommendations. The overrides give "id" as
 * key and the table name from E_DataType.StageData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class StageData : DNData
    {
        public int id;
        public byte balance;
        /// <summary>
        /// chapter, stage and stage_time are shorts, unlike most other numeric fields, which are
        /// ints.
        /// </summary>
        public short chapter;
        public short stage;
        public byte attribute_value;
        public int hp_rate;
        public int dex_rate;
        public int att_rate;
        public int hit_rate;
        public int avoid_rate;
        public int speed_rate;
        /// <summary>
        /// Both neighbouring stage ids are stored as raw ints; this class does no lookups.
        /// </summary>
        public int pre_stage_id;
        public int next_stage_id;
        public short stage_time;
        public int level_point;
        public int system_level;
        public byte ticket;
        public int camera_init;
        public int camera_end;
        public int clear_reward_id;
        public int boss_id;
        public int boss_info;
        public int info_id_1;
        public int info_id_2;
        public int recommend_fight_point;
        public int recommend_element;
        public int icon_id;
        public int max_clear_count;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.StageData.ToString();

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
            // Unlike most row classes here, the text also carries balance, chapter and stage. The
            // values are passed as an object array, so a row with id 5, balance 1, chapter 2 and
            // stage 3 prints "id : 5, balance : 1, chapter : 2, stage : 3".
            return string.Format("id : {0}, balance : {1}, chapter : {2}, stage : {3}", new object[] { this.id, this.balance, this.chapter, this.stage });
        }
    }
}
