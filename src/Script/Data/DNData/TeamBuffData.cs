/*
 * Holds one row of the team buff table: a buff type and value plus up to four required object ids.
 * The overrides give "id" as key and the table name from E_DataType.TeamBuffData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;

    public class TeamBuffData : DNData
    {
        public int id;
        public byte team_buff_type;
        /// <summary>
        /// The four required object ids are bytes, so each holds only 0 to 255.
        /// </summary>
        public byte need_obj_id_1;
        public byte need_obj_id_2;
        public byte need_obj_id_3;
        public byte need_obj_id_4;
        public byte buff_type;
        public int buff_value;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.TeamBuffData.ToString();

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
            // Only id is included in the text.
            return string.Format("id : {0}", this.id);
        }
    }
}
