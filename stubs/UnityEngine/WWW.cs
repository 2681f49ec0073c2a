// Stand-in for Unity's engine: WWW, for local files only (a path, or a file:// URL). The read is
// done at once, so isDone is true as soon as the object exists. As in Unity, WWW rests on the
// UnityEngine.Networking layer; here that layer is just the local file read.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public byte[] bytes { get; }
        /// <summary>Null when the read worked, else what went wrong.</summary>
        public string error { get; }
        public bool isDone => true;

        public WWW(string url)
        {
            try
            {
                bytes = Networking.LocalFile.Read(url);
            }
            catch (Exception ex)
            {
                bytes = new byte[0];
                error = ex.Message;
            }
        }

        /// <summary>The bytes read as text (UTF-8, or as a byte-order mark says).</summary>
        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(bytes)))
                    return reader.ReadToEnd();
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    internal static class LocalFile
    {
        internal static byte[] Read(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            return File.ReadAllBytes(path);
        }
    }
}
