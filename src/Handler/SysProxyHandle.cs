/*
 * Switches the WinINet proxy by writing the Internet Settings registry values and then notifying
 * WinINet of the change. SetProxy enables one proxy server together with a bypass list. ResetProxy
 * disables the proxy and blanks the server, but leaves ProxyOverride as it was. Both end with
 * Refresh so that running WinINet clients reload the settings.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace talreDex.Handler
{
    //windows当前用户的系统代理
    public static class SysProxyHandle
    {
        private const string InternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        private const int INTERNET_OPTION_SETTINGS_CHANGED = 39;
        private const int INTERNET_OPTION_REFRESH = 37;

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(System.IntPtr hInternet, int dwOption, System.IntPtr lpBuffer, int dwBufferLength);

        public static void SetProxy(string server, string bypass)
        {
            using RegistryKey key = Registry.CurrentUser.CreateSubKey(InternetSettings);
            key.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
            key.SetValue("ProxyServer", server);
            key.SetValue("ProxyOverride", bypass);
            Refresh();
        }

        public static void ResetProxy()
        {
            using RegistryKey key = Registry.CurrentUser.CreateSubKey(InternetSettings);
            key.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
            key.SetValue("ProxyServer", "");
            Refresh();
        }

        private static void Refresh()
        {
            // The settings-changed notice is sent before the refresh, and both return values are
            // ignored.
            InternetSetOption(System.IntPtr.Zero, INTERNET_OPTION_SETTINGS_CHANGED, System.IntPtr.Zero, 0);
            InternetSetOption(System.IntPtr.Zero, INTERNET_OPTION_REFRESH, System.IntPtr.Zero, 0);
        }
    }
}
