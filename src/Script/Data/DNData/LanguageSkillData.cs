/*
 * Carries one LanguageSkillData row: seven text fields, two byte tags and seven name fields, each
 * string set laid out as a base value plus six suffixed variants. The DNData overrides report "id"
 * as key and a name from E_DataType as table.
 */
namespace Script.Data.DNData
{
    public class LanguageSkillData : Assets.src.datas.DNData
    {
        public int id;
        public string text;
        public string text_en;
        public string text_cn;
		public string text_tw;
		public string text_th;
		public string text_id;
		public string text_jp;
		public byte tag1;
		public byte tag2;
		public string name;
		public string name_en;
		public string name_cn;
		public string name_tw;
		public string name_th;
		public string name_id;
		public string name_jp;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.LanguageSkillData.ToString();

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
            // Prints only the id, e.g. "id : 9".
            return string.Format("id : {0}", this.id);
        }
    }
}
