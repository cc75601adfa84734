/*
 * Application entry point: after base startup it constructs the main window and keeps no reference
 * to it.
 */
using System.Windows;

namespace talreDex
{
    public partial class App : Application
    {
        //主窗口等拿到面板地址后由启动计时器自己显示 退出走托盘菜单
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Views.MainWindow();
        }
    }
}
