/*
 * Carries one QuestData row: the next quest id, quest type, clear option and count, a page, a
 * get_place string and one reward id, count, type and option. getPrimaryKey gives the single key
 * column "id".
 */
namespace Script.Data.DNData
{
    public class QuestData  : Assets.src.datas.DNData
    {
        public int id;
		public int next_quest_id;
		public byte quest_type;
		public int quest_clear_option;
		public int quest_clear_count;
		public byte page;
		public string get_place;
		public int reward_id;
		public int reward_count;
		public byte reward_type;
        public byte reward_option;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.QuestData.ToString();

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
            // Shows only the id.
            return string.Format("id : {0}", this.id);
        }
    }
}
