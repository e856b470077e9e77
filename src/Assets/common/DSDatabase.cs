/*
 * Opens a keyed SQLite connection with a second database attached under the alias dsdb123, and
 * runs parameterized statements and queries against it. A single statement is bound and stepped
 * once. The list overload reuses one prepared statement for every parameter array inside a single
 * transaction. Selects collect rows into a DataTable whose columns come from the first row read,
 * and all binding goes through one helper that maps .NET numeric types onto int, double or string
 * binds. A separate static routine decrypts a resource file into a temporary database, rekeys it
 * and copies one table into a main database file.
 */
using UnityEngine;
using Assets.database;
using System.Collections.Generic;
using Assets.src.datas;
using System;
using System.IO;
using AesEncrypterWindow;
using System.Security.Cryptography;

namespace Assets.common
{
    public class DSDatabase
    {
        private SQLiteDB db = null;

        /// <summary>
        /// The key is applied right after Open and before the ATTACH runs, so later queries can
        /// name attached tables as dsdb123.&lt;table&gt;.
        /// </summary>
        public DSDatabase(string path, string hexkey)
        {
            db = new SQLiteDB();
            db.Open(path);
            db.Key(hexkey);

            // DataDB Attach
            SQLiteQuery setupQuery = new SQLiteQuery(db, "ATTACH ? AS dsdb123");
            // The attached path is bound as a parameter rather than concatenated into the SQL
            // text.
            setupQuery.Bind(SQLiteManager.Instance.DataDBPath);
            setupQuery.Step();
            setupQuery.Release();
        }

        public void Close()
        {
            if (db != null)
                db.Close();
        }

        public void UpdateQuery(string query, object[] param)
        {
            SQLiteQuery qr = new SQLiteQuery(db, query);
            setBindParam(qr, param);
            qr.Step();
            qr.Release();
        }

        /// <summary>
        /// Either every parameter array is applied and committed, or on any exception the
        /// transaction is rolled back and the exception rethrown. An empty list begins and commits
        /// with nothing stepped.
        /// </summary>
        public void UpdateQuery(string query, List<object[]> parameters)
        {
            SQLiteQuery qr = null;
            try
            {
                qr = new SQLiteQuery(db, query);
                qr.Exec("BEGIN TRANSACTION");
                foreach(object[] param in parameters)
                {
                    // Reset lets the same prepared statement be bound and stepped again for the
                    // next array.
                    qr.Reset();
                    setBindParam(qr, param);
                    qr.Step();
                }
                qr.Release();
                qr.Exec("COMMIT");
            }
            catch(Exception e)
            {
                // If the query constructor threw, qr is still null and BEGIN never ran, so there
                // is nothing to roll back.
                if (qr != null)
                    qr.Exec("ROLLBACK");
                throw e;
            }
        }

        /// <summary>
        /// An empty result yields a DataTable with no columns and no rows, because columns are only
        /// added once a step succeeds.
        /// </summary>
        public DataTable SelectQuery(string query, object[] param)
        {
            SQLiteQuery qr = new SQLiteQuery(db, query);
            setBindParam(qr, param);

            DataTable dataTable = new DataTable();
            while (qr.Step())
            {
                if (dataTable.Columns.Count == 0)
                    dataTable.Columns.AddRange(qr.GetColumnNames());

                object[] row = qr.GetRow();
                // Rows for which GetRow returns null are skipped and not counted.
                if (row == null)
                    continue;
                dataTable.AddRow(row);
            }

            qr.Release();
            return dataTable;
        }

        /// <summary>
        /// Values bind in array order, so element i fills the i-th '?'. Types are matched exactly:
        /// byte and short widen to int, while long and float widen to double, so a long above 2^53
        /// loses precision (9007199254740993 binds as 9007199254740992). Any other type, including
        /// double and bool, throws. A null element throws at GetType, and a null array binds
        /// nothing.
        /// </summary>
        private void setBindParam(SQLiteQuery qr, object[] parameters)
        {
            if (parameters == null)
                return;
            foreach (object param in parameters)
            {
                if (param.GetType() == typeof(byte))
                {
                    qr.Bind((int)(byte)param);
                }
                else if (param.GetType() == typeof(short))
                {
                    qr.Bind((int)(short)param);
                }
                else if (param.GetType() == typeof(int))
                {
                    qr.Bind((int)param);
                }
                else if (param.GetType() == typeof(long))
                {
                    qr.Bind((double)(long)param);
                }
                else if (param.GetType() == typeof(float))
                {
                    qr.Bind((double)(float)param);
                }
                else if (param.GetType() == typeof(string))
                {
                    qr.Bind((string)param);
                }
                else
                {
                    throw new Exception("Unsupported Type Exception : " + param.GetType());
                }
            }
        }

        /// <summary>
        /// The table name comes from a fresh T instance's getTableName().
        /// </summary>
        public static void ResourceToDB<T>(string resPath, string mainDBPath) where T : DNData, new()
        {
            ResourceToDB(new T().getTableName(), resPath, mainDBPath);
        }

        /// <summary>
        /// Failures after the temporary file is written are logged rather than thrown, and the
        /// temporary file is deleted either way. A failed read or decrypt throws before any file is
        /// created.
        /// </summary>
        public static void ResourceToDB(string tableName, string resPath, string mainDBPath)
        {
            string key = NonCreateSingleton<NetworkManager>.Instance.GameServerConnector.AES_IV;

            string path = resPath;
            string newPath = path + "_db";
            byte[] origin = File.ReadAllBytes(path);

            AesEncrypter aesDec = new AesEncrypter(key);

            byte[] dec = aesDec.decrypt(origin);
            FileStream write = File.Create(newPath);
            write.Write(dec, 0, dec.Length);
            write.Close();
            SQLiteDB db = new SQLiteDB();
            try
            {
                db.Open(newPath);
                db.Rekey(key);

                // Embedded quotes are doubled, e.g. my"tab becomes "my""tab", so the name stays a
                // single quoted identifier.
                string quotedTable = "\"" + tableName.Replace("\"", "\"\"") + "\"";

                SQLiteQuery qr = new SQLiteQuery(db, "ATTACH ? AS dsdb");
                qr.Bind(mainDBPath);
                qr.Step();
                qr.Release();

                qr = new SQLiteQuery(db, "DROP TABLE IF EXISTS dsdb." + quotedTable);
                qr.Step();
                qr.Release();

                // CREATE TABLE ... AS SELECT copies the source table's columns and rows into the
                // main database.
                qr = new SQLiteQuery(db, "CREATE TABLE dsdb." + quotedTable + " AS SELECT * FROM " + quotedTable);
                qr.Step();
                qr.Release();

                qr = new SQLiteQuery(db, "DETACH dsdb");
                qr.Step();
                qr.Release();
            }
            catch (Exception e)
            {
                Commons.LogError("LoadFile Exception" + e.ToString());
            }
            finally
            {
                // Closing in finally releases the temporary file before File.Delete runs.
                db.Close();
            }

            File.Delete(newPath);
        }
    }
}
