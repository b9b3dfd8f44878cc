// Stand-in for the program's design service: a reseller's (sellevel) routes: the shop chosen at sign-in, and the photos of the shop's page bound to a scheme.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        // The scheme (component id) bound to each photo of the shops' pages.
        readonly Dictionary<long, long> m_PhotoMaterials = new Dictionary<long, long>();

        /// <summary>
        /// Makes a user a reseller's account, with what the service keeps for it (sellevel_token,
        /// shop_url, open_url_status, and shop_list: each shop's shopId, shopCode, shopName and the
        /// shop_url of its page), answered at sign-in with is_sellevel 1.
        /// </summary>
        public void SetSellevel(string name, object sellevel)
        {
            lock (m_Lock) m_Users[name].Sellevel = JObject.FromObject(sellevel);
        }

        void AddResellerRoutes()
        {
            // A shop of the user's list chosen with the token given at sign-in: its page's url, which the user's info keeps.
            m_Routes["user/sellevelChangeShop"] = c =>
            {
                JObject sellevel = c.User.Sellevel;
                if (sellevel == null || (string)sellevel["sellevel_token"] != (string)c.Body["token"]) throw new Refusal("not a reseller's token");
                JToken shop = sellevel["shop_list"]?.FirstOrDefault(s => (long)s["shopId"] == (long?)c.Body["shopId"]) ?? throw new Refusal("shop " + c.Body["shopId"] + " not found");
                sellevel["shop_url"] = shop["shop_url"];
                return new JObject { ["shop_url"] = shop["shop_url"] };
            };
            // A photo of the shop's page bound to a scheme that the user sees, and the scheme bound to a photo.
            m_Routes["Material/SellevelBindPhoto"] = c =>
            {
                m_PhotoMaterials[(long)c.Body["photo_id"]] = (long)Item("component", (long)c.Body["material_id"], c)["id"];
                return null;
            };
            m_Routes["Material/GetSellevelPhotoMaterial"] = c => m_PhotoMaterials.TryGetValue((long)c.Body["photo_id"], out long id)
                ? Item("component", id, c) : throw new Refusal("no scheme bound to photo " + c.Body["photo_id"]);
        }
    }
}
