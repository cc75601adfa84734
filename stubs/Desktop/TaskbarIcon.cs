// Stand-in for the Hardcodet.NotifyIcon.Wpf package (not served here): its TaskbarIcon is H.NotifyIcon's, which does the work.
namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : H.NotifyIcon.TaskbarIcon
    {
    }
}
