/*
 * Carries one HeroRebirthData row as public fields: a result hero id, grade and transcend, four
 * needed heroes each with id, grade and transcend, one needed item type, id and count, plus order
 * number and event icon. It reports "id" as the single key column.
 */
namespace Script.Data.DNData
{
    public class HeroRebirthData : Assets.src.datas.DNData
    {
        public int id;
		public int result_hero_id;
		/// <summary>
		/// Grade and transcend fields are bytes throughout, holding 0 to 255.
		/// </summary>
		public byte result_hero_grade;
		public byte result_hero_transcend;
		public int need_hero_01_id;
		public byte need_hero_01_grade;
		public byte need_hero_01_transcend;
		public int need_hero_02_id;
		public byte need_hero_02_grade;
		public byte need_hero_02_transcend;
		public int need_hero_03_id;
		public byte need_hero_03_grade;
		public byte need_hero_03_transcend;
		public int need_hero_04_id;
		public byte need_hero_04_grade;
		public byte need_hero_04_transcend;
		public byte need_item_type;
		public int need_item_id;
		public int need_item_count;
		public int order_no;
		public byte event_icon_no;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.HeroRebirthData.ToString();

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
            return string.Format("id : {0},", this.id);
        }
    }
}
