// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers the addresses
// GlobalSetting names, in the forms the game's parsing code reads. Written from the game's calls.
// Player records and map data are kept as posted (per uuid), with mail, check-in and wheel state,
// in one JSON file under the data folder; the gift list, notice, reward codes and wheel slots come
// from the plain files in data/ beside it; the file list and data files of the start's update step
// are served from the game's StreamingAssets folder, the notice icons from data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    public const int DefaultPort = 8642;

    class PlayerState
    {
        public string mapdata { get; set; }
        public string playerdata { get; set; }
        public List<string> mails { get; set; } = new List<string>();
        public long checkinStartDay { get; set; } = -1;
        public List<int> checkinClaimed { get; set; } = new List<int>();
        public List<int> checkinSuperClaimed { get; set; } = new List<int>();
        public long wheelDay { get; set; }
        public int wheelUsed { get; set; }
        public List<string> usedCodes { get; set; } = new List<string>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, PlayerState> players;
    readonly string stateFile;
    readonly string dataDir;
    readonly string filesDir;
    readonly Random random;
    readonly object gate = new object();
    Thread thread;

    public string BaseUrl { get; }

    /// <param name="port">the port on 127.0.0.1 (0: GAME_SERVER_PORT, else 8642)</param>
    /// <param name="stateFolder">where player state is kept (default GAME_SERVER_DATA, else ./data/server)</param>
    /// <param name="filesFolder">the file server's root (default the game's StreamingAssets)</param>
    /// <param name="seed">the wheel's draws (default from the clock)</param>
    public GameServer(int port = 0, string stateFolder = null, string filesFolder = null, int? seed = null)
    {
        random = seed.HasValue ? new Random(seed.Value) : new Random();
        if (port == 0)
            port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : DefaultPort;
        BaseUrl = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(BaseUrl);
        stateFolder = stateFolder ?? Environment.GetEnvironmentVariable("GAME_SERVER_DATA")
            ?? Path.Combine(Directory.GetCurrentDirectory(), "data", "server");
        Directory.CreateDirectory(stateFolder);
        stateFile = Path.Combine(stateFolder, "players.json");
        players = File.Exists(stateFile)
            ? JsonSerializer.Deserialize<Dictionary<string, PlayerState>>(File.ReadAllText(stateFile))
            : new Dictionary<string, PlayerState>();
        dataDir = Path.Combine(AppContext.BaseDirectory, "data");
        filesDir = filesFolder ?? FindUp(Path.Combine("001_part", "StreamingAssets"));
    }

    public void Start()
    {
        listener.Start();
        thread = new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Serve(context);
            }
        }) { IsBackground = true, Name = "GameServer" };
        thread.Start();
    }

    static string FindUp(string relative)
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, relative);
                if (Directory.Exists(candidate)) return candidate;
            }
        }
        return relative;
    }

    void Serve(HttpListenerContext context)
    {
        int status = 200;
        byte[] body;
        try
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            var query = System.Web.HttpUtility.ParseQueryString(context.Request.Url.Query);
            string posted = null;
            if (context.Request.HasEntityBody)
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    posted = reader.ReadToEnd();
            }
            if (path.StartsWith("files/"))
            {
                body = ReadServedFile(path.Substring("files/".Length));
                if (body == null) { status = 404; body = Encoding.UTF8.GetBytes("not found"); }
            }
            else
            {
                string answer;
                lock (gate) answer = Answer(path, query, posted);
                if (answer == null) { status = 404; answer = "not found"; }
                body = Encoding.UTF8.GetBytes(answer);
            }
        }
        catch (Exception e)
        {
            status = 500;
            body = Encoding.UTF8.GetBytes(e.Message);
        }
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    byte[] ReadServedFile(string relative)
    {
        // The update step asks for files by their lower-case name without extension.
        string name = relative.Split('/').Last();
        // The game's data files, then the server's own (the notice icons).
        foreach (string dir in new[] { filesDir, dataDir })
        {
            string exact = Path.Combine(dir, name);
            if (File.Exists(exact)) return File.ReadAllBytes(exact);
        }
        string match = Directory.GetFiles(filesDir)
            .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).ToLowerInvariant() == name.ToLowerInvariant());
        return match == null ? null : File.ReadAllBytes(match);
    }

    string DataFile(string name)
    {
        string file = Path.Combine(dataDir, name);
        return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
    }

    PlayerState Player(string uuid)
    {
        uuid = uuid ?? "";
        if (!players.TryGetValue(uuid, out PlayerState state))
            players[uuid] = state = new PlayerState();
        return state;
    }

    void Save()
    {
        File.WriteAllText(stateFile, JsonSerializer.Serialize(players));
    }

    static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    static long Today() => Now() / 86400;

    string Answer(string path, System.Collections.Specialized.NameValueCollection query, string posted)
    {
        string uuid = query["uuid"];
        switch (path)
        {
            case "servertime":
                return Now().ToString();
            case "login":
                return "0|" + uuid;
            case "record":
            {
                PlayerState p = Player(uuid);
                return p.mapdata == null && p.playerdata == null ? "fail" : p.mapdata + "|" + p.playerdata;
            }
            case "mapdata":
                Player(uuid).mapdata = posted;
                Save();
                return "ok";
            case "playerdata":
                Player(uuid).playerdata = posted;
                Save();
                return "ok";
            case "mail/list":
                return "[" + string.Join(",", Player(uuid).mails) + "]";
            case "mail/post":
                Player(uuid).mails.Add(posted);
                Save();
                return "ok";
            case "mail/state":
                return SetMailState(Player(uuid), posted);
            case "checkin/list":
                return CheckinList(Player(uuid));
            case "checkin":
                return Checkin(Player(uuid), int.Parse(query["type"]), int.Parse(query["day"]));
            case "checkin/total":
                return CheckinTotal(Player(uuid), int.Parse(query["index"]));
            case "wheel/data":
                return WheelData(Player(uuid));
            case "wheel/result":
                return WheelResult(Player(uuid));
            case "notice":
                return DataFile("notice.txt");
            case "gift":
                return DataFile("gift.txt");
            case "rewardcode":
                return RewardCode(Player(uuid), query["code"]);
        }
        return null;
    }

    /// <summary>A posted mail state carries the mail's id and its new state: the stored mail is replaced.</summary>
    string SetMailState(PlayerState p, string posted)
    {
        using JsonDocument doc = JsonDocument.Parse(posted);
        JsonElement id = doc.RootElement.GetProperty("id");
        for (int i = 0; i < p.mails.Count; i++)
        {
            using JsonDocument mail = JsonDocument.Parse(p.mails[i]);
            if (mail.RootElement.TryGetProperty("id", out JsonElement mid) && mid.ToString() == id.ToString())
            {
                p.mails[i] = posted;
                Save();
                return "ok";
            }
        }
        return "0";
    }

    int CheckinDay(PlayerState p)
    {
        if (p.checkinStartDay < 0)
        {
            p.checkinStartDay = Today();
            Save();
        }
        long days = Today() - p.checkinStartDay;
        if (days >= 30)
        {
            // A new 30-day round starts with nothing claimed.
            p.checkinStartDay = Today() - days % 30;
            p.checkinClaimed.Clear();
            p.checkinSuperClaimed.Clear();
            Save();
        }
        return (int)((Today() - p.checkinStartDay) % 30);
    }

    /// <summary>"today:state x30:bonus x6"; day 0 not claimed, 1 claimed; bonus 0 not reached, 1 ready, 2 claimed.</summary>
    string CheckinList(PlayerState p)
    {
        int today = CheckinDay(p);
        var fields = new List<string> { today.ToString() };
        for (int d = 0; d < 30; d++)
            fields.Add(p.checkinClaimed.Contains(d) ? "1" : "0");
        return string.Join(":", fields.Concat(SuperStates(p)));
    }

    IEnumerable<string> SuperStates(PlayerState p)
    {
        for (int k = 0; k < 6; k++)
            yield return (p.checkinSuperClaimed.Contains(k) ? 2 : p.checkinClaimed.Count >= (k + 1) * 5 ? 1 : 0).ToString();
    }

    /// <summary>"1:bonus x6" granted; 0 refused; 98 already claimed; 99 not a claimable day.</summary>
    string Checkin(PlayerState p, int type, int day)
    {
        int today = CheckinDay(p);
        if (p.checkinClaimed.Contains(day)) return "98";
        if (type == 1 && day != today) return "99";
        if (type == 2 && day >= today) return "0";
        p.checkinClaimed.Add(day);
        Save();
        return string.Join(":", new[] { "1" }.Concat(SuperStates(p)));
    }

    string CheckinTotal(PlayerState p, int index)
    {
        CheckinDay(p);
        if (index < 0 || index >= 6 || p.checkinSuperClaimed.Contains(index) || p.checkinClaimed.Count < (index + 1) * 5)
            return "0";
        p.checkinSuperClaimed.Add(index);
        Save();
        return "1";
    }

    /// <summary>wheel.txt: first line the spins a day, then "itemid:count:weight" for each of the eight slots.</summary>
    (int spins, List<int[]> slots) Wheel()
    {
        string[] lines = DataFile("wheel.txt").Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray();
        var slots = lines.Skip(1).Select(l => l.Split(':').Select(int.Parse).ToArray()).ToList();
        return (int.Parse(lines[0]), slots);
    }

    int WheelLeft(PlayerState p, int spins)
    {
        if (p.wheelDay != Today())
        {
            p.wheelDay = Today();
            p.wheelUsed = 0;
        }
        return Math.Max(0, spins - p.wheelUsed);
    }

    string WheelData(PlayerState p)
    {
        var (spins, slots) = Wheel();
        return string.Join(":", new[] { WheelLeft(p, spins).ToString() }.Concat(slots.Select(s => s[0] + ":" + s[1])));
    }

    string WheelResult(PlayerState p)
    {
        var (spins, slots) = Wheel();
        if (WheelLeft(p, spins) == 0) return "99";
        int roll = random.Next(slots.Sum(s => s[2]));
        int index = 0;
        while (roll >= slots[index][2]) roll -= slots[index++][2];
        p.wheelUsed++;
        Save();
        return index.ToString();
    }

    /// <summary>rewardcodes.txt: "CODE|mail json" a line. 1 the mail is sent; 0 no such code; 2 already used.</summary>
    string RewardCode(PlayerState p, string code)
    {
        foreach (string line in DataFile("rewardcodes.txt").Split('\n'))
        {
            int bar = line.IndexOf('|');
            if (bar <= 0 || !string.Equals(line.Substring(0, bar).Trim(), code, StringComparison.OrdinalIgnoreCase)) continue;
            if (p.usedCodes.Contains(code.ToUpperInvariant())) return "2";
            p.usedCodes.Add(code.ToUpperInvariant());
            p.mails.Add(line.Substring(bar + 1).Trim());
            Save();
            return "1";
        }
        return "0";
    }
}
