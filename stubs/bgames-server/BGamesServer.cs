// Stand-in for the bGames points service: a small HTTP server on localhost ports 3010 (players and
// login), 3001 (attributes) and 3002 (spending). Players and their points come from a JSON data
// file; they are kept in memory and every answer is computed from them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class BGamesServer
{
    /// <summary>The five attributes, in the order and with the ids that the game numbers them.</summary>
    private static readonly string[] Attributes = { "social", "physical", "affective", "cognitive", "linguistic" };

    public class Player
    {
        public int id_players { get; set; }
        public string name { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public int age { get; set; }
        public string external_type { get; set; }
        public string external_id { get; set; }
        public string desktop_key { get; set; }
        public string created_at { get; set; }
        public string updated_at { get; set; }
        public Dictionary<string, int> points { get; set; }
    }

    private readonly List<Player> players;
    private readonly HttpListener listener = new HttpListener();

    public BGamesServer(string dataPath)
    {
        players = JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(dataPath));
        foreach (int port in new[] { 3010, 3001, 3002 }) listener.Prefixes.Add($"http://localhost:{port}/");
    }

    public static void Main(string[] args)
    {
        BGamesServer server = new BGamesServer(args.Length > 0 ? args[0] : "players.json");
        server.Start();
        Console.WriteLine("bGames stand-in listening on localhost:3010, 3001 and 3002");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                (int status, string body) = Answer(context.Request);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        });
    }

    public void Stop() => listener.Close();

    private (int, string) Answer(HttpListenerRequest request)
    {
        string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
        int port = request.Url.Port;
        string route = path[0];

        if (port == 3010 && request.HttpMethod == "GET" && route == "player" && path.Length == 3)
        {
            Player player = players.FirstOrDefault(p => p.name == path[1] && p.password == path[2]);
            return player == null ? (200, "[]") : (200, player.id_players.ToString());
        }
        if (port == 3010 && request.HttpMethod == "GET" && route == "players")
        {
            if (path.Length == 1) return (200, JsonSerializer.Serialize(players.Select(Record)));
            Player player = Find(path[1]);
            return player == null ? (404, "[]") : (200, JsonSerializer.Serialize(new[] { Record(player) }));
        }
        if (port == 3001 && request.HttpMethod == "GET" && route == "player_all_attributes" && path.Length == 2)
        {
            Player player = Find(path[1]);
            if (player == null) return (404, "[]");
            return (200, JsonSerializer.Serialize(Attributes.Select((name, id) => new { id_attributes = id, name, data = player.points.GetValueOrDefault(name) })));
        }
        if (port == 3001 && request.HttpMethod == "GET" && route == "attributes_all")
        {
            return (200, JsonSerializer.Serialize(Attributes.Select((name, id) => new { id_attributes = id, name })));
        }
        if (port == 3002 && request.HttpMethod == "POST" && route == "spend_attribute")
        {
            using StreamReader reader = new StreamReader(request.InputStream);
            Dictionary<string, string> form = reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");
            Player player = Find(form.GetValueOrDefault("id_player"));
            if (player == null) return (404, "[]");
            if (!int.TryParse(form.GetValueOrDefault("new_data"), out int spent) || spent < 0
                || !int.TryParse(form.GetValueOrDefault("id_attributes"), out int id) || id < 0 || id >= Attributes.Length)
            {
                return (400, "{\"error\":\"bad form\"}");
            }
            string attribute = Attributes[id];
            int held = player.points.GetValueOrDefault(attribute);
            if (held < spent) return (400, "{\"error\":\"not enough points\"}");
            player.points[attribute] = held - spent;
            return (200, JsonSerializer.Serialize(new { id_attributes = id, name = attribute, data = held - spent }));
        }
        return (404, "[]");
    }

    private Player Find(string id) => players.FirstOrDefault(p => p.id_players.ToString() == id);

    /// <summary>The player's record as the game's User reads it, without the password.</summary>
    private static object Record(Player player) => new
    {
        player.id_players, player.name, player.email, player.age,
        player.external_type, player.external_id, player.desktop_key, player.created_at, player.updated_at,
    };
}
