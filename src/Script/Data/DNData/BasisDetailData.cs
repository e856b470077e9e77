/*
 * Holds one row of the BasisDetailData table as a serializable DNData record with a string value.
 */
using Assets.src.datas;
using System;

namespace Script.Data.DNData
{
    [Serializable]
    public class BasisDetailData : Assets.src.datas.DNData
    {
        public int basis_data_id;
        public int seq;
        public string data;


        /// <summary>
        /// Together, basis_data_id and seq identify a row, so several rows may share a
        /// basis_data_id if their seq values differ. Each name matches a public field.
        /// </summary>
        private readonly string[] primaryKey = new string[] { "basis_data_id", "seq" };
        private readonly string tableName = Constant.Resource.E_DataType.BasisDetailData.ToString();

        public BasisDetailData()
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

    }

}
