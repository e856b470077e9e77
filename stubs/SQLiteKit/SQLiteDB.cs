// Replacement for SQLiteKit's SQLiteDB: one SQLite connection, handed on to SQLite3 Multiple Ciphers (SQLitePCLRaw), whose Key and Rekey really encrypt.
using System;
using System.Text;
using SQLitePCL;

public class SQLiteDB
{
    internal sqlite3 handle;

    static SQLiteDB()
    {
        Batteries_V2.Init();
    }

    public void Open(string path)
    {
        Check(raw.sqlite3_open(path, out handle));
        // A cipher without a per-file salt, so that an ATTACH without KEY opens with the main database's key, as the callers expect.
        Check(raw.sqlite3_exec(handle, "PRAGMA cipher='aes256cbc'"));
    }

    public void Key(string key)
    {
        Check(raw.sqlite3_key(handle, Encoding.UTF8.GetBytes(key)));
    }

    public void Rekey(string key)
    {
        Check(raw.sqlite3_rekey(handle, Encoding.UTF8.GetBytes(key)));
    }

    public void Close()
    {
        Check(raw.sqlite3_close_v2(handle));
    }

    internal void Check(int result)
    {
        if (result != raw.SQLITE_OK)
            throw new Exception("SQLite error " + result + ": " + raw.sqlite3_errmsg(handle).utf8_to_string());
    }
}
