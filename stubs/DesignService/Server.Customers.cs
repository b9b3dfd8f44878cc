// Stand-in for the program's design service: the routes of the user's customers (the customer form and the assets' customer tab).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddCustomerRoutes()
        {
            // The customer tab and the scheme save dialog list the user's own items of kind "customer".
            m_Routes["Customer/getCustomers"] = c => new JArray(Items("customer").Where(i => Owns(c, i)));
            // A customer as the form sends it: a new one (id "" or "0") is kept with its add_time, an
            // edit replaces the user's own and keeps the add_time it had; answered with the kept customer.
            m_Routes["Customer/saveCustomerItem"] = c =>
            {
                JObject customer = (JObject)c.Body.DeepClone();
                long.TryParse((string)customer["id"], out long id);
                customer["id"] = id;
                customer["add_time"] = id == 0 ? Now() : Mine("customer", id, c)["add_time"];
                return Save("customer", customer, c);
            };
            m_Routes["Customer/deleteCustomerItem"] = c => Remove("customer", long.Parse((string)c.Body["customer_id"]), c);
        }
    }
}
