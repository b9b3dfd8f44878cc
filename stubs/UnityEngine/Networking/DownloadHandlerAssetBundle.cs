// Stand-in for UnityEngine.Networking's asset bundle download: the bundle made from the downloaded bytes.
using System.IO;

namespace UnityEngine.Networking
{
    public static partial class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) =>
            new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerAssetBundle(uri) };
    }

    public partial class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string m_Name;
        AssetBundle m_Bundle;

        internal DownloadHandlerAssetBundle(string uri) { m_Name = Path.GetFileNameWithoutExtension(uri); }

        // null when nothing was received.
        public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = AssetBundle.FromBytes(data, m_Name));

        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }
}
