// Stand-in for the Unity engine (UnityEngine): WWW / WWWForm over file:// (reads the file) and http(s):// (HttpClient)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? "")));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => AddBinaryData(fieldName, contents);
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var kv in m_fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(kv.Value)));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly Task m_task;
        byte[] m_bytes;
        string m_error;
        bool m_done;
        public string url { get; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                m_task = Fetch(url, postData, headers);
            else
            {
                try
                {
                    var path = url ?? "";
                    if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(7));
                    if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1);
                    m_bytes = File.ReadAllBytes(path);
                }
                catch (Exception e) { m_error = "Couldn't open file " + url + ": " + e.Message; }
                m_done = true;
            }
        }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDict(headers)) { }
        static Dictionary<string, string> ToDict(Hashtable h) { var d = new Dictionary<string, string>(); if (h != null) foreach (System.Collections.DictionaryEntry e in h) d[e.Key.ToString()] = e.Value?.ToString(); return d; }

        async Task Fetch(string u, byte[] post, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, u);
                if (post != null) req.Content = new ByteArrayContent(post);
                if (headers != null)
                    foreach (var kv in headers)
                        if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                using (var resp = await s_http.SendAsync(req).ConfigureAwait(false))
                {
                    var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var h = new Dictionary<string, string>();
                    foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
                    foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
                    responseHeaders = h;
                    m_bytes = body;
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_error = e.Message; }
            m_done = true;
        }

        public bool isDone => m_done;
        public float progress => m_done ? 1f : 0f;
        public float uploadProgress => m_done ? 1f : 0f;
        public int bytesDownloaded => m_bytes?.Length ?? 0;
        public string error => m_done ? m_error : null;
        public byte[] bytes { get { Wait(); return m_bytes ?? new byte[0]; } }
        public string text { get { Wait(); return m_bytes == null ? "" : new TextAsset("", m_bytes).text; } }
        public AssetBundle assetBundle { get { Wait(); return m_error == null ? AssetBundle.FromBytes(url?.Replace("file://", ""), m_bytes) : null; } }
        public Texture2D texture { get { Wait(); var t = new Texture2D(2, 2); if (m_bytes != null) t.LoadImage(m_bytes); return t; } }
        public Texture2D textureNonReadable => texture;
        public AudioClip audioClip => GetAudioClip(false);
        public AudioClip GetAudioClip(bool threeD) => new AudioClip();
        public AudioClip GetAudioClip(bool threeD, bool stream) => new AudioClip();
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => new AudioClip();
        public void LoadImageIntoTexture(Texture2D tex) { Wait(); if (m_bytes != null) tex.LoadImage(m_bytes); }
        void Wait() { if (!m_done) m_task?.Wait(); }
        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? "").Replace('+', ' '));
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
    }

    public struct Hash128
    {
        public static Hash128 Parse(string s) => default(Hash128);
    }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MOD = 12, MPEG = 13, OGGVORBIS = 14, WAV = 20 }
}
