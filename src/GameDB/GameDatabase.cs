using System;
using System.Collections.Generic;
using Assets.database;
using Assets.src.datas;

namespace GameDB
{
    public class GameDatabase : BaseProcessor
    {
        public GameDatabase(string path, string hexkey) : base(path, hexkey)
        {
        }

        /// <summary>
        /// Reads every row of T's table. Any exception is logged and returned as null, so null
        /// means the read failed.
        /// </summary>
        public List<T> ReadTable<T>() where T : DNData, new()
        {
            try
            {
                return SelectList<T>("SELECT * FROM \"" + new T().getTableName() + "\"");
            }
            catch (Exception e)
            {
                Commons.LogError("ReadTable " + typeof(T).Name + " : " + e.Message);
                return null;
            }
        }

        public int[] GetRandomTable()
        {
            try
            {
                // Values come back in id order; null on error.
                return SelectIntArray("SELECT value FROM " + Constant.Resource.E_DataType.RandomTableData + " ORDER BY id");
            }
            catch (Exception e)
            {
                Commons.LogError("GetRandomTable : " + e.Message);
                return null;
            }
        }
    }
}
