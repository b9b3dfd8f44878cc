// Stand-in for the program's AI service (APIConfigNew's host): its routes, answered in the envelope that APIRequestNew reads ({code, message, data}).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        // The AI service signs its callers in by the user id of the ID header (APIConfigNew.GetAIRequestHeads),
        // or, on render.php, by the phone that the call's verification fields carry.
        Dictionary<string, Func<Call, object>> m_AIRoutes;
        Dictionary<string, Func<Call, object>> AIRoutes => m_AIRoutes ??= AIRouteTable();

        Dictionary<string, Func<Call, object>> AIRouteTable()
        {
            var routes = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase)
            {
                // The user's power cards (billing): none until a test's own Add("power_card", {user_id, ...}).
                ["legacy/power/card"] = c => new JArray(Items("power_card").Where(i => Owns(c, i))),
                // The price of a kind of work (type 1 image, 2 video, 3 model, 4 AI panorama), as a
                // test gives it by Add("ai_price", {type, diamond, power}).
                ["legacy/price/diamond"] = c => Items("ai_price").FirstOrDefault(p => (int?)p["type"] == (int?)c.Body["type"]) ?? throw new Refusal("no price for this type", 4001),
                ["legacy/upload/file"] = AIUpload,
                // The power plans of the plan_key asked (ai_power_day, ai_power_month, ai_power_card) are what a test
                // gives (Add("power_plan", {plan_key, ...})); an order made of one stays unpaid.
                ["legacy/power/plan"] = c => new JArray(Items("power_plan").Where(p => (string)p["plan_key"] == (string)c.Body["plan_key"])),
                ["legacy/power/pay"] = c =>
                {
                    JObject order = Save("power_order", new JObject { ["plan"] = c.Body["ai_power_plan_key"], ["pay_num"] = c.Body["pay_num"] }, c);
                    return new JObject { ["pay_no"] = order["id"].ToString(), ["pay_url"] = Url + "pay/" + order["id"] };
                },
                ["legacy/power/order/status"] = c => { Mine("power_order", long.TryParse((string)c.Body["pay_no"], out long no) ? no : 0, c); return new JObject { ["pay_status"] = 0 }; },
            };
            // The image and video generators: prompts are what a test gives (Add("image_prompt"|"video_prompt",
            // {type, id, title, prompt_content, ...})); a task is kept and done at once, its result the uploaded picture.
            foreach (string area in new[] { "image", "video" })
            {
                routes["legacy/" + area + "/prompt"] = c => new JArray(Items(area + "_prompt").Where(p => (int?)p["type"] == (int?)c.Body["type"]));
                routes["legacy/" + area + "/generate"] = c => Generate(c, area);
                routes["legacy/" + area + "/result"] = c => Tasks(c, area).FirstOrDefault(t => (string)t["task_no"] == (string)c.Body["task_no"]) ?? throw new Refusal("no such task", 4005);
                // The user's sessions, newest first, each with its tasks, of the task type asked (none asks every type).
                routes["legacy/" + area + "/session"] = c =>
                {
                    int? type = (int?)c.Body["task_type"];
                    List<JObject> sessions = Tasks(c, area).Where(t => type == null || (int?)t["task_type"] == type).GroupBy(t => (string)t["session_id"])
                        .Select(g => new JObject { ["session_id"] = g.Key, ["tasks"] = new JArray(g) }).Reverse().ToList();
                    return AIPageOf(sessions, c);
                };
                routes["legacy/" + area + "/delete"] = c =>
                {
                    var numbers = c.Body["task_no_list"]?.Type == JTokenType.Array ? c.Body["task_no_list"].Values<string>().ToList() : new List<string>();
                    foreach (JObject t in Tasks(c, area).Where(t => (string)t["session_id"] == (string)c.Body["session_id"] || (string)t["task_no"] == (string)c.Body["task_no"] || numbers.Contains((string)t["task_no"])))
                        m_Items["ai_task"].Remove((long)t["id"]);
                    return null;
                };
            }
            AddAIRenderRoutes(routes);
            return routes;
        }

        // The page asked (from 1) of pagesize items; AnswerAI puts the page info beside the data.
        static Page AIPageOf(List<JObject> found, Call c)
        {
            int size = Math.Max((int?)c.Body["pagesize"] ?? 1, 1);
            c.Body["page"] = Math.Max((int?)c.Body["page"] ?? 1, 1);
            c.Body["pagesize"] = size;
            c.Body["start"] = ((int)c.Body["page"] - 1) * size;
            return PageOf(found, c, size);
        }

        IEnumerable<JObject> Tasks(Call c, string area) => Items("ai_task").Where(t => Owns(c, t) && (string)t["area"] == area);

        // A paid piece of work takes one use of the user's power cards (none until a test gives one), else it is refused.
        void UsePower(Call c, int refusal)
        {
            JObject card = Items("power_card").FirstOrDefault(i => Owns(c, i) && ((int?)i["ai_total_times"] ?? 0) > ((int?)i["ai_usage_times"] ?? 0))
                ?? throw new Refusal("not enough power", refusal);
            card["ai_usage_times"] = ((int?)card["ai_usage_times"] ?? 0) + 1;
        }

        JObject Generate(Call c, string area)
        {
            UsePower(c, area == "image" ? 4018 : 4020);
            // The task as the result reads it: the request's own fields (the sign and the caller's
            // material id aside), its source images by the result's names.
            JObject task = (JObject)c.Body.DeepClone();
            foreach (string field in new[] { "phone", "action", "sign", "size", "material_id" }) task.Remove(field);
            for (int i = 1; i <= 3; i++) { task["source_image" + i] = task["source_image_" + i]; task.Remove("source_image_" + i); }
            task["id"] = 0;
            task["area"] = area;
            task["task_no"] = Guid.NewGuid().ToString("N");
            task["status"] = 2;
            task["result_image"] = task["source_image1"];
            task["result_video"] = task["first_frame"];
            task["created_at"] = task["finish_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return Save("ai_task", task, c);
        }

        // An uploaded file, kept and served back under the file host by its name.
        object AIUpload(Call c)
        {
            JObject file = (JObject)Upload(c);
            return new JObject { ["file_name"] = file["file"], ["file_url"] = file["url"] };
        }

        void AnswerAI(HttpListenerContext context, Func<Call, object> route, byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            var call = new Call { Raw = body, ContentType = context.Request.ContentType, Body = text.TrimStart().StartsWith("{") ? JObject.Parse(text) : new JObject() };
            string phone = (string)call.Body["phone"] ?? Regex.Match(text, "name=\"phone\"\r\n(?:[^\r\n]+\r\n)*\r\n([^\r\n]*)").Groups[1].Value;
            call.User = m_Users.Values.FirstOrDefault(u => context.Request.Headers["ID"] != null ? u.Info["id"].ToString() == context.Request.Headers["ID"] : (string)u.Info["phone"] == phone);
            var envelope = new JObject { ["code"] = call.User == null ? 4010 : 0, ["message"] = call.User == null ? "token verification failed" : "" };
            try
            {
                object result = call.User == null ? null : route(call);
                if (result is Page page) { envelope["pageinfo"] = new JObject { ["page"] = call.Body["page"], ["pagesize"] = call.Body["pagesize"], ["pagecount"] = page.Count, ["total"] = page.Records }; result = page.Items; }
                if (call.User != null) envelope["data"] = JToken.FromObject(result ?? JValue.CreateNull());
            }
            catch (Refusal refusal)
            {
                envelope["code"] = refusal.Code;
                envelope["message"] = refusal.Message;
            }
            Write(context.Response, Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)), "application/json; charset=utf-8");
        }
    }
}
