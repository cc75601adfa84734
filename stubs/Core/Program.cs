// Stand-in for the proxy core (xray), a host program that the user puts beside talreDex.exe as xray.exe.
// It takes "run -c FILE", listens on every inbound of that file and holds each connection it accepts
// until the process is ended. It forwards no traffic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace Core
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Only the exact form run -c FILE is accepted here; xray itself also takes several -c
            // files and other flags.
            if (args.Length != 3 || args[0] != "run" || args[1] != "-c")
            {
                Console.Error.WriteLine("usage: xray run -c FILE");
                return 2;
            }
            List<TcpListener> listeners = new List<TcpListener>();
            using (JsonDocument config = JsonDocument.Parse(File.ReadAllText(args[2])))
            {
                foreach (JsonElement inbound in config.RootElement.GetProperty("inbounds").EnumerateArray())
                {
                    string listen = inbound.TryGetProperty("listen", out JsonElement l) ? l.GetString() : "127.0.0.1";
                    int port = inbound.GetProperty("port").GetInt32();
                    TcpListener listener = new TcpListener(IPAddress.Parse(listen), port);
                    listener.Start();
                    listeners.Add(listener);
                    Console.WriteLine($"{inbound.GetProperty("protocol").GetString()} inbound on {listen}:{port}");
                }
            }
            foreach (TcpListener listener in listeners)
            {
                new Thread(() => Accept(listener)) { IsBackground = true }.Start();
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Hold(client)) { IsBackground = true }.Start();
            }
        }

        //读到对方关闭为止
        private static void Hold(TcpClient client)
        {
            byte[] buffer = new byte[4096];
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    while (stream.Read(buffer, 0, buffer.Length) > 0)
                    {
                    }
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
