/*
 * Holds one row of the BasisData table as a serializable DNData record, with an id, a unit byte
 * and a string value, plus the key and table name the base class asks for.
 */
using Assets.src.datas;
using System;

namespace Script.Data.DNData
{
    [Serializable]
    public class BasisData : Assets.src.datas.DNData
    {
        public int id;
        public byte data_unit;//パラメータ区分
        public string data; //値

        private readonly string[] primaryKey = new string[] { "id" };
        /// <summary>
        /// The table name is the enum member's name, so renaming that member changes the table this
        /// record maps to.
        /// </summary>
        private readonly string tableName = Constant.Resource.E_DataType.BasisData.ToString();

        public BasisData()
        {
        }

        /// <summary>
        /// プライマリーキーを取得
        /// </summary>
        /// <returns>プライマリーキー</returns>
        public override string[] getPrimaryKey()
        {
            return this.primaryKey;
        }

        /// <summary>
        /// テーブル名を取得
        /// </summary>
        /// <returns>テーブル名</returns>
        public override string getTableName()
        {
            return this.tableName;
        }

        public override string ToString()
        {
            // For id 3, unit 1 and data "abc", this gives "id:3, data_Unit:1, data:abc".
            return string.Concat(new object[]{
				"id:", id,
				", data_Unit:", data_unit,
				", data:", data
			});
        }
    }
}
