/*
 * Carries one HeroOccupationRewardData row: balance type and chapter as in HeroOccupationData, a
 * reward_min value, and an occupation reward type, id, count and option. Keyed on id alone.
 */
namespace Script.Data.DNData
{
    public class HeroOccupationRewardData : Assets.src.datas.DNData
    {
        public int id;
        public byte balance_type;
        public byte chapter_no;
        public int reward_min;
        public byte occupation_reward_type;
        public int occupation_reward;
        public int occupation_reward_count;
        public byte occupation_reward_option;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.HeroOccupationRewardData.ToString();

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
            // Prints with a trailing comma, e.g. "id : 8,".
            return string.Format("id : {0},", this.id);
        }
    }
}
