/*
 * Carries one LanguagePopupData row: seven text fields and seven matching title fields, each as a
 * base value plus en, cn, tw, th, id and jp variants, along with pivot and move bytes. It is keyed
 * on id.
 */
namespace Script.Data.DNData
{
    public class LanguagePopupData : Assets.src.datas.DNData
    {
        public int id;
        public string text;
        public string text_en;
        public string text_cn;
		public string text_tw;
		public string text_th;
		public string text_id;
		public string text_jp;
		public byte pivot;
		public string title;
		public string title_en;
        public string title_cn;
		public string title_tw;
		public string title_th;
		public string title_id;
		public string title_jp;
		/// <summary>
		/// move and pivot are bytes, so they hold 0 to 255.
		/// </summary>
		public byte move;


        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.LanguagePopupData.ToString();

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
