// Stand-in for the program's design service: the routes of the house design (its scheme save dialog) that Server.cs lacks.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddHouseRoutes()
        {
            // The save dialog lists the user's customers to link the scheme to: the user's own items of kind "customer".
            m_Routes["Customer/getCustomers"] = c => new JArray(Items("customer").Where(i => Owns(c, i)));
        }
    }
}
