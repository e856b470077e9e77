/*
 * Carries one HeroOccupationData row of four fields: id, a balance type, a chapter number and a
 * hero group id. The DNData overrides key it on id and take the table name from E_DataType.
 */
namespace Script.Data.DNData
{
    public class HeroOccupationData : Assets.src.datas.DNData
    {
        public int id;
        public byte balance_type;
        public byte chapter_no;
        public int hero_group_id;

        private readonly string[] primaryKey = new string[] { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.HeroOccupationData.ToString();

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
