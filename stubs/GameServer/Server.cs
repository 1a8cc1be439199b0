// Stands in for the game's server: an HttpListener on 127.0.0.1 that answers api/<group>/<name>.json (and the debug API, apidebug/<name>.json) as the game expects
// (the request class and the response class as JSON through GameStateXML's RJ128), serves the asset bundles under ab/, the web view's pages under webview/
// and the banners' images (a master data file as it is, whose path the startup's banner names) under banner/.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        const string Key = "KEY_PLACEHOLDER_", IV = "IV__PLACEHOLDER_";

        readonly HttpListener listener = new HttpListener();
        Bundles bundles;
        Handlers handlers;
        string data;

        /// <summary>The address the game is pointed at, e.g. http://127.0.0.1:5123/.</summary>
        public string Url { get; }

        public Server(int port)
        {
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
        }

        /// <summary>Builds the bundles from the data files beside the server, loads the saved players (the file that
        /// the GAME_SERVER_STATE setting names, if set) and answers on a thread of its own.</summary>
        public void Start()
        {
            data = Path.Combine(AppContext.BaseDirectory, "GameServerData");
            bundles = new Bundles(Path.Combine(data, "boot"), Path.Combine(data, "master"));
            handlers = new Handlers(Url + "ab/", Url + "banner/", File.ReadAllText(Path.Combine(data, "startup.json")), File.ReadAllText(Path.Combine(data, "newplayer.json")),
                Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), File.ReadAllText(Path.Combine(data, "master", "masterdata", "ranktablebin", "ranktable.bytes")),
                File.ReadAllText(Path.Combine(data, "gasharare.json")));
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        /// <summary>Writes the app's StreamingAssets for the first play (the boot bundles and their list) into dir.</summary>
        public void WriteInAppAssets(string dir) => bundles.WriteInApp(dir);

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                try { Answer(context); }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"[server] {context.Request.Url.AbsolutePath}: {e}");
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.TrimStart('/');
            var response = context.Response;
            if ((path.StartsWith("api/") || path.StartsWith("apidebug/")) && context.Request.HttpMethod == "POST")
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var json = GameStateXML.DecryptRJ128(body.Trim('\''), Key, IV).TrimEnd('\0');
                using var request = JsonDocument.Parse(json);
                var answer = handlers.Answer(path.StartsWith("api/") ? path.Substring(4) : path, request.RootElement);
                if (answer == null) { response.StatusCode = 404; return; }
                Write(response, "text/plain", Encoding.UTF8.GetBytes(GameStateXML.EncryptRJ128(StringUtil.Serialize(answer, true), Key, IV)));
            }
            else if (path.StartsWith("ab/") && path.IndexOf('/', 3) > 0)
            {
                // ab/{platform}/{bundle path}: every platform gets the same bundles.
                var name = path.Substring(path.IndexOf('/', 3) + 1);
                if (name == "assetbundlelist_param.json")
                    Write(response, "application/json", Encoding.UTF8.GetBytes(bundles.Param));
                else if (bundles.Files.TryGetValue(name, out var bytes))
                    Write(response, "application/octet-stream", bytes);
                else
                    response.StatusCode = 404;
            }
            else if (path.StartsWith("banner/") && File.Exists(Path.Combine(data, "master", path.Substring(7))))
                Write(response, "image/png", File.ReadAllBytes(Path.Combine(data, "master", path.Substring(7))));
            else if (path.StartsWith("webview/") && handlers.Page(path.Substring(8), context.Request.QueryString) is string page)
                Write(response, "text/plain", Encoding.UTF8.GetBytes(page));
            else
                response.StatusCode = 404;
        }

        static void Write(HttpListenerResponse response, string type, byte[] bytes)
        {
            response.ContentType = type;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() => listener.Close();
    }
}
