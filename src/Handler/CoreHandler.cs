/*
 * Turns one parsed node into a JSON configuration for the proxy core and runs the core as a child
 * process on that file. GenerateConfig builds two loopback inbounds (socks on 10808, http on
 * 10809) and one outbound tagged proxy. The outbound's settings and stream settings come from the
 * node's protocol-specific fields. Start always calls Stop first, then writes the generated file
 * and launches the core. Stop kills the whole process tree and drops the handle, so one
 * CoreHandler tracks at most one core process.
 */
using System;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talreDex.Mode;

namespace talreDex.Handler
{
    //代理核心: 在coreConfig目录写config.json 再启动 run -c config.json
    public class CoreHandler
    {
        /// <summary>
        /// Fixed local ports. The view model points the system proxy at HttpPort, so changing a
        /// value here moves both the core inbound and the registry setting.
        /// </summary>
        public const int SocksPort = 10808;
        public const int HttpPort = 10809;
        private readonly Config _config;
        /// <summary>
        /// Handle of the running core. It is null before any start, after a failed start and after
        /// Stop.
        /// </summary>
        private Process _process;

        public CoreHandler(Config config)
        {
            _config = config;
        }

        /// <summary>
        /// Depends only on the node. The outbound protocol is ConfigType written as-is (vmess,
        /// vless, trojan or shadowsocks from ShareHandler), and the log level is fixed at warning.
        /// </summary>
        public static string GenerateConfig(ProfileItemModel node)
        {
            JObject outbound = new JObject
            {
                ["tag"] = "proxy",
                ["protocol"] = node.ConfigType,
                ["settings"] = OutboundSettings(node),
                ["streamSettings"] = StreamSettings(node),
            };
            JObject config = new JObject
            {
                ["log"] = new JObject { ["loglevel"] = "warning" },
                ["inbounds"] = new JArray
                {
                    Inbound("socks", SocksPort),
                    Inbound("http", HttpPort),
                },
                ["outbounds"] = new JArray { outbound },
            };
            return config.ToString(Formatting.Indented);
        }

        /// <summary>
        /// The tag equals the protocol name, so the two inbounds are tagged socks and http, each
        /// with an empty settings object.
        /// </summary>
        private static JObject Inbound(string protocol, int port)
        {
            return new JObject
            {
                ["tag"] = protocol,
                ["listen"] = "127.0.0.1",
                ["port"] = port,
                ["protocol"] = protocol,
                ["settings"] = new JObject(),
            };
        }

        private static JObject OutboundSettings(ProfileItemModel node)
        {
            // vmess and vless share the vnext layout with a users array. Every other type,
            // including shadowsocks, falls to the servers layout.
            switch (node.ConfigType)
            {
                case "vmess":
                case "vless":
                    JObject user = new JObject { ["id"] = node.Id };
                    if (node.ConfigType == "vmess")
                    {
                        user["alterId"] = node.AlterId;
                        // An empty Security gives auto for vmess. The vless branch below uses none
                        // instead and also writes Flow, which may be empty.
                        user["security"] = string.IsNullOrEmpty(node.Security) ? "auto" : node.Security;
                    }
                    else
                    {
                        user["encryption"] = string.IsNullOrEmpty(node.Security) ? "none" : node.Security;
                        user["flow"] = node.Flow;
                    }
                    return new JObject
                    {
                        ["vnext"] = new JArray
                        {
                            new JObject { ["address"] = node.Address, ["port"] = node.Port, ["users"] = new JArray { user } }
                        }
                    };
                // For trojan the node's Id field carries the password.
                case "trojan":
                    return new JObject
                    {
                        ["servers"] = new JArray
                        {
                            new JObject { ["address"] = node.Address, ["port"] = node.Port, ["password"] = node.Id }
                        }
                    };
                // Shadowsocks and any unrecognised type: Security holds the cipher method and Id
                // the password, matching how ShareHandler fills them from ss links.
                default:
                    return new JObject
                    {
                        ["servers"] = new JArray
                        {
                            new JObject { ["address"] = node.Address, ["port"] = node.Port, ["method"] = node.Security, ["password"] = node.Id }
                        }
                    };
            }
        }

        private static JObject StreamSettings(ProfileItemModel node)
        {
            // Empty values fall back to tcp and none, so a bare node gives network tcp and
            // security none with no extra settings objects.
            string network = string.IsNullOrEmpty(node.Network) ? "tcp" : node.Network;
            string security = string.IsNullOrEmpty(node.StreamSecurity) ? "none" : node.StreamSecurity;
            JObject stream = new JObject { ["network"] = network, ["security"] = security };
            if (security != "none")
            {
                // The key is built from the security name, e.g. tls gives tlsSettings. serverName
                // falls back to Address when Sni is empty.
                stream[security + "Settings"] = new JObject { ["serverName"] = string.IsNullOrEmpty(node.Sni) ? node.Address : node.Sni };
            }
            if (network == "ws")
            {
                stream["wsSettings"] = new JObject { ["path"] = node.Path, ["headers"] = new JObject { ["Host"] = node.RequestHost } };
            }
            else if (network == "grpc")
            {
                stream["grpcSettings"] = new JObject { ["serviceName"] = node.Path };
            }
            else if (network == "h2" || network == "http")
            {
                // RequestHost is split on commas with empty entries dropped, e.g. "a.com,,b.com"
                // gives ["a.com","b.com"], and an empty RequestHost gives an empty array.
                stream["httpSettings"] = new JObject { ["path"] = node.Path, ["host"] = new JArray(node.RequestHost.Split(',', StringSplitOptions.RemoveEmptyEntries)) };
            }
            return stream;
        }

        //启动失败返回false和原因
        public bool Start(ProfileItemModel node, out string message)
        {
            // Stopping first means a repeated Start replaces the tracked core instead of leaving a
            // second one running untracked.
            Stop();
            // A relative corePath is resolved against the current directory before the existence
            // check.
            string corePath = Path.GetFullPath(_config.corePath);
            if (!File.Exists(corePath))
            {
                message = "找不到代理核心: " + corePath;
                return false;
            }
            try
            {
                //放在子目录 不和exe旁边程序自己的config.json冲突
                string dir = Path.Combine(Path.GetDirectoryName(corePath), "coreConfig");
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "config.json"), GenerateConfig(node));
                // The relative config.json in the arguments resolves because WorkingDirectory is
                // the coreConfig folder the file was just written to.
                _process = Process.Start(new ProcessStartInfo(corePath, "run -c config.json")
                {
                    WorkingDirectory = dir,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                });
                message = "";
                return true;
            }
            catch (Exception ex)
            {
                // Write or launch failures come back as false with a message instead of throwing.
                // _process stays null here because Stop already cleared it.
                message = "代理核心启动失败: " + ex.Message;
                return false;
            }
        }

        public void Stop()
        {
            // Every exception from an exited or inaccessible process is swallowed, so Stop never
            // throws when called from Start, ClearProxy or on exit.
            try
            {
                if (_process != null && !_process.HasExited)
                {
                    // Kill(true) ends the entire process tree, and the wait for exit is capped at
                    // five seconds.
                    _process.Kill(true);
                    _process.WaitForExit(5000);
                }
            }
            catch
            {
            }
            // The handle is dropped even when the kill failed.
            _process = null;
        }
    }
}
