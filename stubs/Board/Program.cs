// Stand-in for the VPN panel and its backstage: the sign-in, billing and ad services that talreDex asks over HTTP.
// In-memory state; every answer comes from board.json (the backstage's settings, the plans, the payment
// methods and the free lines) or from what the client sent. The verification mail goes to this console.
// Billing answers unpaid: no order ever becomes paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Board
{
    public static class Program
    {
        private class User
        {
            public string Email;
            public string Password;
            public string Token;
            public string AuthData;
            public List<string> Servers = new List<string>();
        }

        private class Order
        {
            public string TradeNo;
            public User User;
            public string PlanId;
            public string Period;
            public long Amount;
            public int Status;      //0 待支付 2 已取消
            public DateTime CreatedAt;
        }

        private class BoardError : Exception
        {
            public int Status;
            public BoardError(int status, string message) : base(message) { Status = status; }
        }

        private static JsonObject board;
        private static string addr;
        private static readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        private static readonly List<Order> orders = new List<Order>();
        private static int orderCount;

        public static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "board.json");
            string text = File.ReadAllText(file);
            string prefix = (string)JsonNode.Parse(text)["address"];
            addr = prefix.TrimEnd('/');
            board = JsonNode.Parse(text.Replace("{addr}", addr)).AsObject();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(addr + "/");
            listener.Start();
            Console.WriteLine($"panel and backstage on {addr}");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string method = request.HttpMethod;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            JsonObject form = body.TrimStart().StartsWith("{") ? JsonNode.Parse(body).AsObject() : new JsonObject();
            Console.WriteLine($"{method} {path}");
            try
            {
                if (method == "GET" && path.StartsWith("/static/") && path.EndsWith(".png"))
                {
                    Reply(context, 200, "image/png", File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.png")));
                    return;
                }
                if (method == "GET" && path.StartsWith("/page/"))
                {
                    Html(context, 200, $"<h1>{WebUtility.HtmlEncode(path.Substring(6))}</h1>");
                    return;
                }
                if (method == "GET" && path.StartsWith("/pay/"))
                {
                    Order order = orders.FirstOrDefault(t => t.TradeNo == path.Substring(5)) ?? throw new BoardError(404, "订单不存在");
                    Html(context, 200, $"<h1>订单 {order.TradeNo}</h1><p>金额 {order.Amount / 100.0:0.00} 元</p><p>未支付</p>");
                    return;
                }
                if (method == "GET" && path == "/api/v1/client/subscribe")
                {
                    User owner = users.Values.FirstOrDefault(t => t.Token == request.QueryString["token"]) ?? throw new BoardError(403, "token is error");
                    string links = string.Join("\n", owner.Servers);
                    Reply(context, 200, "text/plain", Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(links))));
                    return;
                }
                if (method == "GET" && path == "/gejlwngewalivawlgwieg")
                {
                    Json(context, 200, board["backstage"].DeepClone());
                    return;
                }
                if (method == "GET" && path == "/main_manage_config")
                {
                    //免费线路: base64是整个列表 mbkl1-5各一条
                    string lines = string.Join("\n", board["free_lines"].AsArray().Select(t => (string)t));
                    JsonObject config = new JsonObject
                    {
                        ["base64"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(lines)),
                        ["data_seccess"] = board["backstage"]["data_seccess"].DeepClone(),
                    };
                    JsonArray mbkl = board["mbkl"].AsArray();
                    for (int i = 0; i < mbkl.Count; i++)
                    {
                        config["mbkl" + (i + 1)] = mbkl[i].DeepClone();
                    }
                    Json(context, 200, config);
                    return;
                }
                JsonNode data = Route(method, path, form, request.Headers["authorization"]);
                Json(context, 200, new JsonObject { ["data"] = data });
            }
            catch (BoardError ex)
            {
                Json(context, ex.Status, new JsonObject { ["message"] = ex.Message });
            }
            catch (Exception ex)
            {
                Json(context, 500, new JsonObject { ["message"] = ex.Message });
            }
        }

        private static JsonNode Route(string method, string path, JsonObject form, string authorization)
        {
            switch (method + " " + path)
            {
                //面板 游客
                case "GET /api/v1/guest/comm/config":
                    return board["guest_config"].DeepClone();
                case "POST /api/v1/passport/comm/sendEmailVerify":
                    return SendEmailVerify(Field(form, "email"));
                case "POST /api/v1/passport/auth/register":
                    return Register(Field(form, "email"), Field(form, "email_code"), Field(form, "password"));
                case "POST /api/v1/passport/auth/login":
                    return Login(Field(form, "email"), Field(form, "password"));
            }
            if (!path.StartsWith("/api/v1/user/"))
            {
                throw new BoardError(404, "Not Found");
            }
            User user = users.Values.FirstOrDefault(t => authorization != null && t.AuthData == authorization)
                ?? throw new BoardError(403, "未登录或登陆已过期");
            switch (method + " " + path)
            {
                case "GET /api/v1/user/info":
                    return new JsonObject { ["email"] = user.Email, ["expired_at"] = board["new_user"]["expired_at"]?.DeepClone() };
                case "GET /api/v1/user/getSubscribe":
                    JsonObject subscribe = board["new_user"].DeepClone().AsObject();
                    subscribe.Remove("expired_at");
                    subscribe["subscribe_url"] = $"{addr}/api/v1/client/subscribe?token={user.Token}";
                    return subscribe;
                case "GET /api/v1/user/plan/fetch":
                    return board["plans"].DeepClone();
                case "GET /api/v1/user/order/getPaymentMethod":
                    return board["payment_methods"].DeepClone();
                case "POST /api/v1/user/order/save":
                    return SaveOrder(user, Field(form, "plan_id"), Field(form, "period"));
                case "POST /api/v1/user/order/checkout":
                    return Checkout(user, Field(form, "trade_no"), Field(form, "method"));
                case "GET /api/v1/user/order/fetch":
                    return new JsonArray(orders.Where(t => t.User == user).Select(t => (JsonNode)new JsonObject
                    {
                        ["trade_no"] = t.TradeNo,
                        ["plan_id"] = int.Parse(t.PlanId),
                        ["period"] = t.Period,
                        ["total_amount"] = t.Amount,
                        ["status"] = t.Status,
                        ["created_at"] = new DateTimeOffset(t.CreatedAt).ToUnixTimeSeconds(),
                    }).ToArray());
                case "POST /api/v1/user/order/cancel":
                    Order order = FindOrder(user, Field(form, "trade_no"));
                    if (order.Status != 0)
                    {
                        throw new BoardError(500, "只可以取消待支付订单");
                    }
                    order.Status = 2;
                    return true;
            }
            throw new BoardError(404, "Not Found");
        }
        private static JsonNode SendEmailVerify(string email)
        {
            string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            codes[email] = code;
            Console.WriteLine($"邮箱验证码 {email}: {code}");
            return true;
        }

        private static JsonNode Register(string email, string email_code, string password)
        {
            if (users.ContainsKey(email))
            {
                throw new BoardError(500, "邮箱已在系统中存在");
            }
            if ((int?)board["guest_config"]["is_email_verify"] == 1
                && (!codes.TryGetValue(email, out string code) || code != email_code))
            {
                throw new BoardError(500, "邮箱验证码有误");
            }
            codes.Remove(email);
            User user = new User { Email = email, Password = password };
            users[email] = user;
            return Authorize(user);
        }

        private static JsonNode Login(string email, string password)
        {
            if (!users.TryGetValue(email, out User user) || user.Password != password)
            {
                throw new BoardError(500, "邮箱或密码错误");
            }
            return Authorize(user);
        }

        //每次登录发新的token
        private static JsonNode Authorize(User user)
        {
            user.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            user.AuthData = "Bearer " + Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            return new JsonObject { ["token"] = user.Token, ["auth_data"] = user.AuthData };
        }

        private static JsonNode SaveOrder(User user, string plan_id, string period)
        {
            JsonNode plan = board["plans"].AsArray().FirstOrDefault(t => t["id"].ToString() == plan_id)
                ?? throw new BoardError(500, "该订阅不存在");
            long? price = (long?)plan[period ?? ""];
            if (price == null)
            {
                throw new BoardError(500, "该订阅周期无法进行购买");
            }
            orderCount++;
            Order order = new Order
            {
                TradeNo = DateTime.Now.ToString("yyyyMMddHHmmss") + orderCount.ToString("D4"),
                User = user,
                PlanId = plan_id,
                Period = period,
                Amount = price.Value,
                CreatedAt = DateTime.Now,
            };
            orders.Add(order);
            return order.TradeNo;
        }

        //当面付给二维码内容 其他方式给链接 都指向本机的未支付页
        private static JsonNode Checkout(User user, string trade_no, string method)
        {
            Order order = FindOrder(user, trade_no);
            JsonNode payment = board["payment_methods"].AsArray().FirstOrDefault(t => t["id"].ToString() == method)
                ?? throw new BoardError(500, "支付方式不可用");
            Console.WriteLine($"订单 {order.TradeNo} 用 {payment["name"]} ({payment["payment"]}) 结账");
            return $"{addr}/pay/{order.TradeNo}";
        }

        private static Order FindOrder(User user, string trade_no)
        {
            return orders.FirstOrDefault(t => t.User == user && t.TradeNo == trade_no) ?? throw new BoardError(500, "订单不存在");
        }

        private static string Field(JsonObject form, string name)
        {
            return form[name]?.ToString() ?? "";
        }

        private static void Json(HttpListenerContext context, int status, JsonNode json)
        {
            Reply(context, status, "application/json", Encoding.UTF8.GetBytes(json.ToJsonString()));
        }

        private static void Html(HttpListenerContext context, int status, string body)
        {
            Reply(context, status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>{body}</body></html>"));
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] bytes)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
