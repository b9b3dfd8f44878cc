// Stand-in for the program's design service: the routes of the home page's brand hall, achievements and teaching videos.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddHomeRoutes()
        {
            // The regions that hold brands, the brand categories (a tree) and the honours: the service's own, none until given by Add.
            m_Routes["Brand/getAvailableRegionList"] = c => new JArray(Items("region"));
            m_Routes["Brand/getCategory"] = c => new JArray(Items("brand_category"));
            m_Routes["Task/GetHonorList"] = c => new JArray(Items("honor"));
            // The brands of a category (0 or -1: all) whose name holds the keywords, in the province,
            // city or region asked (0: any), pagesize of them from start.
            m_Routes["Brand/getBrandList"] = c =>
            {
                long cate = (long?)c.Body["cate_id"] ?? 0;
                string keywords = (string)c.Body["keywords"] ?? "";
                var found = Items("brand").Where(b => (cate <= 0 || (b["cate_id"] ?? new JArray()).Any(id => (long)id == cate))
                    && ((string)b["sellerName"] ?? "").Contains(keywords)
                    && new[] { "province", "city", "region" }.All(k => ((long?)c.Body[k] ?? 0) == 0 || (long?)b[k] == (long)c.Body[k])).ToList();
                return PageOf(found, c, (int?)c.Body["pagesize"] ?? 100);
            };
            // The teaching videos: each category of attachments with the first row_number of its own.
            m_Routes["Notice/GetSuggestionAttachments"] = c => new JArray(Items("attachment_category").Select(k => new JObject(k)
            {
                ["attachments"] = new JArray(Items("attachment").Where(a => (long?)a["cate_id"] == (long)k["id"]).Take((int?)c.Body["row_number"] ?? int.MaxValue))
            }));
            // A video's detail: the attachment itself, and the attachments of its category.
            m_Routes["Notice/GetAttachmentItem"] = c => Item("attachment", (long)c.Body["id"], c);
            m_Routes["Notice/GetAttachmentList"] = c => new JArray(Items("attachment").Where(a => (long?)a["cate_id"] == (long)c.Body["cate_id"]));
        }
    }
}
