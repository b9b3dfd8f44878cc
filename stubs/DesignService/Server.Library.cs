// Stand-in for the program's design service: the cloud library, the service's own components shown a page at a time, bought and counted in the user's plan space.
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
            // Components of the library bought into the user's directory_id (0: their own
            // catalogue): their gold_coin is spent from the user's gold, they join its backpack and
            // are answered to be downloaded.
            m_Routes["Material/buyGlobalComponent"] = c =>
            {
                List<JObject> bought = c.Body["id"].Select(id => Item("component", (long)id, c)).ToList();
                int price = bought.Sum(i => (int?)i["gold_coin"] ?? 0), balance = Spend(c.User, "gold_coin", price, "not enough gold coins");
                long directory = (long?)c.Body["directory_id"] ?? 0;
                JObject purchase = Save("purchase", new JObject { ["component_id"] = new JArray(bought.Select(i => i["id"])), ["directory_id"] = directory }, c);
                return new JObject
                {
                    ["id"] = purchase["id"], ["piece"] = bought.Count, ["used_coin"] = price, ["balance"] = balance, ["download_list"] = purchase["component_id"],
                    ["components"] = new JArray(bought.Select(i => Listed(c, i)))
                };
            };
            // The user's plan space: its own components and those it bought, of its allowance
            // (max_plan_count, given by a test's SetStatus; none given, no limit).
            m_Routes["Material/GetComponentsNumber"] = c => new JObject
            {
                ["plan_count"] = Items("component").Count(i => Owns(c, i)) + Bought(c).Count,
                ["max_plan_count"] = c.User.Status["max_plan_count"] ?? int.MaxValue
            };
        }

        // A component as the user's backpack lists it: in the folder (directory_id) it was last bought into, if any.
        JObject Listed(Call c, JObject item)
        {
            long folder = Items("purchase").Where(p => Owns(c, p) && p["component_id"].Any(id => (long)id == (long)item["id"])).Select(p => (long)p["directory_id"]).LastOrDefault();
            return folder == 0 ? item : new JObject(item) { ["directory_id"] = folder };
        }

        HashSet<long> Bought(Call c) => new HashSet<long>(Items("purchase").Where(p => Owns(c, p)).SelectMany(p => p["component_id"]).Select(id => (long)id));

        // The service's components at a price are in a user's backpack once bought; the others are everyone's.
        bool InBackpack(Call c, JObject item) => ((long?)item["gold_coin"] ?? 0) == 0 || item["user_id"] != null || Bought(c).Contains((long)item["id"]);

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
