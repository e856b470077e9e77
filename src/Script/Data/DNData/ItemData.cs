/*
 * Carries one ItemData row: item type, a condition value, guide book place, piece count, and
 * package and random id and number pairs. getPrimaryKey returns the one-element array holding
 * "id".
 */
namespace Script.Data.DNData
{
    public class ItemData : Assets.src.datas.DNData
    {
        public int id;
        /// <summary>
        /// item_type is a short, so it is not limited to 0 to 255.
        /// </summary>
        public short item_type;
        public int condition1;
        public string get_place;
        public byte guide_book_tab_no;
        public byte guide_book_no;
        public byte piece_count;
        public int package_id;
        public int package_num;
        public int random_id;
        public int random_num;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.ItemData.ToString();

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
