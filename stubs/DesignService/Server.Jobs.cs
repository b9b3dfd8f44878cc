// Stand-in for the program's design service: the routes of its jobs (schemes, render tasks) that Server.cs lacks or answers in another shape.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddJobRoutes()
        {
            // A scheme sent again with the packet_id the service gave it replaces the kept one.
            m_Routes["Material/UploadComponentItem"] = c =>
            {
                JObject saved = (long?)c.Body["id"] > 0 ? UpdateComponent(c) : (JObject)UploadComponent(c);
                saved["packet_id"] = Items("component").First(i => (long)i["id"] == (long)saved["id"])["packet_id"] = saved["id"];
                return saved;
            };
            // Every caller asks the properties of a category (GetPropertiesReq.cateid): the service's
            // own items of kind "property" whose cid is that category.
            m_Routes["Material/getProperties"] = c => new JArray(Items("property").Where(p => (long?)p["cid"] == ((long?)c.Body["cateid"] ?? 0)));
            // The scheme search: the components of the category whose name or labels hold one of the
            // keywords and whose size is each size asked (a property of the category keyed width,
            // height or depth; 0 asks none), a page of them from start, all found counted.
            m_Routes["material/getGlobalSchemaByTag"] = c =>
            {
                string[] keywords = ((string)c.Body["keywords"] ?? "").Split(',', System.StringSplitOptions.RemoveEmptyEntries);
                var sizes = (c.Body["property"] ?? new JArray()).Where(p => (int)p["value"] != 0)
                    .Select(p => (key: (string)Items("property").FirstOrDefault(i => (long)i["id"] == (long)p["pid"])?["key"], value: (int)p["value"])).ToList();
                var found = Items("component").Where(i => Visible(c, i) && InCategory(i, (long?)c.Body["cateid"] ?? 0)
                    && (keywords.Length == 0 || keywords.Any(k => ((string)i["name"] ?? "").Contains(k) || (i["labels"] ?? new JArray()).Any(l => (string)l == k)))
                    && sizes.All(s => s.key == null || (int?)i[s.key] == s.value)).ToList();
                return PageOf(found, c, (int?)c.Body["pagesize"] ?? 20);
            };
            // The client's own render request fills in the image and thumbnail of its task.
            m_Routes["Task/UpdateRenderTaskItem"] = c => { Mine("render", (long)c.Body["id"], c).Merge(c.Body, AsSent); return null; };
        }

        JObject UpdateComponent(Call c)
        {
            JObject item = Mine("component", (long)c.Body["id"], c);
            item.Merge(c.Body, AsSent);
            item["cid"] = c.Body["cateid"];
            item["customer_name"] = c.Body["customname"];
            item["update_time"] = Now();
            return new JObject { ["id"] = item["id"], ["update_time"] = item["update_time"] };
        }
    }
}
