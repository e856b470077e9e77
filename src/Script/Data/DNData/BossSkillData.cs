namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    /// <summary>
    /// One row of the BossSkillData table, keyed by id.
    /// </summary>
    public class BossSkillData : DNData
    {
        public int id;
        public byte special_attack_type;
        public byte target;
        public int count;
        public int warning_time;
        public int cool_time;
        public int hold_time;
        public int range;
        public int skill_id;
        public int prefab_id;
        public int radius;

        private readonly string[] primaryKey = new string[] { "id" };

        /// <summary>
        /// The table name comes from the enum member's name, so renaming E_DataType.BossSkillData
        /// changes which table is read.
        /// </summary>
        private readonly string tableName = E_DataType.BossSkillData.ToString();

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
