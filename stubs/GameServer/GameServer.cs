// Stand-in for the game's login, directory and logic servers and the update web server, not rebuilt. Game connections
// (login and directory on the login port, logic on the logic port) are answered by cmd from answers.json, framed with
// the game's own MsgHeadSerializer, SecurityUtility and ObjectPacker; the update port serves the files of update/ over HTTP.
// Answers: key "cmd@<player id of the connection's first message>", then "cmd#<the request's data.id, data.items.0.id, data.pos or data.u_id>", before "cmd"; an object (the response) or an array
// of messages sent in its order: the response (no cmd of its own) and pushes (each naming its cmd). "$path" takes the request's value there ("$srv.host", "$srv.login_port", "$srv.logic_port",
// "$srv.update_port": this server's own); "set": { key: answer } replaces those answers, resolved against this request.
// JSON integers are sent as integers (fit int and float fields), numbers with a point as doubles (float fields only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer : IDisposable
{
	public const string Host = "127.0.0.1";

	readonly Dictionary<string, object> mAnswers;
	readonly Dictionary<string, object> mSrv;
	readonly string mUpdate;
	readonly TcpListener mLogin, mLogic, mWeb;
	readonly List<TcpClient> mClients = new List<TcpClient>();
	volatile bool mStopped;

	public int LoginPort { get { return ((IPEndPoint)mLogin.LocalEndpoint).Port; } }
	public int LogicPort { get { return ((IPEndPoint)mLogic.LocalEndpoint).Port; } }
	public int UpdatePort { get { return ((IPEndPoint)mWeb.LocalEndpoint).Port; } }

	// answers / update: the file and folder (null: those beside the program); ports 0: free ones
	public GameServer(string answers = null, string update = null, int loginPort = 0, int logicPort = 0, int updatePort = 0)
	{
		string json = File.ReadAllText(answers ?? Path.Combine(AppContext.BaseDirectory, "answers.json"));
		var opts = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		mAnswers = (Dictionary<string, object>)FromJson(JsonDocument.Parse(json, opts).RootElement);
		mUpdate = Path.GetFullPath(update ?? Path.Combine(AppContext.BaseDirectory, "update"));
		mLogin = Listen(loginPort, Serve);
		mLogic = Listen(logicPort, Serve);
		mWeb = Listen(updatePort, Web);
		mSrv = new Dictionary<string, object> { ["srv"] = new Dictionary<string, object> {
			["host"] = Host, ["login_port"] = (long)LoginPort, ["logic_port"] = (long)LogicPort, ["update_port"] = (long)UpdatePort } };
	}

	public void Stop()
	{
		mStopped = true;
		mLogin.Stop();
		mLogic.Stop();
		mWeb.Stop();
		lock (mClients)
		{
			foreach (TcpClient c in mClients) c.Close();
			mClients.Clear();
		}
	}

	public void Dispose()
	{
		Stop();
	}

	TcpListener Listen(int port, Action<NetworkStream> serve)
	{
		var l = new TcpListener(IPAddress.Parse(Host), port);
		l.Start();
		Background(() =>
		{
			while (!mStopped)
			{
				TcpClient c = l.AcceptTcpClient();
				lock (mClients) mClients.Add(c);
				Background(() =>
				{
					try { serve(c.GetStream()); }
					finally { c.Close(); lock (mClients) mClients.Remove(c); }
				});
			}
		});
		return l;
	}

	void Background(Action a)
	{
		new Thread(() =>
		{
			try { a(); }
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException && mStopped) { }
			catch (Exception e) { Console.WriteLine("game server stand-in: " + e); }
		}) { IsBackground = true }.Start();
	}

	static byte[] Read(Stream s, int n)
	{
		byte[] b = new byte[n];
		s.ReadExactly(b, 0, n);
		return b;
	}

	static int Int(byte[] b, int pos)
	{
		int v = 0;
		MsgHeadSerializer.UnSerialize(b, pos, ref v);
		return v;
	}

	// a game connection: the first message (player id, time, token), accepted; then request frames, each answered
	void Serve(NetworkStream s)
	{
		byte[] head = Read(s, 27);
		if (Encoding.ASCII.GetString(head, 0, 23) != "socket-connect-request\0") return;
		byte[] first = Read(s, Int(head, 23));
		long player = (long)BitConverter.Int64BitsToDouble(IPAddress.NetworkToHostOrder(BitConverter.ToInt64(first, 0)));
		s.Write(new byte[6]);
		while (true)
		{
			int total = Int(Read(s, 16), 0);
			byte[] body = SecurityUtility.Decrypt(Read(s, total - 12));
			var req = (Dictionary<string, object>)new ObjectPacker().Unpack(typeof(Dictionary<string, object>), body, 0, body.Length);
			foreach (Dictionary<string, object> msg in Answer(req, player))
			{
				byte[] packed = new ObjectPacker().Pack(msg);
				byte[] res = SecurityUtility.Encrypt(SecurityUtility.Compress(packed));
				var frame = new MemoryStream();
				foreach (int v in new[] { res.Length + 12, packed.Length, 0, 1 }) frame.Write(MsgHeadSerializer.Serialize(v));
				frame.Write(res);
				s.Write(frame.ToArray());
			}
		}
	}

	List<Dictionary<string, object>> Answer(Dictionary<string, object> req, long player)
	{
		string cmd = req.TryGetValue("cmd", out object c) ? c as string ?? "" : "";
		Console.WriteLine("cmd " + cmd + " (player " + player + ")");
		var msgs = new List<Dictionary<string, object>>();
		lock (mAnswers)
		{
			// the request's id, its first item's (storage.sell), its slot (hero.mountequip names a hero and a slot) or its rival (pvp.darerank)
			string id = "";
			foreach (string path in new[] { "data.id", "data.items.0.id", "data.pos", "data.u_id" })
				if (id == "" && Lookup(path, req, out object key) && mAnswers.ContainsKey(cmd + "#" + key)) id = "#" + key;
			if (mAnswers.TryGetValue(cmd + "@" + player, out object answer) || mAnswers.TryGetValue(cmd + id, out answer) || mAnswers.TryGetValue(cmd, out answer))
			{
				foreach (object a in answer as List<object> ?? new List<object> { answer })
				{
					var msg = (Dictionary<string, object>)Resolve(a, req);
					if (msg.Remove("set", out object set))
						foreach (KeyValuePair<string, object> e in (Dictionary<string, object>)set) mAnswers[e.Key] = Resolve(e.Value, req);
					msgs.Add(msg);
				}
			}
			else
			{
				Console.WriteLine("no answer: " + cmd);
				msgs.Add(new Dictionary<string, object> { ["errno"] = 1L });
			}
		}
		foreach (Dictionary<string, object> msg in msgs)
		{
			// the response: the message that names no cmd of its own (a push names its cmd), sent where the array puts it
			bool response = msg.TryAdd("cmd", cmd) || (msg["cmd"] as string) == cmd;
			msg.TryAdd("errno", 0L);
			if (response) msg["seq"] = req.TryGetValue("seq", out object seq) ? seq : 0L;
			else msg.TryAdd("seq", 0L);
		}
		return msgs;
	}

	// a copy of an answer with its "$path" texts taken from the request (a "set" inside waits for its own request)
	object Resolve(object v, Dictionary<string, object> req)
	{
		if (v is string s && s.StartsWith("$") && Lookup(s.Substring(1), req, out object found)) return found;
		if (v is Dictionary<string, object> d)
		{
			var r = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> e in d) r[e.Key] = e.Key == "set" ? e.Value : Resolve(e.Value, req);
			return r;
		}
		if (v is List<object> l) return l.ConvertAll(e => Resolve(e, req));
		return v;
	}

	bool Lookup(string path, object req, out object v)
	{
		v = path.StartsWith("srv.") ? mSrv : req;
		foreach (string k in path.Split('.'))
		{
			if (v is IDictionary d && d.Contains(k)) v = d[k];
			else if (v is IList l && int.TryParse(k, out int i) && i >= 0 && i < l.Count) v = l[i];
			else return false;
		}
		return true;
	}

	static object FromJson(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = FromJson(p.Value);
				return d;
			case JsonValueKind.Array:
				var l = new List<object>();
				foreach (JsonElement i in e.EnumerateArray()) l.Add(FromJson(i));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	// the update web server: GET /<path> answers the file update/<path>, else 404
	void Web(NetworkStream s)
	{
		var reader = new StreamReader(s, Encoding.ASCII);
		string[] line = (reader.ReadLine() ?? "").Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) { }
		string path = line.Length > 1 ? Uri.UnescapeDataString(line[1].Split('?')[0]).TrimStart('/') : "";
		string file = Path.GetFullPath(Path.Combine(mUpdate, path));
		bool ok = line[0] == "GET" && file.StartsWith(mUpdate + Path.DirectorySeparatorChar) && File.Exists(file);
		Console.WriteLine("GET /" + path + (ok ? "" : " 404"));
		byte[] body = ok ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
		s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + (ok ? "200 OK" : "404 Not Found") + "\r\nContent-Length: " + body.Length
			+ "\r\nContent-Type: application/octet-stream\r\nConnection: close\r\n\r\n"));
		s.Write(body);
	}
}
