// Stand-in for the program's design service (APIConfig's hosts): a small HTTP server on 127.0.0.1 that keeps what is sent to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DesignService
{
    /// <summary>
    /// Answers the requests of APIRequest and its callers in the envelope RequestBase reads
    /// ({code, message, result}). Sign-in, billing and rendering are plain: users are given by
    /// AddUser, every user is unpaid until SetPaid, render tasks are kept and never rendered.
    /// Files uploaded are served back by GET under the file host.
    /// </summary>
    public partial class Server
    {
        /// <summary>The host the file answers name (APIConfig.FileURL); the UnityWebRequest stand-in sends it here.</summary>
        public const string FileHost = "http://cdn.designhub.example/";

        class User
        {
            public string Password;
            public JObject Info;
            public bool Paid;
            // The user's balances and other standing that the service works out (diamond_coin, gold_coin, ...).
            public JObject Status = new JObject { ["diamond_coin"] = 0, ["gold_coin"] = 0 };
            public JObject Sellevel; // a reseller's shops, token and urls (SetSellevel); null for other users
        }

        readonly object m_Lock = new object();
        readonly Dictionary<string, User> m_Users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, User> m_Tokens = new Dictionary<string, User>();
        // Kept items by kind ("component", "album", "image", "render", "trade", ...) and id.
        readonly Dictionary<string, SortedDictionary<long, JObject>> m_Items = new Dictionary<string, SortedDictionary<long, JObject>>();
        // Documents kept whole per user and kind ("config", "layout", "rights").
        readonly Dictionary<string, JToken> m_Documents = new Dictionary<string, JToken>();
        // A change sent for a kept item is merged into it with each list as sent (Json.NET's default appends lists).
        static readonly JsonMergeSettings AsSent = new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace };
        readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Func<Call, object>> m_Routes;
        // The routes answered without a signed-in user.
        readonly HashSet<string> m_Open = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "User/Login", "Config/getConfig" };
        long m_NextId = 1;
        HttpListener m_Listener;

        /// <summary>The application config that Config/getConfig answers (versions, urls); empty until set.</summary>
        public JObject AppConfig { get; } = new JObject();

        /// <summary>The base address, e.g. http://127.0.0.1:5123/, once started.</summary>
        public string Url { get; private set; }

        public Server()
        {
            m_Routes = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["Config/getConfig"] = c => AppConfig,
                ["User/Login"] = Login,
                ["User/Logout"] = c => { m_Tokens.Remove(c.Token ?? ""); return null; },
                ["User/getUserStatus"] = c => LoginReturn(c.User),
                ["Agent/RefreshAgentUserinfo"] = c => LoginReturn(c.User),
                ["User/UpdateProfile"] = UpdateProfile,
                ["User/getConfig"] = c => Document(c, "config"),
                ["User/setConfig"] = c => Document(c, "config", new JObject { ["config"] = c.Body }),
                ["Layout/getLayoutSetting"] = c => Document(c, "layout"),
                ["Layout/setLayoutSetting"] = c => Document(c, "layout", c.Body),
                // A child account (parent_id) has its enterprise's rights.
                ["Enterprise/GetGlobalRights"] = c => m_Documents.GetValueOrDefault(((long?)c.User.Info["parent_id"] ?? (long)c.User.Info["id"]) + "/rights"),
                ["Enterprise/UpdateGlobalRights"] = c => Document(c, "rights", c.Body),
                ["Notice/getNoticeList"] = c => new JArray(Items("notice")),
                ["Notice/getNoticeItem"] = c => { JObject n = Item("notice", (long)c.Body["notice_id"], c); n["open_time"] = Now(); return n; },

                ["Material/getCategoryList"] = c => new JObject { ["tree"] = new JArray(Items("category")) },
                ["Material/GetBasicComponents"] = c => new JArray(Items("component").Where(i => (bool?)i["basic"] == true)),
                ["Material/getComponents"] = c => new JArray(Items("component").Where(i => Visible(c, i) && InBackpack(c, i)).Select(i => Listed(c, i)).Where(i => InCategory(i, (long?)c.Body["cateid"] ?? 0))),
                ["Material/GetSpecifiedComponents"] = c => new JArray(c.Body["component_id"].Select(id => Item("component", (long)id, c))),
                ["Material/getComponentItem"] = c => Item("component", (long?)c.Body["mid"] ?? 0, c),
                ["Material/UploadComponentItem"] = UploadComponent,
                ["Material/UpdateComponentItem"] = c => { Mine("component", (long)c.Body["id"], c).Merge(c.Body, AsSent); return null; },
                ["Material/RemarkComponentItem"] = c => { Mine("component", (long)c.Body["material_id"], c)["name"] = c.Body["name"]; return null; },
                ["Material/DeleteComponentsItem"] = c => Remove("component", (long)c.Body["id"], c),
                ["Material/getProperties"] = c => Item("component", (long)c.Body["component_id"], c)["property"] ?? new JArray(),

                ["album/getAlbumList"] = c => new JArray(Items("album").Where(i => Owns(c, i)).OrderByDescending(i => (long?)i["sort_id"] ?? 0)),
                ["album/saveAlbumItem"] = c => Save("album", c.Body, c),
                ["album/removeAlbumItem"] = c => new JObject { ["detail_removed_count"] = RemoveAlbum(c) },
                ["album/getAlbumImageList"] = c => new JArray(Items("image").Where(i => Owns(c, i) && (long)i["album_id"] == ((long?)c.Body["albumId"] ?? 0)).OrderByDescending(i => (long?)i["sort_id"] ?? 0)),
                ["album/saveImageItem"] = SaveImage,
                ["album/getImageItem"] = c => Item("image", (long)c.Body["id"], c),
                ["album/removeImageItem"] = c => Remove("image", (long)c.Body["id"], c),

                ["Render/CreateRenderTaskItem"] = CreateRenderTask,
                ["Render/GetRenderTaskItem"] = c => Item("render", (long)c.Body["id"], c),
                ["Render/RemoveRenderTaskItem"] = c => Remove("render", (long)c.Body["id"], c),
                ["Render/GetTaskProcessValue"] = c => new JObject { ["id"] = c.Body["id"], ["value"] = Item("render", (long)c.Body["id"], c)["percent"] },
                ["Render/GetUserQueueCount"] = c => new JObject { ["queue_count"] = Items("render").Count(i => Owns(c, i) && (int)i["status"] == 0) },
                ["Render/GetTaskQueueCount"] = c => new JObject { ["queue_count"] = Items("render").Count(i => (int)i["status"] == 0) },

                ["Payment/getChargePackets"] = c => new JArray(Items("charge_packet")),
                ["Payment/getPayMethods"] = c => new JArray(Items("pay_method")),
                ["Payment/getuserlevelslist"] = c => new JArray(Items("user_level")),
                // The one store plan that the service offers an iOS user (the first "apple_recharge" given).
                ["Payment/getAppleRechargePlan"] = c => (object)Items("apple_recharge").FirstOrDefault() ?? throw new Refusal("no Apple recharge plan"),
                ["Payment/createTrade"] = c => Save("trade", c.Body, c),
                ["Payment/queryTradeStatus"] = c => c.User.Paid ? (object)null : throw new Refusal("unpaid"),
                ["Payment/getChargeHistory"] = c => new JArray(),
                ["Payment/getConsumeHistory"] = c => new JArray(),
                // The pay page's quick sign-in: the page itself is outside, opened by Application.OpenURL.
                ["user/createwebquicklogin"] = c => new JObject { ["token"] = c.Token, ["domain"] = new Uri(Url).Host, ["sign"] = "" },

                ["File/Upload"] = Upload,
            };
            AddJobRoutes();
            AddLoadingRoutes();
            AddLibraryRoutes();
            AddHomeRoutes();
            AddCustomerRoutes();
            AddRenderRoutes();
            AddAccountRoutes();
            AddAlbumRoutes();
            AddShareRoutes();
            AddBalanceRoutes();
            AddTaskRoutes();
            AddProfileRoutes();
            AddResellerRoutes();
            AddBrandRoutes();
        }

        /// <summary>Gives the service a user that may sign in (by phone, or by email when the name holds '@'); returns its id.</summary>
        public long AddUser(string name, string password)
        {
            lock (m_Lock)
            {
                var info = new JObject { ["id"] = m_NextId++, ["type"] = 1, ["fullname"] = name, ["avatar"] = "", ["add_time"] = Now(), ["degree"] = new JObject { ["degree"] = 0 }, ["store_pic"] = new JArray() };
                info[name.Contains("@") ? "email" : "phone"] = name;
                m_Users[name] = new User { Password = password, Info = info };
                return (long)info["id"];
            }
        }

        /// <summary>Billing: only a test's own call marks a user as paid, until the given time.</summary>
        public void SetPaid(string name, DateTime until)
        {
            lock (m_Lock)
            {
                User user = m_Users[name];
                user.Paid = until > DateTime.Now;
                user.Info["vip_expire"] = (long)(until - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds;
                user.Info["expire_time"] = user.Info["vip_expire"];
            }
        }

        /// <summary>
        /// Keeps an item that the service's own side provides (a "category" of the catalogue, a basic
        /// "component", a "charge_packet", ...), as the JSON of the object given; returns its id.
        /// </summary>
        public long Add(string kind, object item)
        {
            lock (m_Lock) return (long)Save(kind, JObject.FromObject(item), null)["id"];
        }

        /// <summary>Keeps a file served back under the file host at the given path.</summary>
        public void PutFile(string path, byte[] data)
        {
            lock (m_Lock) m_Files[path.TrimStart('/')] = data;
        }

        /// <summary>Starts listening on 127.0.0.1 at a free port and points DESIGN_SERVICE_URL at it.</summary>
        public string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(Url);
            m_Listener.Start();
            m_Listener.BeginGetContext(OnContext, m_Listener);
            Environment.SetEnvironmentVariable("DESIGN_SERVICE_URL", Url);
            return Url;
        }

        public void Stop()
        {
            if (m_Listener == null) return;
            if (Environment.GetEnvironmentVariable("DESIGN_SERVICE_URL") == Url)
                Environment.SetEnvironmentVariable("DESIGN_SERVICE_URL", null);
            m_Listener.Close();
            m_Listener = null;
        }

        void OnContext(IAsyncResult ar)
        {
            var listener = (HttpListener)ar.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, listener);
            }
            catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                Write(context.Response, Encoding.UTF8.GetBytes(e.Message), "text/plain");
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Trim('/');
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            lock (m_Lock)
            {
                if (AIRoutes.TryGetValue(path, out Func<Call, object> ai)) { AnswerAI(context, ai, body); return; }
                if (!m_Routes.TryGetValue(path, out Func<Call, object> route))
                {
                    if (request.HttpMethod == "GET" && m_Files.TryGetValue(Uri.UnescapeDataString(path), out byte[] file))
                    {
                        Write(context.Response, file, "application/octet-stream");
                        return;
                    }
                    context.Response.StatusCode = 404;
                    Write(context.Response, Array.Empty<byte>(), "text/plain");
                    return;
                }
                var call = new Call { Token = request.Headers["Token"], Raw = body, ContentType = request.ContentType };
                if (call.Token != null) m_Tokens.TryGetValue(call.Token, out call.User);
                var envelope = new JObject { ["code"] = 0, ["message"] = "" };
                try
                {
                    string text = Encoding.UTF8.GetString(body);
                    call.Body = text.TrimStart().StartsWith("{") ? JObject.Parse(text) : new JObject();
                    if (call.User == null && !m_Open.Contains(path))
                        throw new Refusal("not signed in", 10000);
                    object result = route(call);
                    if (result is Page page) { envelope["recordsFiltered"] = page.Records; envelope["pagecount"] = page.Count; result = page.Items; }
                    envelope["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result);
                }
                catch (Refusal refusal)
                {
                    envelope["code"] = refusal.Code;
                    envelope["message"] = refusal.Message;
                    if (refusal.Token != null) context.Response.Headers["Token"] = refusal.Token;
                }
                Write(context.Response, Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)), "application/json; charset=utf-8");
            }
        }

        static void Write(HttpListenerResponse response, byte[] data, string type)
        {
            response.ContentType = type;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        // Login: a wrong or empty field is refused; a right one with a Token header the service did not
        // give answers 100000 with a new Token header, as ApiRequest expects, and the retry signs in.
        object Login(Call c)
        {
            string name = (string)c.Body["phone"];
            if ((int?)c.Body["mode"] == 1) name = (string)c.Body["email"];
            string password = (string)c.Body["password"];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password)) throw new Refusal("account and password are required");
            if (!m_Users.TryGetValue(name, out User user) || user.Password != password) throw new Refusal("wrong account or password");
            // A code typed in the login view must be the one sent to the account (User/SendForceLoginVerifyCode).
            if (!string.IsNullOrEmpty((string)c.Body["code"]) && m_Codes.GetValueOrDefault(name) != (string)c.Body["code"]) throw new Refusal("wrong verification code");
            if (c.User != user)
            {
                string token = Guid.NewGuid().ToString("N");
                m_Tokens[token] = user;
                throw new Refusal("token changed", 100000) { Token = token };
            }
            return LoginReturn(user);
        }

        static JObject LoginReturn(User user) => new JObject
        {
            ["info"] = user.Info,
            ["status"] = new JObject(user.Status) { ["activated"] = user.Paid },
            ["is_sellevel"] = user.Sellevel == null ? 0 : 1,
            ["sellevel"] = user.Sellevel
        };

        object UpdateProfile(Call c)
        {
            string password = (string)c.Body["password"];
            if (!string.IsNullOrEmpty(password)) c.User.Password = password;
            c.Body.Remove("password");
            // The shop photos come as changes: id 0 with a url adds one under a new id, a kept id with no url removes it.
            var photos = (JArray)c.User.Info["store_pic"];
            foreach (JToken change in c.Body["store_pic"] as JArray ?? new JArray())
                if (string.IsNullOrEmpty((string)change["url"])) photos.Where(p => (long)p["id"] == (long)change["id"]).ToList().ForEach(p => p.Remove());
                else if ((long)change["id"] == 0) photos.Add(new JObject { ["id"] = m_NextId++, ["url"] = change["url"] });
            c.Body.Remove("store_pic");
            c.User.Info.Merge(c.Body, AsSent);
            return null;
        }

        object Document(Call c, string kind, JToken value = null)
        {
            string key = c.User.Info["id"] + "/" + kind;
            if (value != null) m_Documents[key] = value;
            return value != null ? null : m_Documents.GetValueOrDefault(key);
        }

        object UploadComponent(Call c)
        {
            JObject item = (JObject)c.Body.DeepClone();
            item["id"] = 0;
            item["cid"] = c.Body["cateid"];
            item["customer_name"] = c.Body["customname"];
            item["owner"] = true;
            item["add_time"] = item["update_time"] = Now();
            Save("component", item, c);
            return new JObject { ["id"] = item["id"], ["update_time"] = item["update_time"] };
        }

        object SaveImage(Call c)
        {
            JObject image = (JObject)c.Body.DeepClone();
            image["album_id"] = c.Body["albumId"];
            Item("album", (long)image["album_id"], c);
            // The related materials (AlbumMaterial) of the ids sent, from the components that the user
            // sees; an id of none is left out.
            List<JObject> associated = (c.Body["materialId"] ?? new JArray()).Select(id => Items("component").FirstOrDefault(i => (long)i["id"] == (long)id))
                .Where(m => m != null && Visible(c, m))
                .Select(m => new JObject { ["id"] = m_NextId++, ["material_id"] = m["id"], ["thumbnail"] = m["thumbnail"], ["alias"] = m["name"] }).ToList();
            Save("image", image, c);
            foreach (JObject material in associated) material["image_id"] = image["id"];
            image["associated"] = new JArray(associated);
            return image;
        }

        int RemoveAlbum(Call c)
        {
            long id = (long)c.Body["id"];
            Remove("album", id, c);
            List<JObject> images = Items("image").Where(i => (long)i["album_id"] == id).ToList();
            foreach (JObject image in images) m_Items["image"].Remove((long)image["id"]);
            return images.Count;
        }

        object CreateRenderTask(Call c)
        {
            JObject task = (JObject)c.Body.DeepClone();
            task["id"] = 0;
            task["add_time"] = Now();
            task["status"] = 0;
            task["percent"] = 0;
            return Save("render", task, c);
        }

        object Upload(Call c)
        {
            foreach (Part part in Parts(c.Raw, c.ContentType).Where(p => p.FileName != null))
            {
                string key = Guid.NewGuid().ToString("N") + Path.GetExtension(part.FileName);
                m_Files[key] = part.Data;
                return new JObject { ["url"] = FileHost + key, ["file"] = key, ["type"] = part.Type, ["name"] = part.FileName };
            }
            throw new Refusal("no file");
        }

        IEnumerable<JObject> Items(string kind) =>
            m_Items.TryGetValue(kind, out SortedDictionary<long, JObject> items) ? items.Values.ToList() : new List<JObject>();

        // Saves a new item (id 0) or replaces the caller's own one; returns it.
        JObject Save(string kind, JObject item, Call c)
        {
            if (!m_Items.TryGetValue(kind, out SortedDictionary<long, JObject> items)) m_Items[kind] = items = new SortedDictionary<long, JObject>();
            long id = (long?)item["id"] ?? 0;
            if (id == 0) item["id"] = id = m_NextId++;
            else if (c != null) Mine(kind, id, c);
            else m_NextId = Math.Max(m_NextId, id + 1);
            if (c != null) item["user_id"] = c.User.Info["id"];
            items[id] = item;
            return item;
        }

        JObject Item(string kind, long id, Call c)
        {
            if (m_Items.TryGetValue(kind, out SortedDictionary<long, JObject> items) && items.TryGetValue(id, out JObject item) && (Visible(c, item) || OfChild(c, item)))
                return item;
            throw new Refusal(kind + " " + id + " not found");
        }

        JObject Mine(string kind, long id, Call c)
        {
            JObject item = Item(kind, id, c);
            return Owns(c, item) ? item : throw new Refusal(kind + " " + id + " is not yours");
        }

        object Remove(string kind, long id, Call c)
        {
            m_Items[kind].Remove((long)Mine(kind, id, c)["id"]);
            return null;
        }

        static bool Owns(Call c, JObject item) => item["user_id"] != null && (long)item["user_id"] == (long)c.User.Info["id"];

        // The service's own items (no user) are everyone's; the others only their owner's.
        static bool Visible(Call c, JObject item) => item["user_id"] == null || Owns(c, item);

        // An item of one of the caller's child accounts (parent_id), which its enterprise reads too.
        bool OfChild(Call c, JObject item) =>
            m_Users.Values.Any(u => (long)u.Info["id"] == ((long?)item["user_id"] ?? 0) && (long?)u.Info["parent_id"] == (long)c.User.Info["id"]);

        static bool InCategory(JObject item, long cateid) =>
            cateid == 0 || (long?)item["cid"] == cateid || (long?)item["directory_id"] == cateid;

        static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        class Call
        {
            public string Token;
            public User User;
            public JObject Body;
            public byte[] Raw;
            public string ContentType;
        }

        class Refusal : Exception
        {
            public readonly int Code;
            public string Token;

            public Refusal(string message, int code = 1) : base(message) { Code = code; }
        }

        class Part
        {
            public string FileName;
            public string Type;
            public byte[] Data;
        }

        // The sections of a multipart/form-data body.
        static IEnumerable<Part> Parts(byte[] body, string contentType)
        {
            string boundary = contentType?.Split(';').Select(s => s.Trim()).FirstOrDefault(s => s.StartsWith("boundary="))?.Substring(9).Trim('"');
            if (boundary == null) yield break;
            byte[] marker = Encoding.ASCII.GetBytes("--" + boundary);
            int start = IndexOf(body, marker, 0);
            while (start >= 0)
            {
                int headStart = start + marker.Length + 2;
                int next = IndexOf(body, marker, headStart);
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headStart);
                if (next < 0 || headEnd < 0 || headEnd > next) yield break;
                string head = Encoding.UTF8.GetString(body, headStart, headEnd - headStart);
                int dataStart = headEnd + 4;
                var part = new Part { Data = body.Skip(dataStart).Take(next - 2 - dataStart).ToArray() };
                foreach (string line in head.Split("\r\n"))
                {
                    if (line.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase)) part.Type = line.Substring(13).Trim();
                    Match file = Regex.Match(line, "filename=\"?([^\";]+)");
                    if (file.Success) part.FileName = file.Groups[1].Value;
                }
                yield return part;
                start = next;
            }
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = Math.Max(from, 0); i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
