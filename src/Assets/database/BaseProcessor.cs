/*
 * Wraps a DSDatabase and converts query results into typed DNData objects or ints through
 * QueryUtil, one row index at a time. Update methods catch every exception and report false.
 * Select methods let exceptions propagate. Close should be called to release the connection.
 */
using Assets.common;
using System.Collections.Generic;
using Assets.src.datas;
using System;
namespace Assets.database
{
    public class BaseProcessor
    {
        private DSDatabase db;

        public BaseProcessor(string path, string hexkey)
        {
            db = new DSDatabase(path, hexkey);
        }

        public void Close()
        {
            db.Close();
        }

        public bool Update(string query)
        {
            // Passing null for the params array leaves param null, so nothing is bound.
            return Update(query, null);
        }

        public bool Update(string query, params object[] param)
        {
            try
            {
                db.UpdateQuery(query, param);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool UpdateMulti(string query, List<object[]> parameters)
        {
            try
            {
                db.UpdateQuery(query, parameters);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Throws when more than one row comes back. The zero-row case is left to QueryUtil's
        /// lookup at index 0.
        /// </summary>
        public bool SelectOne<T>(string query, out T rtnValue, params object[] param) where T : DNData, new()
        {
            DataTable result = db.SelectQuery(query, param);

            if (result.Rows.Count > 1)
            {
                throw new Exception("결과행이 한건 이상입니다");
            }

            return QueryUtil.GetResultValue<T>(0, result, out rtnValue);
        }

        /// <summary>
        /// Rows that QueryUtil cannot convert are dropped, so the list can be shorter than the
        /// result.
        /// </summary>
        public List<T> SelectList<T>(string query, params object[] param) where T : DNData, new()
        {
            DataTable result = db.SelectQuery(query, param);

            List<T> rtnValue = new List<T>();

            T val;
            for (int i = 0; i < result.Rows.Count; ++i)
            {
                if (QueryUtil.GetResultValue<T>(i, result, out val))
                    rtnValue.Add(val);
            }

            return rtnValue;
        }

        /// <summary>
        /// The array matches the row count and keeps row positions. A row that fails conversion
        /// leaves its slot at default (null), unlike SelectList, which drops it.
        /// </summary>
        public T[] SelectArray<T>(string query, params object[] param) where T : DNData, new()
        {
            DataTable result = db.SelectQuery(query, param);
            T[] rtnValue = new T[result.Rows.Count];

            T value;
            for (int i = 0; i < result.Rows.Count; ++i)
            {
                if (QueryUtil.GetResultValue<T>(i, result, out value))
                    rtnValue[i] = value;
            }

            return rtnValue;
        }

        /// <summary>
        /// A row that fails int conversion leaves 0 in its slot.
        /// </summary>
        public int[] SelectIntArray(string query, params object[] param)
        {
            DataTable result = db.SelectQuery(query, param);
            int[] rtnValue = new int[result.Rows.Count];

            int value;
            for (int i = 0; i < result.Rows.Count; ++i)
            {
                if (QueryUtil.GetResultValueInt(i, result, out value))
                    rtnValue[i] = value;
            }

            return rtnValue;
        }

    }
}
