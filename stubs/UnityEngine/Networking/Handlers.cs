// Stand-in for UnityEngine.Networking's upload and download handlers: the bytes sent and received.
using System.Text;

namespace UnityEngine.Networking
{
    public partial class UploadHandler : System.IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose() { }
    }

    public partial class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public partial class DownloadHandler : System.IDisposable
    {
        byte[] m_Data;
        Encoding m_Encoding = Encoding.UTF8;

        public byte[] data => m_Data;
        public string text => m_Data == null ? null : m_Encoding.GetString(m_Data);

        // The whole body, with the charset of its content type, on the main thread.
        internal virtual void Receive(byte[] body, string charset)
        {
            m_Data = body;
            if (!string.IsNullOrEmpty(charset))
            {
                try { m_Encoding = Encoding.GetEncoding(charset.Trim('"')); }
                catch (System.ArgumentException) { }
            }
        }

        public void Dispose() { }
    }

    public partial class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
