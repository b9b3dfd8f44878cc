// Stand-in for the program's design service: the render album's history, a page of the user's render tasks with the count found; the AI panoramas.
using System;
using System.Collections.Generic;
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

        // The AI panoramas (AI envelope): the pictures uploaded through render.php, and the tasks made of
        // them (each taking a use of the user's power), kept as sent (the client sends them done) with
        // their thumbnail's url, and listed as the album's history asks.
        void AddAIRenderRoutes(Dictionary<string, Func<Call, object>> routes)
        {
            routes["render.php"] = AIUpload;
            routes["legacy/render/create"] = c =>
            {
                UsePower(c, 4025);
                JObject task = (JObject)c.Body.DeepClone();
                task["id"] = 0;
                task["created_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                task["thumbnail_url"] = FileHost + task["thumbnail"];
                return Save("ai_render", task, c);
            };
            routes["legacy/render/list"] = c =>
            {
                int type = (int?)c.Body["render_type"] ?? 0;
                long material = (long?)c.Body["material_id"] ?? 0;
                return AIPageOf(Items("ai_render").Where(i => Owns(c, i) && (type == 0 || (int?)i["render_type"] == type) && (material == 0 || (long?)i["material_id"] == material)
                    && ((string)i["title"] ?? "").Contains((string)c.Body["title"] ?? "")).Reverse().ToList(), c);
            };
        }
    }
}
