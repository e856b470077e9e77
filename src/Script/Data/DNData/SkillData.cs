/*
 * Holds one row of the skill table. Each public field is a column value covering attack, assist,
 * buff, collider, timing and chain settings. The overrides give the key column "id" and the table
 * name taken from E_DataType.SkillData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class SkillData : DNData
    {
        public int id;

        public int prefab_id;

        public int icon_id;

        public byte skill_type;

        public byte attack_skill_type;

        public int attack_range;

        public int collider_delay;

        public int speed;

        public byte is_repeat;

        /// <summary>
        /// Unlike the other timing fields this is a string, kept as read. Any parsing into numbers
        /// is up to the code that uses it.
        /// </summary>
        public string repeat_interval;

        public int repeat_count;

        public byte assist_skill_type;

        public byte assist_target_type;

        public byte rush_type;

        public byte buff_type;

        public int buff_duration;

        public int debuff_id;

        public int rush_duration;

        public int cool_time;

        public int damage;

        public int aggro_point;

        public int curse_damage;

        /// <summary>
        /// Stored as a short, so it holds values from -32768 to 32767.
        /// </summary>
        public short absorb_hp;

        public int effect_delay;

        public int next_effect_id;

        public int duration;

        public int hold_time;

        public int camera_effect;

        public int screen_delay;

        public int collider_pos_x;

        public int collider_pos_y;

        public int collider_size_x;

        public int collider_size_y;

        public byte debuff_type;

        public int skill_desc_text_id;

        public byte is_skill;

        /// <summary>
        /// 이로운 버프 속성
        /// </summary>
        public byte buff_attribute;
        /// <summary>
        /// Paired with is_sub_chain below; both are kept as raw column values.
        /// </summary>
        public int chain_skill_id;
        public byte is_sub_chain;

        public byte get_training;

        private readonly string[] primaryKey = new[] { "id" };

        /// <summary>
        /// Because the name comes from the E_DataType member name, renaming that member changes
        /// which table this class is read from.
        /// </summary>
        private readonly string tableName = E_DataType.SkillData.ToString();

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
            // Only id is written, which is enough to identify a row since it is the sole key.
            return string.Format("id : {0}", this.id);
        }
    }
}
