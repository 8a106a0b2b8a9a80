// Stand-in for the game's server (the real one can't be had): answers every command the client sends on one TCP
// request per connection (int32 BE length of the rest, int16 BE code, byte flags 1 = gzip, UTF-8 JSON body), from an
// in-memory store. Replies carry the request's code and "sc" 0 on success, or the failure codes the client handles.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public partial class Server
    {
        public const string SIGN_NAME = "sign", SIGN_KEY = "idiom-bust-sign-key";
        readonly TcpListener listener_;
        readonly Dictionary<int, Func<Player, JsonObject, JsonObject>> handlers_ = new();
        readonly object lock_ = new();
        public readonly Dictionary<string, Player> Players = new();

        public Server(int port)
        {
            listener_ = new TcpListener(IPAddress.Loopback, port);
            PlayerHandlers();
            PkHandlers();
            MatchHandlers();
            ShopHandlers();
            SeedBots();
        }

        public int Port => ((IPEndPoint)listener_.LocalEndpoint).Port;

        public void Start()
        {
            listener_.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop() => listener_.Stop();

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener_.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte[] head = ReadExactly(stream, 7);
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    short code = (short)((head[4] << 8) | head[5]);
                    byte[] body = ReadExactly(stream, length - 3);
                    if ((head[6] & 1) != 0)
                        body = Zip(body, CompressionMode.Decompress);
                    JsonObject reply = Handle(code, Encoding.UTF8.GetString(body));
                    byte[] data = Zip(Encoding.UTF8.GetBytes(reply.ToJsonString()), CompressionMode.Compress);
                    byte[] frame = new byte[7 + data.Length];
                    int n = data.Length + 3;
                    frame[0] = (byte)(n >> 24); frame[1] = (byte)(n >> 16); frame[2] = (byte)(n >> 8); frame[3] = (byte)n;
                    frame[4] = (byte)(code >> 8); frame[5] = (byte)code; frame[6] = 1;
                    data.CopyTo(frame, 7);
                    stream.Write(frame);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[GameServer] " + e.Message);
                }
            }
        }

        public JsonObject Handle(short code, string text)
        {
            JsonObject body = JsonNode.Parse(text).AsObject();
            JsonObject req = body;
            if (body["root"] is JsonObject root)
            {
                string raw = text.Substring(text.IndexOf("\"root\":", StringComparison.Ordinal) + 7);
                raw = raw.Substring(0, raw.Length - 1);
                if ((string)body[SIGN_NAME] != Md5(raw + "&" + SIGN_KEY))
                    return Fail(-8, "sign error");
                req = root;
            }
            if (!handlers_.TryGetValue(code, out var handler))
                return Fail(-2, "unknown command " + code);
            lock (lock_)
            {
                Player p = GetPlayer(Str(req, "gpId"));
                if (p == null && code != 20004 && code != 20037 && code != 20038 && code != 20041)
                    return Fail(-2, "no gpId");
                p?.Progress(req["checkPoints"] as JsonArray);
                try
                {
                    JsonObject reply = handler(p, req);
                    reply["sc"] ??= 0;
                    return reply;
                }
                catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is KeyNotFoundException)
                {
                    return Fail(-2, e.Message);
                }
            }
        }

        void On(int code, Func<Player, JsonObject, JsonObject> handler) => handlers_[code] = handler;

        Player GetPlayer(string gpId)
        {
            if (string.IsNullOrEmpty(gpId))
                return null;
            if (!Players.TryGetValue(gpId, out Player p))
                Players[gpId] = p = new Player(gpId);
            return p;
        }

        static JsonObject Fail(int sc, string er) => new JsonObject { ["sc"] = sc, ["er"] = er };

        static string Str(JsonObject req, string key) => req[key] is JsonValue v && v.TryGetValue(out string s) ? s : req[key]?.ToString() ?? "";

        static int Int(JsonObject req, string key) => req[key] is JsonValue v && v.TryGetValue(out int i) ? i : int.TryParse(req[key]?.ToString(), out int j) ? j : 0;

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            stream.ReadExactly(buffer);
            return buffer;
        }

        static byte[] Zip(byte[] data, CompressionMode mode)
        {
            var output = new MemoryStream();
            if (mode == CompressionMode.Compress)
                using (var gzip = new GZipStream(output, mode)) gzip.Write(data);
            else
                using (var gzip = new GZipStream(new MemoryStream(data), mode)) gzip.CopyTo(output);
            return output.ToArray();
        }
    }
}
