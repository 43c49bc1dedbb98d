// Stand-in for the Unity engine (UnityEngine): WWW over file:// (reads the file) and http(s):// (HttpClient)
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly Task m_task;
        byte[] m_bytes;
        string m_error;
        volatile bool m_done;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                m_task = Fetch(url);
            else
            {
                try { m_bytes = File.ReadAllBytes(LocalPath); }
                catch (Exception e) { m_error = "Couldn't open file " + url + ": " + e.Message; }
                m_done = true;
            }
        }
        string LocalPath
        {
            get
            {
                var path = url ?? "";
                if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(7));
                if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1);
                return path;
            }
        }

        async Task Fetch(string u)
        {
            try
            {
                using (var resp = await s_http.GetAsync(u).ConfigureAwait(false))
                {
                    m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { m_error = e.Message; }
            m_done = true;
        }

        void Wait() { if (!m_done) m_task?.Wait(); }
        public bool isDone => m_done;
        /// <summary>
        /// Unity reports fractional progress; this stub only gives 0 or 1.
        /// </summary>
        public float progress => m_done ? 1f : 0f;
        public string error => m_done ? m_error : null;
        /// <summary>
        /// Unlike Unity's WWW, this stub blocks here until the download ends.
        /// </summary>
        public byte[] bytes { get { Wait(); return m_bytes ?? new byte[0]; } }
        public string text { get { Wait(); return m_bytes == null ? "" : new TextAsset("", m_bytes).text; } }
        public AssetBundle assetBundle { get { Wait(); return m_error == null ? AssetBundle.FromBytes(m_task == null ? LocalPath : null, m_bytes) : null; } }
        /// <summary>
        /// The clip only takes the file's name; this stub loads no audio, unlike Unity.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream) => new AudioClip { m_name = Path.GetFileNameWithoutExtension(url ?? "") };
        public void Dispose() { }
    }
}
