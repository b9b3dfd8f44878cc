// Stand-in for the program's design service: the render album's history, a page of the user's render tasks with the count found.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddRenderRoutes()
        {
            // The user's tasks, newest first, of the type asked (-1 or none asks every type), whose
            // name holds the keywords and, when one is asked, of that material; a page of them from start.
            m_Routes["Render/GetRenderTaskHistory"] = c =>
            {
                int type = (int?)c.Body["type"] ?? -1;
                string keywords = (string)c.Body["keywords"] ?? "";
                long material = (long?)c.Body["material_id"] ?? 0;
                var found = Items("render").Where(i => Owns(c, i) && (type == -1 || (int?)i["render_type"] == type)
                    && ((string)i["name"] ?? "").Contains(keywords) && (material == 0 || (long?)i["material_id"] == material)).Reverse().ToList();
                return PageOf(found, c, (int?)c.Body["pagesize"] ?? 40);
            };
        }
    }
}
