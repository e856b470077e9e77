/*
 * Carries one LanguageTooltipData row with the seven text fields of LanguageData, a byte
 * list_index and an int group_no, keyed on id.
 */
namespace Script.Data.DNData
{
    public class LanguageTooltipData : Assets.src.datas.DNData
    {
        public int id;
        public string text;
        public string text_en;
        public string text_cn;
		public string text_tw;
		public string text_th;
		public string text_id;
		public string text_jp;
		public byte list_index;
		/// <summary>
		/// group_no is an int here, while LanguageDiaryData declares its group_no as a byte.
		/// </summary>
		public int group_no;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.LanguageTooltipData.ToString();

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
