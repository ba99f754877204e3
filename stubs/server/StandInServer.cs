// Stand-in for the game's servers (not the real ones), on 127.0.0.1 only:
// - the update server: hot_ver.php?hottype=G answers the newest version folder res/cartoon/G/G_N/
//   ("0" when none), res/cartoon/G/G_N.json that folder's VersionInfo, other paths the data
//   folder's files;
// - the HTTP server: a request with cmd/scmd answers {"status":0,"data":{..}} from the fields it
//   was sent, status 1 when a required field is empty.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

public class StandInServer
{
    private HttpListener listener = new HttpListener();
    private string dataDir;
    private string self;
    private bool telBound;
    private bool cardGiven;

    /// <summary>
    /// The fields of the last cmd/scmd request, as the server received them.
    /// </summary>
    public NameValueCollection LastFields;

    public StandInServer(int port, string dataDir)
    {
        this.dataDir = dataDir;
        self = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(self);
        listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Handle(ctx);
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                // A request that fails, or that the server's stop cut off, is dropped.
                Console.WriteLine("server: " + e.Message);
                ctx.Response.Abort();
            }
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        NameValueCollection fields = HttpUtility.ParseQueryString(req.Url.Query);
        if (req.HasEntityBody)
        {
            using (StreamReader reader = new StreamReader(req.InputStream))
            {
                fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
            }
        }
        string path = Uri.UnescapeDataString(req.Url.AbsolutePath).TrimStart('/');
        string file = Path.Combine(dataDir, path);
        Match listing = Regex.Match(path, @"^res/cartoon/(\w+)/(\1_\d+)\.json$");
        byte[] answer;
        if (fields["cmd"] != null)
        {
            LastFields = fields;
            answer = Encoding.UTF8.GetBytes(Command(fields).ToJsonString());
        }
        else if (path.EndsWith("hot_ver.php"))
        {
            string g = fields["hottype"];
            JsonObject hot = new JsonObject { ["packetid"] = fields["packetid"], ["hottype"] = g };
            hot["ver"] = NewestVersion(g).ToString();
            hot["url"] = self + "res/{0}/{1}";
            answer = Encoding.UTF8.GetBytes(hot.ToJsonString());
        }
        else if (File.Exists(file))
        {
            answer = File.ReadAllBytes(file);
        }
        else if (listing.Success && Directory.Exists(Path.Combine(dataDir, "res/cartoon", listing.Groups[1].Value, listing.Groups[2].Value)))
        {
            answer = Encoding.UTF8.GetBytes(Listing(path.Substring(0, path.Length - 5)).ToJsonString());
        }
        else
        {
            ctx.Response.StatusCode = 404;
            answer = new byte[0];
        }
        Console.WriteLine("server: " + req.HttpMethod + " " + req.Url.PathAndQuery + " -> " + ctx.Response.StatusCode);
        ctx.Response.OutputStream.Write(answer, 0, answer.Length);
    }

    private int NewestVersion(string g)
    {
        string dir = Path.Combine(dataDir, "res/cartoon", g);
        if (!Directory.Exists(dir))
        {
            return 0;
        }
        return Directory.GetDirectories(dir, g + "_*")
            .Select(d => Path.GetFileName(d).Substring(g.Length + 1))
            .Select(n => int.TryParse(n, out int v) ? v : 0)
            .DefaultIfEmpty(0).Max();
    }

    /// <summary>
    /// The VersionInfo of a version folder: each file's base64 SHA-1 and size, and the SHA-1 of
    /// the sorted key+hash strings joined.
    /// </summary>
    private JsonObject Listing(string folder)
    {
        string dir = Path.Combine(dataDir, folder);
        JsonObject r = new JsonObject();
        List<string> keyHash = new List<string>();
        foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
        {
            byte[] bytes = File.ReadAllBytes(f);
            string key = Path.GetRelativePath(dir, f).Replace('\\', '/');
            string h = Convert.ToBase64String(SHA1.HashData(bytes));
            r[key] = new JsonObject { ["h"] = h, ["s"] = bytes.Length };
            keyHash.Add(key + h);
        }
        keyHash.Sort(StringComparer.CurrentCulture);
        string all = Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(string.Concat(keyHash))));
        int v = int.Parse(folder.Substring(folder.LastIndexOf('_') + 1));
        return new JsonObject { ["v"] = v, ["h"] = all, ["r"] = r };
    }

    private JsonObject Command(NameValueCollection f)
    {
        JsonObject data = new JsonObject();
        string list = Path.Combine(dataDir, "share.json");
        switch (f["cmd"] + "/" + f["scmd"])
        {
            case "10000/11":
                data["tel"] = telBound ? 1 : 0;
                data["card"] = cardGiven ? 1 : 0;
                break;
            case "10000/5":
                if (Missing(f, "unick")) return Failed();
                data["unick"] = f["unick"];
                data["bonus"] = new JsonArray();
                break;
            case "10000/7":
                if (Missing(f, "utel")) return Failed();
                telBound = true;
                data["utel"] = f["utel"];
                break;
            case "10000/8":
                if (Missing(f, "utname", "ucard")) return Failed();
                cardGiven = true;
                data["utname"] = f["utname"];
                data["ucard"] = f["ucard"];
                break;
            case "10000/9":
                if (Missing(f, "upwd", "urepwd", "uold")) return Failed();
                data["upwd"] = f["upwd"];
                break;
            case "10000/10":
                if (Missing(f, "utel")) return Failed();
                telBound = false;
                break;
            case "10002/113":
                if (!File.Exists(list)) return Failed();
                data = JsonNode.Parse(File.ReadAllText(list)).AsObject();
                break;
            default:
                return Failed();
        }
        return new JsonObject { ["status"] = 0, ["data"] = data };
    }

    private static bool Missing(NameValueCollection f, params string[] names)
    {
        return names.Any(name => string.IsNullOrEmpty(f[name]));
    }

    private static JsonObject Failed()
    {
        return new JsonObject { ["status"] = 1 };
    }
}
