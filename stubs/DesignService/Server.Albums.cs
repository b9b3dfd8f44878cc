// Stand-in for the program's design service: the sort ids of the albums and of an album's images (the album management's reordering).
using System.Text;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddAlbumRoutes()
        {
            // The user's images as the dragged order sends them, each with its new sort_id (the
            // image list puts the highest first); the body is the list itself.
            m_Routes["Album/batchUpdateImageSortId"] = c =>
            {
                foreach (JToken image in JArray.Parse(Encoding.UTF8.GetString(c.Raw)))
                    Mine("image", (long)image["id"], c)["sort_id"] = image["sort_id"];
                return null;
            };
            // An album put at the top keeps the sort_id sent (the album list puts the highest first).
            m_Routes["Album/updateSortId"] = c => { Mine("album", (long)c.Body["id"], c)["sort_id"] = c.Body["sort_id"]; return null; };
        }
    }
}
