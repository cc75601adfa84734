/*
 * Measures reachability as the time taken to open a TCP connection, giving a positive millisecond
 * count or -1.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace talreDex.Handler
{
    public static class SpeedtestHandler
    {
        //tcp连接用时 毫秒 失败或超时 -1
        public static int TcpPing(string address, int port)
        {
            try
            {
                using TcpClient client = new TcpClient();
                using CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
                Stopwatch sw = Stopwatch.StartNew();
                // Blocks the calling thread for up to five seconds. Timeout, refusal or a
                // name-resolution failure all surface as exceptions and become -1.
                client.ConnectAsync(address, port, cts.Token).AsTask().Wait();
                sw.Stop();
                // Clamped to at least 1 because 0 means untested in ProfileItemModel.Delay.
                return Math.Max(1, (int)sw.ElapsedMilliseconds);
            }
            catch
            {
                return -1;
            }
        }
    }
}
