/*
 * Row class for the dungeon monster spawn-zone table. DungeonMonsterSpawnDataHelper.SetDataLoad
 * reads these rows and converts each into a DungeonMonsterSpawnInfoData.
 */
namespace Script.Data.DNData
{
    public class DungeonMonsterSpawnData : Assets.src.datas.DNData
    {
        public int id;
        public int dungeon_id;
        public short zone;
        public byte zone_type;
        public int spwan_y;
        /// <summary>
        /// Corner coordinates in thousandths of a position unit, in either order; the loader sorts
        /// them with Min/Max.
        /// </summary>
        public int top_x;
        public int top_z;
        public int bottom_x;
        public int bottom_z;
        public int monster_count;
        public byte scene_no;

        private readonly string[] primaryKey = { "id" };
        private readonly string tableName = Constant.Resource.E_DataType.DungeonMonsterSpwanData.ToString();

        public DungeonMonsterSpawnData() { }

        public override string[] getPrimaryKey()                    // 프라이머리키 문자열배열로 반환
        {
            return primaryKey;
        }

        public override string getTableName()                       // 테이블 이름 반환
        {
            return tableName;
        }

        public override string ToString()
        {
            return string.Format("id : {0}", this.id);
        }
    }

}
