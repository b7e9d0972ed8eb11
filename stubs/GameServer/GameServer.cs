// Stand-in for the game's web server that screenPromotionScript asks for the promotion: a small HTTP
// server on 127.0.0.1 answering the promotion request (XML with the image URL and the link) and the
// image request (a placeholder PNG), from promotion.txt beside it. Requests come to it directly or
// as to a proxy (http_proxy=http://127.0.0.1:8080), whose request line holds the whole URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer {
	/// <summary>A 1 x 1 PNG: the promotion picture.</summary>
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

	readonly TcpListener listener;
	readonly string image, link;

	/// <summary>Each request line, as it comes.</summary>
	public Action<string> Log = Console.WriteLine;

	/// <summary>The port it listens on (the one given, or the free one picked for port 0).</summary>
	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public GameServer(int port = 8080) {
		Dictionary<string, string> data = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "promotion.txt"))) {
			int eq = line.IndexOf('=');
			if (eq > 0 && !line.StartsWith("#")) data[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		image = data["image"];
		link = data["link"];
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	public void Start() {
		listener.Start();
		Task.Run(Accept);
	}

	public void Stop() {
		listener.Stop();
	}

	async Task Accept() {
		while (true) {
			TcpClient client;
			try {
				client = await listener.AcceptTcpClientAsync();
			} catch (Exception) {
				return;	// stopped
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client) {
		using (client) {
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string request = reader.ReadLine();
			if (request == null) return;
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			Log(request);
			string[] parts = request.Split(' ');
			// "/path?query" from a client, "http://host:port/path?query" from one that takes this as its proxy
			Uri uri = new Uri(new Uri("http://127.0.0.1/"), parts.Length > 1 ? parts[1] : "/");
			string status = "200 OK", type;
			byte[] body;
			if (uri.AbsolutePath == "/gameserver/Helper.action" && uri.Query.StartsWith("?gamePlay")) {
				type = "text/xml; charset=utf-8";
				body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<response>\n\t<promoted>\n\t\t<image>"
					+ SecurityElement.Escape(image) + "</image>\n\t\t<link>" + SecurityElement.Escape(link) + "</link>\n\t</promoted>\n</response>\n");
			} else if (uri.AbsolutePath == new Uri(image).AbsolutePath) {
				type = "image/png";
				body = Png;
			} else {
				status = "404 Not Found";
				type = "text/plain";
				body = Encoding.ASCII.GetBytes("not found\n");
			}
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: "
				+ body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}

	/// <summary>`dotnet run --project stubs/GameServer [-- PORT]`: serves until stopped (Ctrl+C).</summary>
	public static void Main(string[] args) {
		GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
		server.Start();
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/ (Ctrl+C stops it)");
		Thread.Sleep(Timeout.Infinite);
	}
}
