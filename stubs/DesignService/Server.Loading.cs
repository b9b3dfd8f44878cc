// Stand-in for the program's design service: the routes of the Loading and Main stages that Server.cs lacks or answers in another shape.
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddLoadingRoutes()
        {
            // A layout the user never set is an empty one: the caller reads the answer as an object.
            m_Routes["Layout/getLayoutSetting"] = c => Document(c, "layout") ?? new JObject();
        }
    }
}
