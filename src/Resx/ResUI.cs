/*
 * Holds two fixed UI label strings about administrator mode.
 */
namespace talreDex.Resx
{
    public static class ResUI
    {
        public static string RunAsAdmin = "以管理员身份运行";
        public static string NotRunAsAdmin = "以非管理员身份运行";
    }
}
