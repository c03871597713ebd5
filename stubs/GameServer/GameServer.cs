// Stand-in for the game's backend web server (remote settings at games/init, the economy document
// it points to, the promo banner images, and the push service's device registration POST).
// A minimal HTTP/1.1 server on 127.0.0.1 (any free port) answering from the documents kept beside
// this file; the host's part starts it and points WWW_REDIRECT_URL at it. Requests are recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class GameServer
{
	public sealed class Request
	{
		public string Method, Path, Query, Body;
	}

	TcpListener listener;
	readonly List<Request> requests = new List<Request>();

	/// <summary>Base address, e.g. http://127.0.0.1:5099 (set by Start).</summary>
	public string Url { get; private set; }

	/// <summary>Paths answered 404, for runs where one document is missing.</summary>
	public readonly HashSet<string> Missing = new HashSet<string>();

	/// <summary>Every request served so far, oldest first.</summary>
	public List<Request> Requests { get { lock (requests) return new List<Request>(requests); } }

	public void Start()
	{
		listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		TcpListener l = listener;
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client;
				try { client = await l.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		});
	}

	public void Stop()
	{
		if (listener != null) listener.Stop();
		listener = null;
	}

	/// <summary>An address on 127.0.0.1 where nothing listens, for runs where the server is down.</summary>
	public static string UnreachableUrl()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return "http://127.0.0.1:" + port;
	}

	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			try
			{
				string head = ReadHead(stream);
				string[] lines = head.Split("\r\n");
				string[] first = lines[0].Split(' ');
				int length = 0;
				foreach (string line in lines)
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
						length = int.Parse(line.Substring(15).Trim());
				byte[] body = new byte[length];
				for (int read = 0; read < length;)
				{
					int n = stream.Read(body, read, length - read);
					if (n <= 0) break;
					read += n;
				}
				string target = first[1];
				int q = target.IndexOf('?');
				var request = new Request
				{
					Method = first[0],
					Path = q < 0 ? target : target.Substring(0, q),
					Query = q < 0 ? string.Empty : target.Substring(q + 1),
					Body = Encoding.UTF8.GetString(body)
				};
				lock (requests) requests.Add(request);
				byte[] answer = Answer(request, out int status, out string type);
				string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
					+ "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
				stream.Write(Encoding.ASCII.GetBytes(header));
				stream.Write(answer);
			}
			catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); }
		}
	}

	static string ReadHead(Stream stream)
	{
		var head = new StringBuilder();
		while (!head.ToString().EndsWith("\r\n\r\n"))
		{
			int b = stream.ReadByte();
			if (b < 0) break;
			head.Append((char)b);
		}
		return head.ToString();
	}

	/// <summary>Routes on the path (WWW keeps it; only scheme, host and port are redirected).</summary>
	byte[] Answer(Request r, out int status, out string type)
	{
		status = 200;
		type = "application/json";
		if (!Missing.Contains(r.Path))
		{
			if (r.Path == "/games/init") return Document("games-init.json");
			if (r.Path == "/games/level-data") return Document("level-data.json");
			if (r.Path == "/android_devices/add" && r.Method == "POST") return Encoding.UTF8.GetBytes("{\"status\":\"registered\"}");
			if (r.Path.StartsWith("/promo/") && r.Path.EndsWith(".png"))
			{
				type = "image/png";
				return BlankPng;
			}
		}
		status = 404;
		type = "text/plain";
		return Encoding.UTF8.GetBytes("not found");
	}

	/// <summary>Reads a document from GameServer/ beside the program.</summary>
	static byte[] Document(string name)
	{
		return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "GameServer", name));
	}

	/// <summary>A blank (white, opaque) 4x2 RGB PNG, so no art file is needed.</summary>
	static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAADklEQVR42mP4jwQYkDkANvEX6T1/i7QAAAAASUVORK5CYII=");
}
