/*
 * Carries one RewardData row as public fields: a reward category, two conditions, one base reward
 * of type, id, option and num, and three numbered sets that each add a rate to those four. The
 * overrides key it on id and take the table name from E_DataType.
 */
namespace Script.Data.DNData
{
    public class RewardData : Assets.src.datas.DNData
    {
        public int id;
		public short reward_category;
		public int condition1;
		public int condition2;
		public byte reward_type;
		public int reward_id;
		public byte reward_option;
		public int num;

		public byte reward_type1;
		public int reward_id1;
		public byte reward_option1;
		public int num1;
		public int rate1;

		public byte reward_type2;
		public int reward_id2;
		public byte reward_option2;
		public int num2;
		public int rate2;

		public byte reward_type3;
		public int reward_id3;
		public byte reward_option3;
		public int num3;
		public int rate3;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.RewardData.ToString();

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
            // Prints e.g. "id : 1".
            return string.Format("id : {0}", this.id);
        }
    }
}
