/*
 * Small static helpers: a null-or-empty test, a timestamped append-only log beside the executable,
 * an administrator-role check and a name-plus-version string for the entry assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;

namespace talreDex.Services
{
    public static class Utils
    {
        public static bool isEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        //日志写在exe旁边
        public static void SaveLog(string strContent)
        {
            try
            {
                string logfile = Path.Combine(AppContext.BaseDirectory, "talreDex.log");
                // Every IO failure is swallowed, so logging never throws into its caller,
                // including LazyConfig's error path.
                File.AppendAllText(logfile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strContent + Environment.NewLine);
            }
            catch
            {
            }
        }

        public static bool IsAdministrator()
        {
            try
            {
                WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch
            {
                // Failure to query the identity counts as not being an administrator.
                return false;
            }
        }

        //程序名和版本
        public static string GetVersion(bool full)
        {
            AssemblyName name = Assembly.GetEntryAssembly()?.GetName() ?? typeof(Utils).Assembly.GetName();
            string version = full ? name.Version.ToString() : name.Version.ToString(3);
            return $"{name.Name} V{version}";
        }
    }
}
