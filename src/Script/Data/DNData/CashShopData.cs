/*
 * Describes one row of the table whose name getTableName returns, as public fields, with id as the
 * only primary key column. getPrimaryKey and getTableName override the DNData base to report that
 * key and name, and ToString prints just the id.
 */
namespace Script.Data.DNData
{
    using System;

    public class CashShopData : Assets.src.datas.DNData
    {
        public int id;
		/// <summary>
		/// Declared byte, so shop_tab_no and the other byte fields hold only 0 to 255.
		/// </summary>
		public byte shop_tab_no;
		public byte shop_order_no;
        public int icon_id;
		public byte hot_icon_no;
		public byte event_icon_no;
        public string name;
        public int name_id;
        public int desc_id;
		public byte item_type;
		public int item_id;
		public int item_count;
		public byte item_option;
		public int cost;
		public float cost_usd;
		public int division_ruby;
		public int division_days;
		public byte bonus_item_type;
		public int bonus_item_id;
		public int bonus_item_count;
		public byte bonus_item_option;
		public string cash_shop_code;
		public string apple_product_id;
		public string google_product_id;
		public string tstore_product_id;
		public string adbrix_first_time_params;
		public string adbrix_activities_params;
		public byte buy_limit_type;
		public byte buy_limit_condition_01;
		public byte buy_limit_condition_02;
		public DateTime str_sale_start_date;
		public DateTime str_sale_end_date;


        /// <summary>
        /// getPrimaryKey hands back this array itself, so changes by a caller persist in later
        /// calls.
        /// </summary>
        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.CashShopData.ToString();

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
