// Stand-in for the program's design service: an enterprise user's child accounts (their schemes, the diamonds given to them, their deletion) and the diamonds changed to gold; a user's balances credited and spent (Credit, Spend).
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
                Credit(child, "diamond_coin", amount);
                return null;
            };
            // Diamonds changed to gold at the app config's rate: the record of the change with both balances.
            m_Routes["Payment/DiamondToGold"] = c =>
            {
                int value = (int?)c.Body["value"] ?? 0;
                int gold = value * ((int?)AppConfig["diamond_to_gold_conversion_rate"] ?? 0);
                int diamonds = TakeDiamonds(c.User, value);
                JObject change = Save("diamond_to_gold", new JObject { ["goldcoin"] = gold, ["diamoncoin"] = value }, c);
                return new JObject(change) { ["diamond_balance"] = diamonds, ["gold_balance"] = Credit(c.User, "gold_coin", gold) };
            };
        }

        // The child account of the signed-in user whose id the field gives.
        User Child(Call c, string field) =>
            m_Users.Values.FirstOrDefault(u => (long?)u.Info["parent_id"] == (long)c.User.Info["id"] && (long?)u.Info["id"] == (long?)c.Body[field])
            ?? throw new Refusal("no such child account");

        // Diamonds given or changed: a positive amount, no more than the user's own; answers what is left.
        static int TakeDiamonds(User user, int amount) =>
            amount <= 0 ? throw new Refusal("not enough diamonds") : Spend(user, "diamond_coin", amount, "not enough diamonds");

        // Adds to the user's balance of that kind (diamond_coin, gold_coin); answers the new balance.
        static int Credit(User user, string balance, int amount)
        {
            user.Status[balance] = ((int?)user.Status[balance] ?? 0) + amount;
            return (int)user.Status[balance];
        }

        // Takes from the user's balance of that kind, refused past it; answers the new balance.
        static int Spend(User user, string balance, int amount, string refusal) =>
            amount > ((int?)user.Status[balance] ?? 0) ? throw new Refusal(refusal) : Credit(user, balance, -amount);
    }
}
