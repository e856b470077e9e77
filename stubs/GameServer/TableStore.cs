// Stand-in game server: the game tables. At start each data file shipped with the main code (src/Tables/<TableName>.sql, copied next to the server)
// is built into a one-table SQLite database, AES-encrypted with the resource IV string (as DSDatabase.ResourceToDB decrypts it),
// and served over HTTP at http://127.0.0.1:8080/resources/<TableName>DB_<version>. The version is taken from the file's content, so a changed file is downloaded again.
// The asset bundles' text assets (src/AssetBundles/<bundle>/) are served as zip archives at /AssetBundles/<bundle>.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AesEncrypterWindow;
using SQLitePCL;

public static class TableStore
{
    public const string ResourceKey = "stand-in-resource-key-0123456789";
    public const string ResourceIV = "stand-in-iv-0123";
    public const int HttpPort = 8080;


    public class Table
    {
        public string Name;
        public byte Type;
        public short Version;
        public byte[] File;
    }

    public static readonly List<Table> Tables = new List<Table>();
    public static short ResourceVersion;

    public static void Load(string folder)
    {
        Batteries_V2.Init();
        int sum = 0;
        foreach (string path in Directory.GetFiles(folder, "*.sql")) {
            string name = Path.GetFileNameWithoutExtension(path);
            if (!Enum.IsDefined(typeof(Constant.Resource.E_DataType), name)) {
                Program.Log("table file " + name + ".sql: no resource type of that name, not served");
                continue;
            }
            string sql = File.ReadAllText(path);
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(sql));
            Table table = new Table();
            table.Name = name;
            table.Type = (byte)Enum.Parse<Constant.Resource.E_DataType>(name);
            table.Version = (short)(1 + ((hash[0] << 8 | hash[1]) % 30000));
            table.File = new AesEncrypter(ResourceIV).encrypt(Build(name, sql));
            Tables.Add(table);
            sum += table.Version;
        }
        ResourceVersion = (short)(1 + sum % 30000);
        Program.Log(Tables.Count + " tables from " + folder + ", resource version " + ResourceVersion);
    }

    private static byte[] Build(string name, string sql)
    {
        string path = Path.Combine(Path.GetTempPath(), "gameserver-" + Environment.ProcessId + "-" + name + ".db");
        File.Delete(path);
        sqlite3 db;
        raw.sqlite3_open(path, out db);
        int result = raw.sqlite3_exec(db, sql);
        string error = raw.sqlite3_errmsg(db).utf8_to_string();
        raw.sqlite3_close_v2(db);
        if (result != raw.SQLITE_OK)
            throw new Exception("table file " + name + ".sql: " + error);
        byte[] bytes = File.ReadAllBytes(path);
        File.Delete(path);
        return bytes;
    }

    public static void Serve()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://" + Program.Host + ":" + HttpPort + "/");
        listener.Start();
        Program.Log("serving tables and asset bundles on http://" + Program.Host + ":" + HttpPort + "/");
        Thread thread = new Thread(() => {
            while (true)
                Answer(listener.GetContext());
        });
        thread.IsBackground = true;
        thread.Start();
    }

    private static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        byte[] file = Find(path);
        if (file == null) {
            Program.Log("HTTP " + path + ": not found");
            context.Response.StatusCode = 404;
        } else {
            Program.Log("HTTP " + path + ": " + file.Length + " bytes");
            context.Response.ContentLength64 = file.Length;
            context.Response.OutputStream.Write(file, 0, file.Length);
        }
        context.Response.Close();
    }

    // A table file at /resources/<TableName>DB_<version>, or an asset bundle at /AssetBundles/<name>:
    // the folder AssetBundles/<name> (src/AssetBundles, copied next to the server) as a zip archive,
    // the stand-in engine's form of a bundle.
    public static byte[] Find(string path)
    {
        foreach (Table table in Tables) {
            if (path == "/resources/" + table.Name + "DB_" + table.Version)
                return table.File;
        }
        string bundle = Path.Combine(AppContext.BaseDirectory, "AssetBundles", Path.GetFileName(path));
        if (!path.StartsWith("/AssetBundles/") || !Directory.Exists(bundle))
            return null;
        using (MemoryStream zip = new MemoryStream()) {
            ZipFile.CreateFromDirectory(bundle, zip);
            return zip.ToArray();
        }
    }
}
