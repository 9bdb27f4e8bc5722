// Stand-in for the cross-promotion ad server: answers /ad_info with a JSON array of
// {"a": picture address, "b": store address} and serves blank placeholder PNG pictures, for
// whatever host the request names, so the game reaches it as an HTTP proxy (http_proxy).
// Start: dotnet run --project stubs/ad-server -- PORT [PICTURE...]   (listens on 127.0.0.1)
// PICTUREs name the listed ads (default 1 2): picture N (1 to 63) is N x N pixels, links to
// https://store.example/app/N, and a name that is no such number lists an ad whose picture is missing.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class AdServer
{
    readonly TcpListener listener;
    readonly string[] pictures;
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public AdServer(int port, params string[] pictures)
    {
        this.pictures = pictures.Length > 0 ? pictures : new[] { "1", "2" };
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        var server = new AdServer(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Skip(1).ToArray());
        Console.WriteLine("ad server on 127.0.0.1:" + server.Port);
        Task.Delay(-1).Wait();
    }

    public void Stop() => listener.Stop();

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

    void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            string host = "", line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
            // Through a proxy the target is a whole address; directly it is a path.
            Uri target = request.Length > 1 && Uri.TryCreate(request[1], UriKind.Absolute, out Uri u) ? u : new Uri("http://" + host + (request.Length > 1 ? request[1] : "/"));
            byte[] body;
            string type = "application/json";
            if (target.AbsolutePath == "/ad_info")
                body = Encoding.UTF8.GetBytes("[" + string.Join(",", pictures.Select(p =>
                    $"{{\"a\":\"http://{target.Authority}/pic/{p}.png\",\"b\":\"https://store.example/app/{p}\"}}")) + "]");
            else if (target.AbsolutePath.StartsWith("/pic/") && int.TryParse(Path.GetFileNameWithoutExtension(target.AbsolutePath), out int n) && n > 0 && n < 64)
            {
                body = BlankPng(n, n);
                type = "image/png";
            }
            else
            {
                Write(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found"));
                return;
            }
            Write(stream, "200 OK", type, body);
        }
    }

    static void Write(Stream stream, string status, string type, byte[] body)
    {
        byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
        stream.Write(head, 0, head.Length);
        stream.Write(body, 0, body.Length);
    }

    /// <summary>A white picture of w x h pixels, as PNG.</summary>
    public static byte[] BlankPng(int w, int h)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < h; y++)
        {
            raw.WriteByte(0);
            for (int x = 0; x < w * 3; x++) raw.WriteByte(255);
        }
        var zipped = new MemoryStream();
        using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) raw.WriteTo(z);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", new byte[] { 0, 0, 0, (byte)w, 0, 0, 0, (byte)h, 8, 2, 0, 0, 0 });
        Chunk(png, "IDAT", zipped.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string kind, byte[] data)
    {
        byte[] typed = Encoding.ASCII.GetBytes(kind);
        Big(png, (uint)data.Length);
        png.Write(typed);
        png.Write(data);
        uint crc = 0xFFFFFFFF;
        foreach (byte[] part in new[] { typed, data })
            foreach (byte b in part)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
        Big(png, ~crc);
    }

    static void Big(Stream s, uint v)
    {
        s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
    }
}
