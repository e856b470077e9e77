/*
 * Holds one row of the skill upgrade table, listing the level, the hero grade, a success rate and
 * up to two required items. The overrides give "id" as key and the table name from
 * E_DataType.SkillUpgradeData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class SkillUpgradeData : DNData
    {
        public int id;

        public byte skill_level;

        /// <summary>
        /// Each required item takes three fields, type, id and count. The second item repeats the
        /// same layout with the 02 suffix.
        /// </summary>
        public byte need_item_01_type;

        public int need_item_01_id;

        public int need_item_01_count;

        public byte need_item_02_type;

        public int need_item_02_id;

        public int need_item_02_count;

        public byte hero_grade;

        public int success_rate;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.SkillUpgradeData.ToString();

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
            // Only id is included in the text.
            return string.Format("id : {0}", this.id);
        }
    }
}
