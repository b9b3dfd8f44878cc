// Stand-in for the program's design service: the account routes (verification codes, register, password reset, closing an account) and an enterprise user's child accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        // The verification code made for each phone or mail; nothing is sent anywhere.
        readonly Dictionary<string, string> m_Codes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Random m_Random = new Random();

        /// <summary>The verification code that the service keeps for a phone or mail, as its user reads it in the message; null when none.</summary>
        public string CodeSentTo(string name)
        {
            lock (m_Lock) return m_Codes.GetValueOrDefault(name);
        }

        /// <summary>Gives a user info fields that the service's own side keeps, e.g. an enterprise account's enterprise and max_children.</summary>
        public void SetInfo(string name, object info)
        {
            lock (m_Lock) m_Users[name].Info.Merge(JObject.FromObject(info));
        }

        /// <summary>Gives a user's standing as the service keeps it (balances: diamond_coin, gold_coin).</summary>
        public void SetStatus(string name, object status)
        {
            lock (m_Lock) m_Users[name].Status.Merge(JObject.FromObject(status));
        }

        /// <summary>Gives an enterprise user's rights as its permissions view saves them (Enterprise/UpdateGlobalRights).</summary>
        public void SetRights(string name, object rights)
        {
            lock (m_Lock) m_Documents[m_Users[name].Info["id"] + "/rights"] = JToken.FromObject(rights);
        }

        void AddAccountRoutes()
        {
            m_Open.UnionWith(new[] { "User/SendPhoneRegisterVerifyCode", "User/SendMailRegisterVerifyCode", "User/Register", "User/ResetPassword", "User/SendForceLoginVerifyCode" });
            m_Routes["User/SendPhoneRegisterVerifyCode"] = m_Routes["User/SendForceLoginVerifyCode"] = c => SendCode((string)c.Body["phone"]);
            m_Routes["User/SendMailRegisterVerifyCode"] = c => SendCode((string)c.Body["email"]);
            // A new account, unpaid as every user of the service, made with the code sent to its phone or mail.
            m_Routes["User/Register"] = c => { NewUser(c.Body); return null; };
            m_Routes["User/ResetPassword"] = c =>
            {
                string name = NameOf(c.Body);
                if (!m_Users.TryGetValue(name, out User user)) throw new Refusal("no such account");
                TakeCode(name, c.Body);
                user.Password = (string)c.Body["password"];
                return null;
            };
            // The signed-in user closes the account with its password: it can't sign in any more.
            m_Routes["User/Cancellation"] = c =>
            {
                string name = (string)c.Body["phone"] ?? "";
                if (!m_Users.TryGetValue(name, out User user) || user != c.User || user.Password != (string)c.Body["password"]) throw new Refusal("wrong password");
                m_Users.Remove(name);
                return null;
            };
            // The user's children, a page at a time, found by keyword in the name, phone or mail.
            m_Routes["Enterprise/getChildrenAccount"] = c =>
            {
                string keywords = (string)c.Body["keywords"] ?? "";
                List<JObject> found = Children(c).Where(i => new[] { "fullname", "phone", "email" }.Any(k => ((string)i[k] ?? "").Contains(keywords))).ToList();
                return PageOf(found, c, (int?)c.Body["pagesize"] ?? 20);
            };
            // A child account with the code sent to its phone or mail, no more than the user's max_children.
            m_Routes["Enterprise/createChildAccount"] = c =>
            {
                if (Children(c).Count >= ((int?)c.User.Info["max_children"] ?? 0)) throw new Refusal("no more child accounts allowed");
                JObject fields = (JObject)c.Body.DeepClone();
                foreach (string key in new[] { "id", "phone", "email", "password", "verifycode" }) fields.Remove(key);
                fields["is_child"] = true;
                fields["parent_id"] = c.User.Info["id"];
                NewUser(c.Body).Info.Merge(fields);
                return null;
            };
        }

        object SendCode(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new Refusal("phone or mail is required");
            m_Codes[name] = m_Random.Next(100000, 1000000).ToString();
            return null;
        }

        // The code kept for the name must be the one given; it is used up.
        void TakeCode(string name, JObject body)
        {
            if (!m_Codes.TryGetValue(name, out string code) || code != (string)body["verifycode"]) throw new Refusal("wrong verification code");
            m_Codes.Remove(name);
        }

        User NewUser(JObject body)
        {
            string name = NameOf(body);
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty((string)body["password"])) throw new Refusal("account and password are required");
            if (m_Users.ContainsKey(name)) throw new Refusal("the account exists");
            TakeCode(name, body);
            AddUser(name, (string)body["password"]);
            return m_Users[name];
        }

        static string NameOf(JObject body) =>
            string.IsNullOrEmpty((string)body["phone"]) ? (string)body["email"] ?? "" : (string)body["phone"];

        // The user's children, each with its diamonds.
        List<JObject> Children(Call c) =>
            m_Users.Values.Where(u => (long?)u.Info["parent_id"] == (long)c.User.Info["id"]).OrderBy(u => (long)u.Info["id"])
                .Select(u => new JObject(u.Info) { ["diamond_coin"] = u.Status["diamond_coin"] }).ToList();
    }
}
