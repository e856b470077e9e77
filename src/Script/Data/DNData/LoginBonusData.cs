/*
 * Carries one LoginBonusData row: vip level and reward rate, bonus type, round number, login_min,
 * order number and two reward sets, each a type, id, count and option. It keys on id alone through
 * the DNData overrides.
 */
namespace Script.Data.DNData
{
    public class LoginBonusData : Assets.src.datas.DNData
    {
        public int id;
        public byte vip_level;
        public byte vip_reward_rate;
		public int bonus_type;
		public int round_no;
		/// <summary>
		/// login_min is a short, capped at 32767, while the vip fields are bytes capped at 255.
		/// </summary>
		public short login_min;
		public int order_no;

        public byte reward_type1;
        public int reward_id1;
        public int reward_count1;
        public byte reward_option1;

        public byte reward_type2;
        public int reward_id2;
        public int reward_count2;
        public byte reward_option2;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.LoginBonusData.ToString();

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
            return string.Format("id : {0}", this.id);
        }
    }
}
