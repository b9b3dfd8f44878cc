// Stand-in for the program's design service: the routes of sharing schemes (the share link and its QR code, a shared link opened again, and a shared scheme opened).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        /// <summary>The share page's host (outside, like the pay page): the program opens only links to it.</summary>
        const string ShareHost = "https://share.homeplanner.example/";

        void AddShareRoutes()
        {
            // The schemes shared together are kept with a hash; the link names the share's id and hash.
            m_Routes["share/createMultiShareRequest"] = c =>
            {
                JObject share = (JObject)c.Body.DeepClone();
                share["id"] = 0;
                share["hash"] = Guid.NewGuid().ToString("N").Substring(0, 8);
                Save("share", share, c);
                return new JObject
                {
                    ["id"] = share["id"],
                    ["shared_id"] = share["id"],
                    ["thumbnail"] = share["property"]?.FirstOrDefault()?["image"],
                    ["shared_url"] = ShareHost + "s?id=" + share["id"] + "&hash=" + share["hash"]
                };
            };
            // A share asked for by its id and the hash of its link: the schemes it holds.
            m_Routes["Share/getMultiShareItem"] = c =>
            {
                JObject share = Items("share").FirstOrDefault(s => (long)s["id"] == (long)c.Body["id"] && (string)s["hash"] == (string)c.Body["hash"])
                    ?? throw new Refusal("share " + c.Body["id"] + " not found");
                return new JObject
                {
                    ["id"] = share["id"],
                    ["shared_data"] = new JArray(share["property"].Select(p => new JObject { ["id"] = p["id"], ["text"] = p["text"], ["image"] = p["image"] }))
                };
            };
            // A scheme of a share opened by the id its share lists it under (its packet_id): the scheme
            // and the components kept in its packet, the scheme among them.
            m_Routes["union/getshare"] = c =>
            {
                long id = (long)c.Body["id"];
                if (!Items("share").Any(s => s["property"].Any(p => (long)p["id"] == id))) throw new Refusal("no share holds scheme " + id);
                var packet = Items("component").Where(i => (long?)i["packet_id"] == id).ToList();
                return new JObject
                {
                    ["data"] = packet.FirstOrDefault(i => (long)i["id"] == id) ?? throw new Refusal("scheme " + id + " not found"),
                    ["components"] = new JArray(packet)
                };
            };
        }
    }
}
