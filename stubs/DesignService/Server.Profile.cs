// Stand-in for the program's design service: the lists of my profile (industries, identities), the suggestions, and the login view's cases.
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddProfileRoutes()
        {
            // The industries (a tree: each with its children) and the identities that my profile offers:
            // the service's own, none until given by Add("industry"|"identity", ...).
            m_Routes["union/getIndustryList"] = c => new JArray(Items("industry"));
            m_Routes["union/getIdentityList"] = c => new JArray(Items("identity"));
            // A suggestion of the settings' suggestion tab, kept as the user's.
            m_Routes["Notice/createSuggestion"] = c => Save("suggestion", (JObject)c.Body.DeepClone(), c);
            // The login view's cases, before sign-in: the share that the app config's case_swiper_url
            // names, answered as Share/getMultiShareItem answers it, and a scheme of it opened.
            m_Routes["Union/getMultiShareItem"] = m_Routes["Share/getMultiShareItem"];
            m_Open.UnionWith(new[] { "Union/getMultiShareItem", "union/getshare" });
        }
    }
}
