// Stand-in for the program's design service: the achievements' tasks (given per category, each user's steps counted toward them, a category's award collected once) and the honours collected.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    public partial class Server
    {
        // Each user's steps committed per task ("user/task"), and the categories whose award each user collected ("user/category").
        readonly Dictionary<string, int> m_TaskSteps = new Dictionary<string, int>();
        readonly HashSet<string> m_Awarded = new HashSet<string>();

        void AddTaskRoutes()
        {
            // The service's own categories ("task_category") with the user's count of their tasks, of those
            // done, and whether the award was collected (reached).
            m_Routes["Task/getTaskCategories"] = c => new JArray(Items("task_category").Select(k => Category(c, k)));
            // The service's own tasks ("task", each with its cate_id) of a category (0: all), each with the
            // steps the user has done of its perform_count.
            m_Routes["Task/getTaskList"] = c => new JArray(UserTasks(c, (long?)c.Body["cate_id"] ?? 0));
            // A step of the task, up to its perform_count.
            m_Routes["Task/CommitTaskStepItem"] = c =>
            {
                JObject task = UserTasks(c, 0).FirstOrDefault(t => (long)t["id"] == (long)c.Body["id"]) ?? throw new Refusal("task " + c.Body["id"] + " not found");
                if (Done(task)) throw new Refusal("task " + task["id"] + " is done");
                m_TaskSteps[UserKey(c, task)] = (int)task["completed"] + 1;
                return null;
            };
            // The user's steps of the task undone.
            m_Routes["Task/ClearTask"] = c => { m_TaskSteps.Remove(UserKey(c, Item("task", (long)c.Body["id"], c))); return null; };
            // A category's award in diamonds, once, when every task of it is done: the amount and the new balance.
            m_Routes["Task/CollectTaskCategoryAward"] = c =>
            {
                JObject category = Category(c, Item("task_category", (long)c.Body["id"], c));
                if ((bool)category["reached"] || (int)category["total_task"] == 0 || (int)category["completed_task"] < (int)category["total_task"])
                    throw new Refusal("the award of category " + category["id"] + " can't be collected");
                m_Awarded.Add(UserKey(c, category));
                int amount = (int?)category["award_value"] ?? 0;
                return new JObject { ["amount"] = amount, ["balance"] = Credit(c.User, "diamond_coin", amount) };
            };
            // An honour (the service's own, its points as given) whose points reach its exp: reached, as a
            // notice read is marked opened, its coins given (coin_type 1 diamonds, else gold); the honours.
            m_Routes["Task/CollectHonorItem"] = c =>
            {
                JObject honor = Item("honor", (long)c.Body["id"], c);
                if ((bool?)honor["reached"] == true || ((int?)honor["points"] ?? 0) < ((int?)honor["exp"] ?? 0)) throw new Refusal("honour " + honor["id"] + " is not reached");
                honor["reached"] = true;
                Credit(c.User, (int?)honor["coin_type"] == 1 ? "diamond_coin" : "gold_coin", (int?)honor["coin_value"] ?? 0);
                return new JArray(Items("honor"));
            };
        }

        // The key of an item of the user ("user/item").
        static string UserKey(Call c, JObject item) => c.User.Info["id"] + "/" + item["id"];

        IEnumerable<JObject> UserTasks(Call c, long category) =>
            Items("task").Where(t => category == 0 || (long?)t["cate_id"] == category).Select(t =>
            {
                int done = m_TaskSteps.GetValueOrDefault(UserKey(c, t));
                return new JObject(t) { ["completed"] = done, ["performed"] = done > 0 };
            }).ToList();

        static bool Done(JObject task) => (int)task["completed"] >= ((int?)task["perform_count"] ?? 0);

        JObject Category(Call c, JObject category)
        {
            List<JObject> tasks = UserTasks(c, (long)category["id"]).ToList();
            return new JObject(category)
            {
                ["total_task"] = tasks.Count,
                ["completed_task"] = tasks.Count(Done),
                ["reached"] = m_Awarded.Contains(UserKey(c, category))
            };
        }
    }
}
