/*
 * Holds one row of the world map table: scene and star values plus a single reward given as type,
 * id, count and option. The overrides give "id" as key and the table name from
 * E_DataType.WorldMapData.
 */
namespace Script.Data.DNData
{
    using Assets.src.datas;
    using static Constant.Resource;
    using System.Runtime.CompilerServices;

    public class WorldMapData : DNData
    {
        public int id;
        /// <summary>
        /// The field is named balace_type as it stands; the code here does not connect it to any
        /// other balance field.
        /// </summary>
        public byte balace_type;
        public byte world_scene;
        public byte get_star;
        public byte reward_type;
        public int reward_id;
        public int reward_count;
        public byte reward_option;

        private readonly string[] primaryKey = new string[] { "id" };

        private readonly string tableName = E_DataType.WorldMapData.ToString();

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
