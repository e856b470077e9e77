/*
 * Row class for the dungeon quest table. DungeonQuestDataHelper.SetDataLoad turns each row into a
 * DungeonQuestInfo, and the overrides give id as the primary key and a table name taken from the
 * enum member's name.
 */
namespace Script.Data.DNData
{
    public class DungeonQuestData : Assets.src.datas.DNData
    {
        public int id;
        public int dungeon_id;
        public int npc_id;
        public byte dungeon_quest_type;
        public int condition1;
        public int condition2;
        public int battle_point;
        public int title_id;
        public int label_id;
        public int info_id;
        /// <summary>
        /// Three reward column groups (type, count, id, option) that DungeonQuestInfo turns into
        /// its three reward slots; label_id above becomes its messageId.
        /// </summary>
        public byte reward_type1;
        public int num1;
        public int reward_id1;
        public byte reward_option1;
        public byte reward_type2;
        public int num2;
        public int reward_id2;
        public byte reward_option2;
        public byte reward_type3;
        public int num3;
        public int reward_id3;
        public byte reward_option3;

        private readonly string[] primaryKey = { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.DungeonQuestData.ToString();

        public DungeonQuestData() { }

        public override string[] getPrimaryKey()                    // 프라이머리키 문자열배열로 반환
        {
            return primaryKey;
        }

        public override string getTableName()                       // 테이블 이름 반환
        {
            return tableName;
        }

        public override string ToString()
        {
            return string.Format("id : {0}", this.id);
        }
    }

}
