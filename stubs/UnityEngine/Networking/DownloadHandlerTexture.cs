// Stand-in for UnityEngine.Networking.DownloadHandlerTexture: a download decoded into a Texture2D.
namespace UnityEngine.Networking
{
    public partial class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        public DownloadHandlerTexture() { }
        // The stand-in's textures always keep their pixels, readable or not.
        public DownloadHandlerTexture(bool readable) { }

        // The image decoded from the body; null when nothing was received.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && data != null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(data);
                }
                return m_Texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }
}
