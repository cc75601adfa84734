/*
 * Checks three handlers through their public calls. ShareHandler.GetProfiles should turn share
 * links, or a base64 body of them, into ProfileItemModel entries and skip lines it cannot read.
 * CoreHandler.GenerateConfig should write the core's JSON with fixed local inbounds and one
 * outbound built from the node. CoreHandler.Start and Stop run a core executable from the test
 * output folder, and SpeedtestHandler.TcpPing is used to see its inbound port open and then close.
 * A missing core must come back as false with a message, not as an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using talreDex.Handler;
using talreDex.Mode;
using Xunit;

namespace talreDex.Tests
{
    public class ShareHandlerTests
    {
        /// <summary>
        /// Standard base64 alphabet with padding, taken over the UTF-8 bytes, so non-ASCII remarks
        /// survive the round trip.
        /// </summary>
        private static string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void Vmess_link_fills_every_field()
        {
            // The port is a JSON number but aid is the string "2", so the parser has to accept a
            // quoted number and still yield AlterId 2.
            string json = "{\"ps\":\"香港 01\",\"add\":\"hk.example.com\",\"port\":443,\"id\":\"b831381d-6324-4d53-ad4f-8cda48b30811\",\"aid\":\"2\",\"scy\":\"aes-128-gcm\",\"net\":\"ws\",\"host\":\"cdn.example.com\",\"path\":\"/ray\",\"tls\":\"tls\",\"sni\":\"sni.example.com\"}";
            var item = Assert.Single(ShareHandler.GetProfiles("vmess://" + B64(json)));
            Assert.Equal(("vmess", "香港 01", "hk.example.com", 443), (item.ConfigType, item.Remarks, item.Address, item.Port));
            Assert.Equal(("b831381d-6324-4d53-ad4f-8cda48b30811", 2, "aes-128-gcm"), (item.Id, item.AlterId, item.Security));
            Assert.Equal(("ws", "cdn.example.com", "/ray", "tls", "sni.example.com"), (item.Network, item.RequestHost, item.Path, item.StreamSecurity, item.Sni));
        }

        [Fact]
        public void Vless_and_trojan_links_read_user_host_query_and_remarks()
        {
            // For grpc, serviceName is expected in Path, and the percent-encoded fragment is
            // expected back as the remarks 日本.
            var vless = Assert.Single(ShareHandler.GetProfiles(
                "vless://uuid-1@v.example.com:8443?encryption=none&flow=xtls-rprx-vision&security=tls&sni=s.example.com&type=grpc&serviceName=svc#%E6%97%A5%E6%9C%AC"));
            Assert.Equal(("vless", "日本", "v.example.com", 8443, "uuid-1"), (vless.ConfigType, vless.Remarks, vless.Address, vless.Port, vless.Id));
            Assert.Equal(("none", "xtls-rprx-vision", "grpc", "svc", "tls", "s.example.com"), (vless.Security, vless.Flow, vless.Network, vless.Path, vless.StreamSecurity, vless.Sni));

            // trojan without a security parameter is tls, and its network defaults to tcp
            var trojan = Assert.Single(ShareHandler.GetProfiles("trojan://pa%40ss@t.example.com:443#US%201"));
            Assert.Equal(("trojan", "US 1", "t.example.com", 443, "pa@ss"), (trojan.ConfigType, trojan.Remarks, trojan.Address, trojan.Port, trojan.Id));
            Assert.Equal(("tls", "tcp"), (trojan.StreamSecurity, trojan.Network));
        }

        [Fact]
        public void Shadowsocks_links_in_both_forms()
        {
            // The first link encodes only method:password and leaves host:port in plain text,
            // while the second encodes method:password@host:port as a whole. The password p:w@d
            // holds both a colon and an @, so method and password must be split at the first
            // colon.
            var list = ShareHandler.GetProfiles(
                "ss://" + B64("aes-256-gcm:p:w@d") + "@1.2.3.4:8388#SS%20A\n" +
                "ss://" + B64("chacha20-ietf-poly1305:secret@ss.example.com:9000") + "#SS%20B");
            Assert.Equal(2, list.Count);
            Assert.Equal(("shadowsocks", "SS A", "1.2.3.4", 8388, "aes-256-gcm", "p:w@d"),
                (list[0].ConfigType, list[0].Remarks, list[0].Address, list[0].Port, list[0].Security, list[0].Id));
            Assert.Equal(("SS B", "ss.example.com", 9000, "chacha20-ietf-poly1305", "secret"),
                (list[1].Remarks, list[1].Address, list[1].Port, list[1].Security, list[1].Id));
        }

        [Fact]
        public void Base64_subscription_is_decoded_and_broken_lines_are_skipped()
        {
            // Five lines, three of them unreadable: a vmess payload that is not base64 JSON, an
            // unknown http scheme, and a port that is not a number. Only one and three should come
            // back, in their original order.
            string body = "trojan://a@one.example.com:443#one\r\n" +
                          "vmess://not-base64-json\r\n" +
                          "http://unknown.example.com\r\n" +
                          "vless://b@two.example.com:notaport#broken\r\n" +
                          "ss://" + B64("aes-128-gcm:pw") + "@three.example.com:8388#three\r\n";
            // URL-safe alphabet without padding, as some panels send it
            string urlSafe = B64(body).Replace('+', '-').Replace('/', '_').TrimEnd('=');
            // The body has no scheme prefix, so GetProfiles is expected to decode it as base64
            // first, restoring the missing padding and mapping - and _ back to + and /.
            var list = ShareHandler.GetProfiles(urlSafe);
            Assert.Equal(new[] { "one", "three" }, list.ConvertAll(t => t.Remarks));
        }
    }

    public class CoreHandlerTests
    {
        [Fact]
        public void Vmess_ws_tls_config_has_both_inbounds_and_the_server_outbound()
        {
            var node = new ProfileItemModel
            {
                ConfigType = "vmess", Address = "hk.example.com", Port = 443, Id = "uuid", AlterId = 0, Security = "auto",
                Network = "ws", RequestHost = "cdn.example.com", Path = "/ray", StreamSecurity = "tls", Sni = "sni.example.com",
            };
            JObject config = JObject.Parse(CoreHandler.GenerateConfig(node));
            // The inbounds are expected in this order, socks on 10808 and then http on 10809, both
            // on loopback, whatever the node holds.
            Assert.Equal("socks 127.0.0.1 10808 http 127.0.0.1 10809",
                string.Join(" ", config["inbounds"]!.Select(t => $"{t["protocol"]} {t["listen"]} {t["port"]}")));
            JToken outbound = config["outbounds"]![0]!;
            Assert.Equal("vmess", (string)outbound["protocol"]);
            JToken server = outbound["settings"]!["vnext"]![0]!;
            Assert.Equal(("hk.example.com", 443, "uuid", "auto"),
                ((string)server["address"], (int)server["port"], (string)server["users"]![0]!["id"], (string)server["users"]![0]!["security"]));
            // The TLS serverName is taken from Sni, and the ws Host header from RequestHost.
            JToken stream = outbound["streamSettings"]!;
            Assert.Equal(("ws", "tls", "sni.example.com", "/ray", "cdn.example.com"),
                ((string)stream["network"], (string)stream["security"], (string)stream["tlsSettings"]!["serverName"],
                 (string)stream["wsSettings"]!["path"], (string)stream["wsSettings"]!["headers"]!["Host"]));
        }

        [Fact]
        public void Shadowsocks_config_names_method_and_password_without_tls()
        {
            // For shadowsocks, Security carries the cipher and Id the password; they are written
            // to servers[0] as method and password.
            var node = new ProfileItemModel { ConfigType = "shadowsocks", Address = "1.2.3.4", Port = 8388, Security = "aes-256-gcm", Id = "pw", Network = "tcp" };
            JToken outbound = JObject.Parse(CoreHandler.GenerateConfig(node))["outbounds"]![0]!;
            JToken server = outbound["settings"]!["servers"]![0]!;
            Assert.Equal(("shadowsocks", "1.2.3.4", 8388, "aes-256-gcm", "pw"),
                ((string)outbound["protocol"], (string)server["address"], (int)server["port"], (string)server["method"], (string)server["password"]));
            // With StreamSecurity left unset, security is expected to be "none" and the
            // tlsSettings key to be absent.
            Assert.Equal(("tcp", "none"), ((string)outbound["streamSettings"]!["network"], (string)outbound["streamSettings"]!["security"]));
            Assert.Null(outbound["streamSettings"]!["tlsSettings"]);
        }

        [Fact]
        public void Starts_the_core_so_its_inbound_answers_and_stop_ends_it()
        {
            // The core executable is looked for beside the test binaries, with the .exe suffix
            // only on Windows.
            string core = Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "xray.exe" : "xray");
            var handler = new CoreHandler(new Config { corePath = core });
            var node = new ProfileItemModel { ConfigType = "trojan", Address = "127.0.0.1", Port = 443, Id = "pw" };

            // The message is passed as the assertion text, so a failed start shows the handler's
            // reason.
            Assert.True(handler.Start(node, out string message), message);
            try
            {
                Assert.True(WaitForPort(CoreHandler.HttpPort, true), "inbound did not answer");
            }
            finally
            {
                // Stop runs in finally so that the core process ends even when the wait fails and
                // does not keep HttpPort taken for later tests.
                handler.Stop();
            }
            // Only after Stop should the HTTP inbound refuse connections again.
            Assert.True(WaitForPort(CoreHandler.HttpPort, false), "core still listening after Stop");
        }

        [Fact]
        public void A_missing_core_is_reported_not_thrown()
        {
            var handler = new CoreHandler(new Config { corePath = Path.Combine(AppContext.BaseDirectory, "no-such-core.exe") });
            Assert.False(handler.Start(new ProfileItemModel { ConfigType = "vmess", Address = "a", Port = 1 }, out string message));
            // The message should name the missing file, for example no-such-core.exe.
            Assert.Contains("no-such-core.exe", message);
        }

        /// <summary>
        /// Polls up to 100 times, 100 ms apart, which is about 10 s plus the time of each ping. A
        /// positive TcpPing counts as open, and the method returns true as soon as the state
        /// matches open.
        /// </summary>
        private static bool WaitForPort(int port, bool open)
        {
            for (int i = 0; i < 100; i++)
            {
                if ((SpeedtestHandler.TcpPing("127.0.0.1", port) > 0) == open) return true;
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }
    }

    public class SpeedtestHandlerTests
    {
        [Fact]
        public void TcpPing_times_a_listener_and_fails_on_a_closed_port()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Even a sub-millisecond loopback connect must report at least 1, because -1 means
            // failure and 0 would not pass. Once the listener is stopped, the same port must give
            // -1.
            Assert.InRange(SpeedtestHandler.TcpPing("127.0.0.1", port), 1, 5000);
            listener.Stop();
            Assert.Equal(-1, SpeedtestHandler.TcpPing("127.0.0.1", port));
        }
    }
}
