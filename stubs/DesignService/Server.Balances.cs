// Stand-in for the program's design service: an enterprise user's child accounts (their schemes, the diamonds given to them, their deletion) and the diamonds changed to gold.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        void AddBalanceRoutes()
        {
            // The schemes and models that a child of the user keeps.
            m_Routes["Enterprise/getChildAccountSchemaList"] = c =>
            {
                long id = (long)Child(c, "accid").Info["id"];
                return new JArray(Items("component").Where(i => (long?)i["user_id"] == id));
            };
            // The child can't sign in any more.
            m_Routes["Enterprise/deleteChildAccount"] = c =>
            {
                User child = Child(c, "accid");
                m_Users.Remove(m_Users.First(u => u.Value == child).Key);
                return null;
            };
            // Diamonds given to a child, taken from the user's own.
            m_Routes["Enterprise/AllocateChildBalance"] = c =>
            {
                User child = Child(c, "user_id");
                int amount = (int?)c.Body["amount"] ?? 0;
                TakeDiamonds(c.User, amount);
                child.Status["diamond_coin"] = (int)child.Status["diamond_coin"] + amount;
                return null;
            };
            // Diamonds changed to gold at the app config's rate: the record of the change with both balances.
            m_Routes["Payment/DiamondToGold"] = c =>
            {
                int value = (int?)c.Body["value"] ?? 0;
                int gold = value * ((int?)AppConfig["diamond_to_gold_conversion_rate"] ?? 0);
                TakeDiamonds(c.User, value);
                c.User.Status["gold_coin"] = (int)c.User.Status["gold_coin"] + gold;
                JObject change = Save("diamond_to_gold", new JObject { ["goldcoin"] = gold, ["diamoncoin"] = value }, c);
                return new JObject(change) { ["diamond_balance"] = c.User.Status["diamond_coin"], ["gold_balance"] = c.User.Status["gold_coin"] };
            };
        }

        // The child account of the signed-in user whose id the field gives.
        User Child(Call c, string field) =>
            m_Users.Values.FirstOrDefault(u => (long?)u.Info["parent_id"] == (long)c.User.Info["id"] && (long?)u.Info["id"] == (long?)c.Body[field])
            ?? throw new Refusal("no such child account");

        static void TakeDiamonds(User user, int amount)
        {
            if (amount <= 0 || amount > (int)user.Status["diamond_coin"]) throw new Refusal("not enough diamonds");
            user.Status["diamond_coin"] = (int)user.Status["diamond_coin"] - amount;
        }
    }
}
