// Stand-in for the program's design service: a user's own brand (its pavilion), the requests for access to a brand and its members, and a brand's products.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        /// <summary>
        /// Gives a user its own brand, kept with the brand hall's (sellerId, sellerName, logo, phone,
        /// address, remark, website, cate_id, permission: 0 forbidden, 1 open to the members it agrees
        /// to, 2 open to all); returns its id.
        /// </summary>
        public long SetBrand(string name, object brand)
        {
            lock (m_Lock)
            {
                JObject kept = JObject.FromObject(brand);
                kept["user_id"] = m_Users[name].Info["id"];
                Save("brand", kept, null);
                kept["sellerId"] ??= kept["id"];
                return (long)kept["id"];
            }
        }

        void AddBrandRoutes()
        {
            // The user's own brand (null when none), and the fields that its pavilion saves (the
            // level) merged into it, answered back.
            m_Routes["Brand/getMyAssociatedBrandItem"] = c => MyBrand(c) is JObject brand ? Shown(c, brand) : null;
            m_Routes["Brand/updateMyAssociatedBrandItem"] = c =>
            {
                JObject brand = OwnBrand(c);
                brand.Merge(c.Body, AsSent);
                return Shown(c, brand);
            };
            m_Routes["Brand/getBrandItem"] = c => Shown(c, Brand((long)c.Body["id"]));
            // A request for access to a brand, waiting (status 0) for the brand's owner; asked again,
            // the user's earlier request waits again.
            m_Routes["Brand/createAccessibleRequest"] = c =>
            {
                JObject brand = Brand((long)c.Body["brandId"]);
                JObject request = Requests(brand).FirstOrDefault(r => Owns(c, r)) ?? Save("brand_request", new JObject { ["brand_id"] = brand["sellerId"] }, c);
                request["reason"] = c.Body["reason"];
                request["status"] = 0;
                return null;
            };
            // The requests to the user's brand with their status (0 waiting, 1 agreed, 2 refused), and
            // its members (the agreed), each by its user.
            m_Routes["Brand/getAccessibleRequests"] = c => new JArray(Requests(OwnBrand(c)).Select(r => new JObject(Requester(r)) { ["status"] = r["status"] }));
            m_Routes["Brand/getAccessibleMembers"] = c => new JArray(Requests(OwnBrand(c)).Where(r => (int)r["status"] == 1).Select(Requester));
            // The owner agrees to (1) or refuses (2) a user's request; a member removed loses its access.
            m_Routes["Brand/dealAccessibleRequestItem"] = c => { Request(c, r => true)["status"] = c.Body["status"]; return null; };
            m_Routes["Brand/removeAccessibleMemberItem"] = c => { m_Items["brand_request"].Remove((long)Request(c, r => (int)r["status"] == 1)["id"]); return null; };
            // The catalogues holding a brand's products (the catalogue's tree, pruned), and its
            // products of a catalogue whose name holds the keywords, a page at a time; only for a user
            // with access to the brand.
            m_Routes["Brand/getComponentsCategory"] = c =>
            {
                var held = new HashSet<long>(Products(c, (long)c.Body["brandId"]).SelectMany(i => new[] { (long?)i["cid"] ?? 0, (long?)i["directory_id"] ?? 0 }));
                return new JObject { ["tree"] = new JArray(Items("category").Select(k => Holding(k, held)).Where(k => k != null)) };
            };
            m_Routes["Brand/getBrandComponents"] = c =>
            {
                string keywords = (string)c.Body["keywords"] ?? "";
                var found = Products(c, (long)c.Body["brandId"]).Where(i => InCategory(i, (long?)c.Body["cateId"] ?? 0) && ((string)i["name"] ?? "").Contains(keywords)).ToList();
                return PageOf(found, c, (int?)c.Body["pagesize"] ?? 12);
            };
        }

        JObject Brand(long sellerId) => Items("brand").FirstOrDefault(b => (long?)b["sellerId"] == sellerId) ?? throw new Refusal("brand " + sellerId + " not found");

        JObject MyBrand(Call c) => Items("brand").FirstOrDefault(b => Owns(c, b));

        JObject OwnBrand(Call c) => MyBrand(c) ?? throw new Refusal("you have no brand");

        // A user has access to its own brand, to an open one and to one whose owner agreed to its request.
        bool Accessible(Call c, JObject brand) =>
            Owns(c, brand) || (int?)brand["permission"] == 2 || Requests(brand).Any(r => Owns(c, r) && (int)r["status"] == 1);

        JObject Shown(Call c, JObject brand) => new JObject(brand) { ["accessible"] = Accessible(c, brand) };

        IEnumerable<JObject> Requests(JObject brand) => Items("brand_request").Where(r => (long)r["brand_id"] == (long)brand["sellerId"]);

        // The request to the user's brand from the user of the id sent.
        JObject Request(Call c, System.Func<JObject, bool> which) =>
            Requests(OwnBrand(c)).FirstOrDefault(r => (long)r["user_id"] == (long)c.Body["id"] && which(r)) ?? throw new Refusal("no such request");

        // The user who asked, as the pavilion lists it; identity 1 personal, 2 enterprise, 3 a child account.
        JObject Requester(JObject request)
        {
            JObject info = m_Users.Values.Select(u => u.Info).First(i => (long)i["id"] == (long)request["user_id"]);
            return new JObject
            {
                ["id"] = info["id"], ["avatar"] = info["avatar"], ["phone"] = info["phone"], ["fullname"] = info["fullname"],
                ["identity"] = (long?)info["parent_id"] > 0 ? 3 : info["type"]
            };
        }

        // A brand's products: the service's own components of its seller_id, not a user's scheme that carries one.
        List<JObject> Products(Call c, long sellerId)
        {
            if (!Accessible(c, Brand(sellerId))) throw new Refusal("no access to brand " + sellerId);
            return Items("component").Where(i => i["user_id"] == null && (long?)i["seller_id"] == sellerId).ToList();
        }

        // A copy of a catalogue with only its children that hold one of the catalogues held; null when none.
        static JObject Holding(JObject catalogue, HashSet<long> held)
        {
            var children = (catalogue["children"] as JArray ?? new JArray()).OfType<JObject>().Select(k => Holding(k, held)).Where(k => k != null).ToList();
            if (children.Count == 0 && !held.Contains((long)catalogue["id"])) return null;
            return new JObject(catalogue) { ["children"] = new JArray(children) };
        }
    }
}
