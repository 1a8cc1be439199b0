// Stands in for Unity's WWW, WWWForm and Networking.UnityWebRequest over HttpClient. A request is sent when it is
// made and its answer is there before the next frame (isDone at once), so runs are the same every time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<(string name, string value)> fields = new List<(string, string)>();
        public void AddField(string fieldName, string value) => fields.Add((fieldName, value));
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        byte[] m_Bytes = new byte[0];
        AssetBundle m_Bundle;

        public WWW(string url) { Send(url, null, null); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Send(url, postData, headers); }
        WWW() { }

        public override bool keepWaiting => false;
        public bool isDone => true;
        /// <summary>
        /// Fixed at 1 in this stub, since the answer is already read when the object is made;
        /// Unity's rises from 0 toward 1 as the download proceeds.
        /// </summary>
        public float progress => 1f;
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] bytes => m_Bytes;
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (!t.LoadImage(m_Bytes)) t = new Texture2D(8, 8);   // Unity's "?" picture for data that is not an image
                return t;
            }
        }
        public AssetBundle assetBundle => m_Bundle ??= AssetBundle.LoadFromMemory(m_Bytes);
        /// <summary>
        /// Does nothing in this stub, unlike Unity's, which releases the download's resources.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");

        void Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                {
                    if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;   // HttpClient sets it
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var response = client.Send(request);
                using (var body = response.Content.ReadAsStream())
                {
                    var ms = new MemoryStream();
                    body.CopyTo(ms);
                    m_Bytes = ms.ToArray();
                }
                responseHeaders["STATUS"] = $"HTTP/{response.Version.Major}.{response.Version.Minor} {(int)response.StatusCode} {response.ReasonPhrase}";
                foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key] = string.Join(", ", h.Value);
                if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        // A bundle from the cache of downloaded bundles (Caching), or downloaded and kept there; a CRC that is not 0
        // must match the data's, with Unity's message if it does not.
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => FromCache(url, version.ToString(), crc);

        static WWW FromCache(string url, string version, uint crc)
        {
            var path = Caching.PathOf(url, version);
            WWW www;
            if (File.Exists(path)) www = new WWW { m_Bytes = File.ReadAllBytes(path) };
            else
            {
                www = new WWW(url);
                if (www.error != null) return www;
            }
            uint actual = Caching.Crc32(www.m_Bytes);
            if (crc != 0 && crc != actual)
            {
                www.error = $"CRC Mismatch. Provided {crc:x}, calculated {actual:x} from data. Will not load AssetBundle '{url}'";
                www.m_Bytes = new byte[0];
                return www;
            }
            if (www.assetBundle == null) { www.error = $"Failed to decompress data for the AssetBundle '{url}'."; return www; }
            if (!File.Exists(path))
            {
                Caching.Forget(url);
                File.WriteAllBytes(path, www.m_Bytes);
            }
            return www;
        }
    }
}

namespace UnityEngine.Networking
{
    // The game keeps one in a field and makes no request with it.
    public class UnityWebRequest { }
}
