/*
 * Parses subscription text into node models. GetProfiles first base64-decodes the whole text when
 * it contains no "://". It then passes each newline-separated, trimmed line to ParseLine, which
 * recognises vmess, vless, trojan and ss links and returns null for anything else. A line that
 * throws while parsing is dropped silently, so one bad link does not lose the rest. Shared fields
 * carry protocol-specific meanings: Id is the uuid or the password, and Security is the vmess
 * cipher, the vless encryption or the ss method. CoreHandler reads these back when writing the
 * core config.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using talreDex.Mode;

namespace talreDex.Handler
{
    //分享链接 → 节点列表
    public static class ShareHandler
    {
        public static List<ProfileItemModel> GetProfiles(string text)
        {
            List<ProfileItemModel> list = new List<ProfileItemModel>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return list;
            }
            //整段是base64就先解开
            if (!text.Contains("://"))
            {
                // When decoding fails the original text is kept, so plain text with no links just
                // yields an empty list.
                text = Base64Decode(text) ?? text;
            }
            // Splitting on \n alone is enough because each line is trimmed, which also removes a
            // trailing \r.
            foreach (string line in text.Split('\n'))
            {
                try
                {
                    ProfileItemModel item = ParseLine(line.Trim());
                    if (item != null)
                    {
                        list.Add(item);
                    }
                }
                catch
                {
                    //坏行跳过
                }
            }
            return list;
        }

        private static ProfileItemModel ParseLine(string line)
        {
            if (line.StartsWith("vmess://", StringComparison.OrdinalIgnoreCase))
            {
                // vmess links are base64 JSON after the 8-character scheme. An undecodable payload
                // gives null, JObject.Parse then throws, and the line is skipped.
                JObject json = JObject.Parse(Base64Decode(line.Substring(8)));
                // A missing or non-numeric port makes int.Parse throw, which drops the line. A
                // missing or unparsable aid becomes 0.
                ProfileItemModel item = new ProfileItemModel
                {
                    ConfigType = "vmess",
                    Remarks = (string)json["ps"] ?? "",
                    Address = (string)json["add"],
                    Port = int.Parse((string)json["port"]),
                    Id = (string)json["id"],
                    AlterId = int.TryParse((string)json["aid"], out int aid) ? aid : 0,
                    Security = (string)json["scy"] ?? "auto",
                    Network = (string)json["net"] ?? "tcp",
                    RequestHost = (string)json["host"] ?? "",
                    Path = (string)json["path"] ?? "",
                    StreamSecurity = (string)json["tls"] ?? "",
                    Sni = (string)json["sni"] ?? "",
                };
                // Nodes without an address or id are rejected as null rather than kept
                // half-filled.
                return string.IsNullOrEmpty(item.Address) || string.IsNullOrEmpty(item.Id) ? null : item;
            }
            if (line.StartsWith("vless://", StringComparison.OrdinalIgnoreCase)
                || line.StartsWith("trojan://", StringComparison.OrdinalIgnoreCase))
            {
                // Both schemes use the user@host:port?query#name form, so Uri does the splitting.
                // The userinfo part is the vless uuid or the trojan password.
                Uri uri = new Uri(line);
                Dictionary<string, string> query = ParseQuery(uri.Query);
                bool vless = uri.Scheme == "vless";
                // Defaults differ by protocol: vless falls back to encryption none and security
                // none, trojan to no encryption and security tls. For grpc, a serviceName
                // parameter takes the place of path. IPv6 hosts lose their brackets.
                return new ProfileItemModel
                {
                    ConfigType = uri.Scheme,
                    Remarks = Uri.UnescapeDataString(uri.Fragment.TrimStart('#')),
                    Address = uri.Host.Trim('[', ']'),
                    Port = uri.Port,
                    Id = Uri.UnescapeDataString(uri.UserInfo),
                    Security = vless ? query.GetValueOrDefault("encryption", "none") : "",
                    Flow = query.GetValueOrDefault("flow", ""),
                    Network = query.GetValueOrDefault("type", "tcp"),
                    RequestHost = query.GetValueOrDefault("host", ""),
                    Path = query.GetValueOrDefault(query.ContainsKey("serviceName") ? "serviceName" : "path", ""),
                    StreamSecurity = query.GetValueOrDefault("security", vless ? "none" : "tls"),
                    Sni = query.GetValueOrDefault("sni", ""),
                };
            }
            if (line.StartsWith("ss://", StringComparison.OrdinalIgnoreCase))
            {
                // Text after # is the escaped node name, and it is cut off before the credentials
                // are decoded.
                string body = line.Substring(5);
                string remarks = "";
                int hash = body.IndexOf('#');
                if (hash >= 0)
                {
                    remarks = Uri.UnescapeDataString(body.Substring(hash + 1));
                    body = body.Substring(0, hash);
                }
                int at = body.LastIndexOf('@');
                string userinfo;
                string server;
                if (at >= 0)
                {
                    //ss://base64(method:password)@host:port
                    userinfo = Base64Decode(Uri.UnescapeDataString(body.Substring(0, at)));
                    server = body.Substring(at + 1);
                }
                else
                {
                    //ss://base64(method:password@host:port)
                    string all = Base64Decode(body);
                    at = all.LastIndexOf('@');
                    userinfo = all.Substring(0, at);
                    server = all.Substring(at + 1);
                }
                // Plugin or path suffixes are cut off, e.g. host:8388/?plugin=x becomes host:8388.
                server = server.Split('?', '/')[0];
                // The last colon separates the port, so [::1]:8388 keeps its inner colons. The
                // method ends at the first colon, so the password may itself contain colons.
                int colon = server.LastIndexOf(':');
                int method_end = userinfo.IndexOf(':');
                return new ProfileItemModel
                {
                    ConfigType = "shadowsocks",
                    Remarks = remarks,
                    Address = server.Substring(0, colon).Trim('[', ']'),
                    Port = int.Parse(server.Substring(colon + 1)),
                    Security = userinfo.Substring(0, method_end),
                    Id = userinfo.Substring(method_end + 1),
                    Network = "tcp",
                };
            }
            return null;
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Keys and values are unescaped. A key without = maps to an empty string, and a
            // repeated key keeps its last value.
            foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                dic[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
            }
            return dic;
        }

        //标准或url安全的base64 补不补=都行 不是base64返回null
        private static string Base64Decode(string text)
        {
            // Maps url-safe - and _ to + and /, and drops line breaks and existing padding. It
            // then pads back to a multiple of four, e.g. a 6-character body gets two = signs,
            // since (4 - 6 % 4) % 4 = 2.
            string s = text.Trim().Replace("\r", "").Replace("\n", "").Replace('-', '+').Replace('_', '/').TrimEnd('=');
            s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=');
            try
            {
                // The strict UTF8Encoding throws on invalid byte sequences, so valid base64 that
                // decodes to non-UTF-8 bytes also yields null.
                return new UTF8Encoding(false, true).GetString(Convert.FromBase64String(s));
            }
            catch
            {
                return null;
            }
        }
    }
}
