// Stand-in for Unity's WWW, AssetBundle and Caching: no network; the url's last part is read from Runtime.DownloadFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class WWW : IDisposable, IYieldWait
    {
        private const int Frames = 5;           // frames a download takes

        private readonly string m_Url;
        private readonly bool m_Cached;
        private readonly int m_Version;
        private readonly float m_Start;
        private readonly float m_Duration;
        private bool m_Done;
        private string m_Error;
        private byte[] m_Bytes;
        private AssetBundle m_Bundle;

        public WWW(string url) : this(url, false, 0) { }

        private WWW(string url, bool cached, int version)
        {
            m_Url = url ?? string.Empty;
            m_Cached = cached;
            m_Version = version;
            m_Start = Time.realtimeSinceStartup;
            m_Duration = Frames * Runtime.FixedStep;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, true, version);
        }

        public bool isDone { get { Poll(); return m_Done; } }

        public float progress
        {
            get
            {
                Poll();
                if (m_Done) return 1f;
                return Math.Min(0.99f, (Time.realtimeSinceStartup - m_Start) / m_Duration);
            }
        }

        // null while downloading and on success.
        public string error { get { Poll(); return m_Error; } }

        public AssetBundle assetBundle
        {
            get
            {
                Poll();
                if (!m_Done || m_Error != null) return null;
                // The bundle holds nothing from the read bytes and is only named after the file,
                // unlike Unity, which builds the bundle from the downloaded data.
                if ((object)m_Bundle == null) m_Bundle = new AssetBundle(FileName);
                return m_Bundle;
            }
        }

        /// <summary>
        /// Dispose does nothing here, unlike Unity's WWW, which aborts an unfinished download and
        /// frees it.
        /// </summary>
        public void Dispose() { }

        bool IYieldWait.KeepWaiting { get { return !isDone; } }

        private string FileName
        {
            get
            {
                string name = m_Url.Substring(m_Url.LastIndexOf('/') + 1);
                int q = name.IndexOf('?');
                return q >= 0 ? name.Substring(0, q) : name;
            }
        }

        private void Poll()
        {
            if (m_Done || Time.realtimeSinceStartup - m_Start + 1e-4f < m_Duration) return;
            m_Done = true;
            string file = FileName;
            string path = Path.Combine(Runtime.DownloadFolder ?? string.Empty, file);
            if (file.Length == 0 || !File.Exists(path))
            {
                m_Error = "404 Not Found: " + m_Url + " (no file '" + file + "' in the download folder)";
                return;
            }
            m_Bytes = File.ReadAllBytes(path);
            // The record is only written, never used to skip loading: a url and version already
            // cached are still read from the folder after the same five frames.
            if (m_Cached) Caching.MarkCached(m_Url, m_Version);
        }
    }

    public sealed class AssetBundle : Object
    {
        internal AssetBundle(string name) { this.name = name; }
    }

    // Keeps which url/version pairs were downloaded through LoadFromCacheOrDownload, in a small file in the
    // download folder.
    public static class Caching
    {
        private const string RecordName = "caching-record.txt";

        private static string RecordPath { get { return Path.Combine(Runtime.DownloadFolder ?? string.Empty, RecordName); } }

        private static string Key(string url, int version) { return version + " " + url; }

        private static List<string> Read()
        {
            string p = RecordPath;
            return File.Exists(p) ? new List<string>(File.ReadAllLines(p)) : new List<string>();
        }

        public static bool CleanCache()
        {
            string p = RecordPath;
            if (File.Exists(p)) File.Delete(p);
            return true;
        }

        public static bool IsVersionCached(string url, int version)
        {
            return Read().Contains(Key(url, version));
        }

        internal static void MarkCached(string url, int version)
        {
            List<string> lines = Read();
            if (lines.Contains(Key(url, version))) return;
            lines.Add(Key(url, version));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(RecordPath)));
            File.WriteAllLines(RecordPath, lines);
        }
    }
}
