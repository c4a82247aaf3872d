// Replacement for the cross-promotion server, which cannot be had. It listens on 127.0.0.1:PORT (its argument) as
// the HTTP proxy that the game's HttpClient is pointed at (HTTP_PROXY), so the game's URL stays as it is:
//   POST /api/ads      {"data": AES(json)} -> {"data": AES({imageUrl, appName, appUrl, appBundleId, version})}
//   POST /api/action   {"data": AES(json)} -> prints the click
//   GET  /icons/NAME   the icon PNG beside this program (a blank placeholder)
// The apps to promote are in apps.json beside it; the requesting bundle id is never promoted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class Program
{
    class App
    {
        public string appName { get; set; }
        public string appUrl { get; set; }
        public string appBundleId { get; set; }
        public string image { get; set; }
        public int version { get; set; }
    }

    static List<App> apps;
    static readonly Random random = new Random();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        apps = JsonSerializer.Deserialize<List<App>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "apps.json")));
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("cross-promotion server on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                int length = 0;
                string header;
                while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                    if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(header.Substring(15).Trim());
                var body = new char[length];
                for (int read = 0; read < length;)
                    read += reader.Read(body, read, length - read);
                string path = request.Length > 1 ? (Uri.TryCreate(request[1], UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : request[1]) : "/";
                Console.WriteLine(request[0] + " " + path);
                var (status, type, content) = Answer(request[0], path, new string(body));
                byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
                stream.Write(head);
                stream.Write(content);
            }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    static string Decrypt(string body)
    {
        string data = JsonDocument.Parse(body).RootElement.GetProperty("data").GetString();
        return Security.DecryptStringAES(data);
    }

    static (string, string, byte[]) Json(string status, string json) => (status, "application/json", Encoding.UTF8.GetBytes(json));

    static (string, string, byte[]) Answer(string method, string path, string body)
    {
        if (method == "POST" && path == "/api/ads")
        {
            string json = Decrypt(body);
            if (json == "keyError") return Json("400 Bad Request", "{}");
            string bundleId = JsonDocument.Parse(json).RootElement.GetProperty("bundleId").GetString();
            var choices = apps.Where(a => a.appBundleId != bundleId).ToList();
            if (choices.Count == 0) return Json("404 Not Found", "{}");
            App app = choices[random.Next(choices.Count)];
            string result = JsonSerializer.Serialize(new
            {
                imageUrl = "http://cross.example/icons/" + app.image,
                app.appName,
                app.appUrl,
                app.appBundleId,
                app.version
            });
            Console.WriteLine("promoting " + app.appBundleId + " to " + bundleId);
            return Json("200 OK", JsonSerializer.Serialize(new { data = Security.EncryptStringAES(result) }));
        }
        if (method == "POST" && path == "/api/action")
        {
            string json = Decrypt(body);
            if (json == "keyError") return Json("400 Bad Request", "{}");
            Console.WriteLine("click: " + json);
            return Json("200 OK", "{}");
        }
        string file = Path.Combine(AppContext.BaseDirectory, Path.GetFileName(path));
        if (method == "GET" && path.StartsWith("/icons/") && File.Exists(file))
            return ("200 OK", "image/png", File.ReadAllBytes(file));
        return Json("404 Not Found", "{}");
    }
}
