// Replacement for SQLiteKit's SQLiteQuery: one prepared statement whose ? placeholders are bound in order, handed on to SQLitePCLRaw.
using System;
using SQLitePCL;

public class SQLiteQuery
{
    private SQLiteDB db;
    private sqlite3_stmt stmt;
    private int bindIndex;

    public SQLiteQuery(SQLiteDB db, string query)
    {
        this.db = db;
        db.Check(raw.sqlite3_prepare_v2(db.handle, query, out stmt));
    }

    public void Bind(string value)
    {
        db.Check(raw.sqlite3_bind_text(stmt, ++bindIndex, value));
    }

    public void Bind(int value)
    {
        db.Check(raw.sqlite3_bind_int(stmt, ++bindIndex, value));
    }

    public void Bind(double value)
    {
        db.Check(raw.sqlite3_bind_double(stmt, ++bindIndex, value));
    }

    public bool Step()
    {
        int result = raw.sqlite3_step(stmt);
        if (result == raw.SQLITE_ROW)
            return true;
        if (result != raw.SQLITE_DONE)
            db.Check(result);
        return false;
    }

    public void Reset()
    {
        raw.sqlite3_reset(stmt);
        bindIndex = 0;
    }

    public void Release()
    {
        db.Check(raw.sqlite3_finalize(stmt));
    }

    public void Exec(string query)
    {
        db.Check(raw.sqlite3_exec(db.handle, query));
    }

    public string[] GetColumnNames()
    {
        string[] names = new string[raw.sqlite3_column_count(stmt)];
        for (int i = 0; i < names.Length; i++)
            names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
        return names;
    }

    public object[] GetRow()
    {
        object[] row = new object[raw.sqlite3_column_count(stmt)];
        for (int i = 0; i < row.Length; i++)
        {
            switch (raw.sqlite3_column_type(stmt, i))
            {
                case raw.SQLITE_INTEGER:
                    long value = raw.sqlite3_column_int64(stmt, i);
                    row[i] = value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
                    break;
                case raw.SQLITE_FLOAT:
                    row[i] = raw.sqlite3_column_double(stmt, i);
                    break;
                case raw.SQLITE_TEXT:
                    row[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string();
                    break;
                case raw.SQLITE_BLOB:
                    row[i] = raw.sqlite3_column_blob(stmt, i).ToArray();
                    break;
            }
        }
        return row;
    }
}
