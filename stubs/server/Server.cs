// NOT the real thing: a stand-in for the game's web sites, which can't be had. gamescores.example (getuniqueid.php,
// submitscore.php), scores.example (getscores.php) and www.studio.example (the alert text, the news page) all reach it
// through http_proxy, so it takes proxy-style requests (absolute URI in the request line) as well as plain ones.
// Scores it is sent are kept in memory; any other file is read, by its name, from the folder it was given.
// `dotnet run --project stubs/server -- [PORT] [FOLDER]` (README.md, "The web sites' stand-in").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class ScoreServer : IDisposable
{
	public class Score { public string gameId, name, fbId, userId; public int score, playTime, wheelie, highScore, bike; public DateTime time; }

	public readonly List<Score> scores = new List<Score>();
	public readonly string folder;
	readonly TcpListener listener;
	readonly HashSet<string> sessions = new HashSet<string>();
	public Func<DateTime> now = () => DateTime.UtcNow;

	public ScoreServer(string folder, int port = 0)
	{
		this.folder = folder;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(Serve);
	}

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
	public string Url => "http://127.0.0.1:" + Port;
	public void Dispose() => listener.Stop();

	static int Main(string[] args)
	{
		using var server = new ScoreServer(args.Length > 1 ? args[1] : ".", args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Serving on " + server.Url + ", files from " + Path.GetFullPath(server.folder) + " (http_proxy=" + server.Url + ")");
		Task.Delay(-1).Wait();
		return 0;
	}

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Answer(client));
		}
	}

	// One request a connection: request line, headers, a body of Content-Length bytes.
	void Answer(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			try
			{
				var head = new List<string>();
				for (string line; (line = ReadLine(stream)) != ""; ) head.Add(line);
				var length = head.Skip(1).Select(h => h.Split(':', 2)).Where(h => h[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)).Select(h => int.Parse(h[1])).FirstOrDefault();
				var body = new byte[length];
				for (int read = 0; read < length; ) read += Math.Max(1, stream.Read(body, read, length - read));
				var target = head[0].Split(' ')[1];
				var uri = new Uri(target.StartsWith("/") ? "http://localhost" + target : target);
				var (status, text) = Handle(Path.GetFileName(uri.AbsolutePath), Query(uri.Query.TrimStart('?')), Query(Encoding.UTF8.GetString(body)));
				var bytes = Encoding.UTF8.GetBytes(text);
				var reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(reply);
				stream.Write(bytes);
			}
			catch (Exception) { }
		}
	}

	static string ReadLine(Stream s)
	{
		var sb = new StringBuilder();
		for (int b; (b = s.ReadByte()) != '\n'; )
		{
			if (b < 0) throw new EndOfStreamException();
			if (b != '\r') sb.Append((char)b);
		}
		return sb.ToString();
	}

	// Every value of a name, in order (the game sends "&fbids=" twice, the first one empty).
	static ILookup<string, string> Query(string q) =>
		q.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
			.ToLookup(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");

	(string, string) Handle(string file, ILookup<string, string> query, ILookup<string, string> form)
	{
		lock (scores)
		{
			switch (file)
			{
				case "getuniqueid.php":
					var id = Guid.NewGuid().ToString("N");
					sessions.Add(id);
					return ("200 OK", id);
				case "submitscore.php": return ("200 OK", Submit(form));
				case "getscores.php": return ("200 OK", Board(query["type"].FirstOrDefault(), query["range"].FirstOrDefault(), query["fbids"]));
			}
		}
		var path = Path.Combine(folder, file);
		return file != "" && File.Exists(path) ? ("200 OK", File.ReadAllText(path)) : ("404 Not Found", "");
	}

	// A ride's score, kept under its session id: a resubmission (new name, Facebook id) replaces it.
	string Submit(ILookup<string, string> f)
	{
		string gameId = f["gameId"].FirstOrDefault() ?? "";
		if (!sessions.Contains(gameId) || !int.TryParse(f["score"].FirstOrDefault(), out var points)) return "error: bad session or score";
		int Int(string name) => int.TryParse(f[name].FirstOrDefault(), out var v) ? v : 0;
		scores.RemoveAll(s => s.gameId == gameId);
		scores.Add(new Score { gameId = gameId, name = f["name"].FirstOrDefault() ?? "", fbId = f["fbId"].FirstOrDefault(), userId = f["userId"].FirstOrDefault(),
			score = points, playTime = Int("state0"), wheelie = Int("state1"), highScore = Int("state2"), bike = Int("state3"), time = now() });
		return "ok";
	}

	static readonly Dictionary<string, TimeSpan> ranges = new Dictionary<string, TimeSpan>
		{ { "all", TimeSpan.MaxValue }, { "today", TimeSpan.FromDays(1) }, { "week", TimeSpan.FromDays(7) }, { "month", TimeSpan.FromDays(30) }, { "friends", TimeSpan.MaxValue } };

	// "value,name|value,name...", best first: type 0 the scores, type 1 the longest wheelies; range "friends" keeps
	// the Facebook ids asked for and names each by its id. An empty board is an empty answer.
	string Board(string type, string range, IEnumerable<string> fbids)
	{
		if ((type != "0" && type != "1") || range == null || !ranges.TryGetValue(range, out var age)) return "error: unknown type or range";
		var friends = new HashSet<string>(fbids.SelectMany(ids => ids.Split(',', StringSplitOptions.RemoveEmptyEntries)));
		var since = age == TimeSpan.MaxValue ? DateTime.MinValue : now() - age;
		return string.Join("|", scores.Where(s => s.time >= since && (range != "friends" || s.fbId != null && friends.Contains(s.fbId)))
			.OrderByDescending(s => type == "0" ? s.score : s.wheelie).Take(100)
			.Select(s => (type == "0" ? s.score : s.wheelie).ToString(CultureInfo.InvariantCulture) + "," + (range == "friends" ? s.fbId : s.name)));
	}
}
