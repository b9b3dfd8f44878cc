// Stand-in for the program's design service: the cloud library, the service's own components shown a page at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddLibraryRoutes()
        {
            // The service's own components of a category (all with cateid 0) whose name holds the
            // keywords, pagesize of them from start; the envelope tells how many match, in how many pages.
            m_Routes["Material/getGlobalComponents"] = c =>
            {
                string keywords = (string)c.Body["keywords"] ?? "";
                List<JObject> found = Items("component").Where(i => i["user_id"] == null && InCategory(i, (long?)c.Body["cateid"] ?? 0)
                    && ((string)i["name"] ?? "").Contains(keywords)).ToList();
                int size = (int?)c.Body["pagesize"] ?? 0;
                return PageOf(found, c, size <= 0 ? Math.Max(found.Count, 1) : size);
            };
        }

        // A page of a list; the rest goes in the envelope beside the result.
        class Page
        {
            public JArray Items;
            public int Records;
            public int Count;
        }

        // size of the found items from the call's start, with how many were found, in how many pages.
        static Page PageOf(List<JObject> found, Call c, int size)
        {
            return new Page { Items = new JArray(found.Skip((int?)c.Body["start"] ?? 0).Take(size)), Records = found.Count, Count = (found.Count + size - 1) / size };
        }
    }
}
