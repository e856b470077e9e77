/*
 * Carries one row of gasha data as public fields: type, three desc ids, group, the needed reward
 * type and number, a random box id and count with a bonus pair, order and event icon. It keys on
 * id alone.
 */
namespace Script.Data.DNData
{
    public class GashaSummonStoneData : Assets.src.datas.DNData
    {
        public int id;
        public byte gasha_type;
        public int desc_01;
        public int desc_02;
        public int desc_03;
        public byte group_no;
        public byte need_reward_type;
        public int need_reward_num;
        public int random_box_id;
        public int random_box_conut;
        public int bonus_random_box_id;
        public int bonus_rand_box_conut;
		public int order_no;
		public byte event_icon_no;

        private readonly string[] primaryKey = new string[] { "id" };
        /// <summary>
        /// Built from E_DataType.GashaData, not from a member named after this class.
        /// </summary>
        private readonly string tableName = Constant.Resource.E_DataType.GashaData.ToString();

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
