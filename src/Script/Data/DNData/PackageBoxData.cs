/*
 * Row shape for the PackageBoxData table that PackageBoxDataHelper reads through
 * GameDatabase.ReadTable, with public fields mirroring its columns. The table name is the
 * E_DataType.PackageBoxData enum name, and the primary key is the id column.
 */
using Assets.src.datas;
using static Constant.Resource;

namespace Script.Data.DNData
{
    /// <summary>
    /// 패키지내용물구성  
    /// </summary>
    public class PackageBoxData : Assets.src.datas.DNData
    {
        public int          id;                   
        public int          package_id;           
        public byte         package_type;         
        public byte         reward_type;          
        public int          num;                  
        public int          reward_id;            
        public byte         reward_option;        

        private readonly string[] primaryKey = {"id"};
        private readonly string tableName = E_DataType.PackageBoxData.ToString();


        public PackageBoxData() {}

        public override string[] getPrimaryKey()
        {
            return primaryKey;
        }

        public override string getTableName()
        {
            return tableName;
        }

        /// <summary>
        /// Shows only the primary key, id.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id : {0}", id);
        }
    }
}
