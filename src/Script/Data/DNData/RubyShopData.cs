/*
 * Carries one RubyShopData row as public fields: shop type and order, icon ids, a name with name
 * and desc ids, a needed reward type, id and count, a reward type, num, id and option, payment,
 * value and an item id and count. It keys on id alone.
 */
namespace Script.Data.DNData
{
    public class RubyShopData : Assets.src.datas.DNData
    {
        public int id;
        public byte shop_type;
        public byte shop_order_no;
        public int icon_id;
		public byte hot_icon_id;
		public byte event_icon_id;
        public string name;
        public int name_id;
        public int desc_id;
		public byte need_reward_type;
		public int need_reward_id;
		public int need_reward_count;
		public byte reward_type;
		public int reward_num;
		public int reward_id;
		public byte reward_option;
		public int payment;
		public int value;
		public int item_id;
		public int item_count;

        private readonly string[] primaryKey = new string[] { "id" };
        /// <summary>
        /// Computed once per instance by this initializer.
        /// </summary>
        private readonly string tableName = Constant.Resource.E_DataType.RubyShopData.ToString();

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
