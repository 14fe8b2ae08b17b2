// Stand-in for the game's server: keeps players (name, rating) in memory and answers each path
// under /parkour/ from what it holds. Requests come in proxy form, for either host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
    private readonly List<KeyValuePair<string, int>> players = new List<KeyValuePair<string, int>>();
    private readonly System.Random random = new System.Random();
    private TcpListener listener;

    /// <summary>
    /// Starts with the players of lines of "name rating".
    /// </summary>
    public GameServer(IEnumerable<string> lines)
    {
        foreach (var line in lines.Where(l => l.Trim() != string.Empty))
        {
            string[] p = line.Split(' ');
            players.Add(new KeyValuePair<string, int>(p[0], int.Parse(p[1])));
        }
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    /// <summary>
    /// Listens on 127.0.0.1 at the port; 0 takes a free one.
    /// </summary>
    public void Listen(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
    }

    public void Serve()
    {
        while (true)
        {
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream);
                string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                string body;
                lock (players)
                {
                    body = request.Length > 1 ? Answer(new Uri(new Uri("http://localhost"), request[1])) : string.Empty;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    /// <summary>
    /// Serves in the background until Stop, for a test.
    /// </summary>
    public void Start()
    {
        Listen(0);
        new Thread(() =>
        {
            try
            {
                Serve();
            }
            catch (SocketException)
            {
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    string Answer(Uri uri)
    {
        var query = uri.Query.TrimStart('?').Split('&').Where(p => p.Contains('='))
            .ToDictionary(p => p.Split('=')[0], p => Uri.UnescapeDataString(p.Substring(p.IndexOf('=') + 1)));
        string name;
        query.TryGetValue("name", out name);
        switch (uri.AbsolutePath)
        {
            case "/parkour/create":
                name = Free(name);
                players.Add(new KeyValuePair<string, int>(name, 0));
                return name;
            case "/parkour/get-rating":
                return Rating(name).ToString();
            case "/parkour/change-name":
                string newName = query["newName"];
                if (newName == string.Empty)
                {
                    return name;
                }
                if (newName != name)
                {
                    newName = Free(newName);
                    int rating = Rating(name);
                    players.RemoveAll(p => p.Key == name);
                    players.Add(new KeyValuePair<string, int>(newName, rating));
                }
                return newName;
            case "/parkour/get-random":
                return Json(players[random.Next(players.Count)]);
            case "/parkour/get-top":
                return "[" + string.Join(",", Ranked().Take(10).Select(Json)) + "]";
            case "/parkour/get-user-top-position":
                return (Ranked().FindIndex(p => p.Key == name) + 1).ToString();
            case "/parkour/add-rating":
                int added = Rating(name) + int.Parse(query["rating"]);
                players.RemoveAll(p => p.Key == name);
                players.Add(new KeyValuePair<string, int>(name, added));
                return added.ToString();
        }
        return string.Empty;
    }

    int Rating(string name)
    {
        return players.FirstOrDefault(p => p.Key == name).Value;
    }

    /// <summary>
    /// The name, or when it is taken the first free variant with a number after it.
    /// </summary>
    string Free(string name)
    {
        string free = name;
        for (int i = 1; players.Exists(p => p.Key == free); i++)
        {
            free = name + i;
        }
        return free;
    }

    List<KeyValuePair<string, int>> Ranked()
    {
        return players.OrderByDescending(p => p.Value).ToList();
    }

    static string Json(KeyValuePair<string, int> player)
    {
        return "{\"name\":\"" + player.Key.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"rating\":" + player.Value + "}";
    }
}
