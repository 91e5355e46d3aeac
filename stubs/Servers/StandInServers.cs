// Stand-in for the web servers the scripts call (online saves, version file, material database):
// standeditor.example (uploadgrab.php, listdir.php, Saves/<code>/<file>), downloads.example (/download/version.txt)
// and materials.example (/materialplaner/unity_connect.php), all on one loopback port. Paths match by suffix.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace Servers;
public sealed class StandInServers : IDisposable
{
    public const string DefaultSalt = "_SALT_PLACEHOLDER";   // what src/SaveOnline.cs appends before hashing
    TcpListener listener;
    readonly object gate = new object();   // one request at a time touches files and the database
    string version = "1", salt = DefaultSalt;

    public int Port { get; private set; }
    public string DataDir { get; private set; }
    public string SavesDir => Path.Combine(DataDir, "Saves");
    public string DatabasePath => Path.Combine(DataDir, "materials.db");
    /// <summary>The UNITY_HOSTS value: every host the scripts name, mapped to this port.</summary>
    public string HostsValue => string.Join(",", new[] { "standeditor", "downloads", "materials" }.Select(h => h + ".example=127.0.0.1:" + Port));

    /// <summary>Listens on 127.0.0.1:port (0 = a free port, then see Port) and returns at once.</summary>
    public void Start(int port, string dataDir, string version = "1", string salt = DefaultSalt)
    {
        if (listener != null) throw new InvalidOperationException("already started");
        (DataDir, this.version, this.salt) = (Path.GetFullPath(dataDir), version ?? "1", salt ?? DefaultSalt);
        Directory.CreateDirectory(SavesDir);
        using (var db = OpenDb())
        using (var cmd = new SqliteCommand("CREATE TABLE IF NOT EXISTS material (id INTEGER PRIMARY KEY AUTOINCREMENT, typ TEXT, " +
            "artikelnummer TEXT, bezeichnung TEXT, infos TEXT, bestand TEXT, farbe TEXT, erfassungsdatum TEXT)", db)) cmd.ExecuteNonQuery();
        var l = listener = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Port = ((IPEndPoint)l.LocalEndpoint).Port;
        new Thread(() => {   // accept loop; ends when Dispose stops the listener
            try { while (true) { var c = l.AcceptTcpClient(); Task.Run(() => { try { MiniHttp.Serve(c, Handle); } catch (Exception) { } }); } }
            catch (Exception) { } }) { IsBackground = true, Name = "StandInServers" }.Start();
    }

    public void Dispose() { listener?.Stop(); listener = null; SqliteConnection.ClearAllPools(); }

    /// <summary>Answers one request (method, raw request-target, Content-Type, body); usable without sockets.</summary>
    public HttpAnswer Handle(string method, string target, string contentType, byte[] body)
    {
        int q = target.IndexOf('?');
        string path = q < 0 ? target : target.Substring(0, q), query = q < 0 ? "" : target.Substring(q + 1);
        if (path.Contains("://")) path = new Uri(path).AbsolutePath;   // absolute-form target
        lock (gate)
        {
            if (method == "POST" && path.EndsWith("/uploadgrab.php")) return Upload(MiniHttp.ParseForm(contentType, body));
            if (method == "POST" && path.EndsWith("/listdir.php")) return ListDir(MiniHttp.ParseForm(contentType, body));
            if (method == "GET" && path.EndsWith("/download/version.txt")) return new HttpAnswer(200, version);
            if (method == "GET" && path.EndsWith("/unity_connect.php")) return Database(query);
            return method == "GET" ? GetSave(path) : new HttpAnswer(404, "Not Found");
        }
    }

    static bool SafeName(string n) => !string.IsNullOrEmpty(n) && n.IndexOfAny(new[] { '/', '\\', '\0' }) < 0 && !n.Contains("..");

    // Same as SaveOnline.GetHash: lowercase hex MD5 of the UTF-8 bytes.
    public static string Md5Hex(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

    HttpAnswer Upload(Dictionary<string, string> f)
    {
        string folder = f.GetValueOrDefault("folder"), filename = f.GetValueOrDefault("filename"), sec = f.GetValueOrDefault("sec");
        if (folder == null || sec != Md5Hex(folder + salt)) return new HttpAnswer(403, "Forbidden");
        if (!SafeName(folder) || !SafeName(filename)) return new HttpAnswer(400, "Bad folder or filename");
        Directory.CreateDirectory(Path.Combine(SavesDir, folder));
        File.WriteAllText(Path.Combine(SavesDir, folder, filename), f.GetValueOrDefault("data") ?? "", new UTF8Encoding(false));
        return new HttpAnswer(200, "OK");
    }

    // OnlineSaveList.GetOnlineSaveDirs does result.Remove(result.Length - 1), then Split(','): so each name is
    // followed by "," ("a,b," -> "a,b"). With no saves the answer is "," (-> "" -> one empty entry, which the
    // list shows harmlessly).
    HttpAnswer ListDir(Dictionary<string, string> f)
    {
        if (f.GetValueOrDefault("action") != "GET-EFED-ONLINE-SAVES-FOLDERS") return new HttpAnswer(400, "Unknown action");
        string folder = string.IsNullOrEmpty(f.GetValueOrDefault("folder")) ? "Saves" : f["folder"], dir = Path.Combine(DataDir, folder);
        if (!SafeName(folder)) return new HttpAnswer(400, "Bad folder");
        var names = Directory.Exists(dir) ? Directory.GetDirectories(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList() : new List<string>();
        return new HttpAnswer(200, names.Count == 0 ? "," : string.Concat(names.Select(n => n + ",")));
    }

    // GET .../Saves/<code>/<file> (LoadOnline.LoadFromServer); missing -> 404, which UWR_GET_URL turns into "".
    HttpAnswer GetSave(string path)
    {
        string[] seg = path.Split('/').Select(Uri.UnescapeDataString).ToArray();
        int n = seg.Length;
        if (n < 3 || seg[n - 3] != "Saves" || !SafeName(seg[n - 2]) || !SafeName(seg[n - 1])) return new HttpAnswer(404, "Not Found");
        string file = Path.Combine(SavesDir, seg[n - 2], seg[n - 1]);
        return File.Exists(file) ? new HttpAnswer(200, File.ReadAllBytes(file)) : new HttpAnswer(404, "Not Found");
    }

    SqliteConnection OpenDb() { var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = DatabasePath }.ToString()); db.Open(); return db; }

    // unity_connect.php?todo=read, or todo=write&typ=..&artikelnummer=..&..&erfassungsdatum=.. (URL-escaped values). The
    // statements are the server's own and take the values as parameters. Errors answer 200 "Error: <message>" (as a PHP
    // echo would; DatabaseHandler only logs the text).
    static readonly string[] Fields = { "typ", "artikelnummer", "bezeichnung", "infos", "bestand", "farbe", "erfassungsdatum" };
    HttpAnswer Database(string query)
    {
        var p = new Dictionary<string, string>();
        foreach (string pair in query.Split('&').Where(x => x.Contains('=')))   // split at the first '=' only
            p[pair.Substring(0, pair.IndexOf('='))] = Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1));
        string todo = p.GetValueOrDefault("todo");
        if (todo != "read" && todo != "write") return new HttpAnswer(200, "Error: unknown todo");
        try
        {
            using var db = OpenDb();
            using var cmd = db.CreateCommand();
            if (todo == "write")
            {
                cmd.CommandText = "INSERT INTO material (" + string.Join(", ", Fields) + ") VALUES (" + string.Join(", ", Fields.Select(f => "$" + f)) + ")";
                foreach (string f in Fields) cmd.Parameters.AddWithValue("$" + f, p.GetValueOrDefault(f) ?? "");
                return new HttpAnswer(200, "OK " + cmd.ExecuteNonQuery());   // WriteMySQL: any 2xx is success
            }
            cmd.CommandText = "SELECT * FROM material LIMIT 64000";
            // DatabaseHandler.ReadMySQL splits on ';' (rows), '|' (fields), '=' (key, value): each row is
            // "id=1|typ=...|...|erfassungsdatum=...", rows joined by ';' with no trailing one.
            var rows = new List<string>();
            using var r = cmd.ExecuteReader();
            while (r.Read())
                rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i =>
                    r.GetName(i) + "=" + (r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture)))));
            return new HttpAnswer(200, string.Join(";", rows));
        }
        catch (SqliteException e) { return new HttpAnswer(200, "Error: " + e.Message); }
    }
}
