// Stand-in for the program's AI service (APIConfigNew's host): its routes, answered in the envelope that APIRequestNew reads ({code, message, data}).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        // The AI service signs its callers in by the user id of the ID header (APIConfigNew.GetAIRequestHeads).
        Dictionary<string, Func<Call, object>> m_AIRoutes;
        Dictionary<string, Func<Call, object>> AIRoutes => m_AIRoutes ??= new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase)
        {
            // The user's power cards (billing): none until a test's own Add("power_card", {user_id, ...}).
            ["legacy/power/card"] = c => new JArray(Items("power_card").Where(i => Owns(c, i))),
        };

        void AnswerAI(HttpListenerContext context, Func<Call, object> route, byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            var call = new Call { Raw = body, Body = text.TrimStart().StartsWith("{") ? JObject.Parse(text) : new JObject() };
            call.User = m_Users.Values.FirstOrDefault(u => u.Info["id"].ToString() == context.Request.Headers["ID"]);
            var envelope = new JObject { ["code"] = call.User == null ? 4010 : 0, ["message"] = call.User == null ? "token verification failed" : "" };
            if (call.User != null) envelope["data"] = JToken.FromObject(route(call) ?? JValue.CreateNull());
            Write(context.Response, Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)), "application/json; charset=utf-8");
        }
    }
}
