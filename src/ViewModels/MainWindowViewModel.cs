/*
 * Window and tray state for the proxy client. Commands load node lists from strings in
 * XMLFile1.xml through ShareHandler into ProfileItems, and start the core for a node with the
 * system proxy pointed at its HTTP port. Other commands stop both again, ping every node in
 * parallel and sort the list. _connected records whether SetProxy switched the system proxy, and
 * SetDefaultServer uses it to choose between restarting the core and just marking the selection.
 * MyAppExit must run on shutdown, or the registry proxy setting stays enabled after the program
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using MaterialDesignThemes.Wpf;
using ReactiveUI;
using talreDex.Handler;
using talreDex.Mode;

namespace talreDex.ViewModels
{
    public class MainWindowViewModel : ReactiveObject
    {
        private readonly ISnackbarMessageQueue _noticeHandler;
        /// <summary>
        /// Callback into the view, keyed by a command string such as ShowHideWindow.
        /// </summary>
        private readonly Action<string> _updateView;
        private readonly CoreHandler _coreHandler;
        private ProfileItemModel _selectedProfile;
        private ProfileItemModel _runningProfile;
        private bool _connected;
        private string _runningServerDisplay = "未连接";
        private string _runningServerToolTipText = "talreDex";
        private string _runningInfoDisplay = "";

        public ObservableCollection<ProfileItemModel> ProfileItems { get; } = new ObservableCollection<ProfileItemModel>();

        public ProfileItemModel SelectedProfile
        {
            get => _selectedProfile;
            set => this.RaiseAndSetIfChanged(ref _selectedProfile, value);
        }

        public string RunningServerDisplay
        {
            get => _runningServerDisplay;
            set => this.RaiseAndSetIfChanged(ref _runningServerDisplay, value);
        }

        public string RunningServerToolTipText
        {
            get => _runningServerToolTipText;
            set => this.RaiseAndSetIfChanged(ref _runningServerToolTipText, value);
        }

        public string RunningInfoDisplay
        {
            get => _runningInfoDisplay;
            set => this.RaiseAndSetIfChanged(ref _runningInfoDisplay, value);
        }

        public System.Drawing.Icon NotifyIcon { get; }
        public ImageSource AppIcon { get; }

        public ReactiveCommand<Unit, Unit> AddViplineCmd { get; }
        public ReactiveCommand<Unit, Unit> AddfreelineCmd { get; }
        public ReactiveCommand<Unit, Unit> AddquitCmd { get; }
        public ReactiveCommand<Unit, Unit> SystemProxySetCmd { get; }
        public ReactiveCommand<Unit, Unit> SystemProxyClearCmd { get; }
        public ReactiveCommand<Unit, Unit> MixedTestServerCmd { get; }
        public ReactiveCommand<Unit, Unit> SortServerResultCmd { get; }
        public ReactiveCommand<Unit, Unit> NotifyLeftClickCmd { get; }

        public MainWindowViewModel(ISnackbarMessageQueue snackbarMessageQueue, Action<string> updateView)
        {
            _noticeHandler = snackbarMessageQueue;
            _updateView = updateView;
            _coreHandler = new CoreHandler(LazyConfig.Instance.GetConfig());

            //托盘和窗口用exe自己的图标
            NotifyIcon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath);
            AppIcon = Imaging.CreateBitmapSourceFromHIcon(NotifyIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // VIP and free lists read different XML elements. The free list combines the base64
            // element with five more, and LoadProfiles parses each one on its own.
            AddViplineCmd = ReactiveCommand.Create(() => LoadProfiles(local_dataget("b64v")));
            AddfreelineCmd = ReactiveCommand.Create(() => LoadProfiles(local_dataget("base64"), local_dataget("mbkl1"),
                local_dataget("mbkl2"), local_dataget("mbkl3"), local_dataget("mbkl4"), local_dataget("mbkl5")));
            // Quitting resets the proxy and stops the core before emptying the list.
            AddquitCmd = ReactiveCommand.Create(() =>
            {
                ClearProxy();
                ProfileItems.Clear();
            });
            SystemProxySetCmd = ReactiveCommand.Create(SetProxy);
            SystemProxyClearCmd = ReactiveCommand.Create(ClearProxy);
            MixedTestServerCmd = ReactiveCommand.CreateFromTask(TestServers);
            SortServerResultCmd = ReactiveCommand.Create(() => SortServer("Delay"));
            NotifyLeftClickCmd = ReactiveCommand.Create(() => _updateView("ShowHideWindow"));
        }

        private void LoadProfiles(params string[] texts)
        {
            // Replaces rather than appends, so earlier nodes and their delays are discarded. Empty
            // XML values contribute no nodes.
            ProfileItems.Clear();
            foreach (ProfileItemModel item in texts.SelectMany(ShareHandler.GetProfiles))
            {
                ProfileItems.Add(item);
            }
            SelectedProfile = ProfileItems.FirstOrDefault();
            _noticeHandler.Enqueue($"已加载 {ProfileItems.Count} 个节点");
        }

        private void SetProxy()
        {
            // Falls back to the first node when nothing is selected.
            ProfileItemModel node = SelectedProfile ?? ProfileItems.FirstOrDefault();
            if (node == null)
            {
                _noticeHandler.Enqueue("列表为空");
                return;
            }
            // The registry is only changed after the core starts, so a failed start leaves the
            // system proxy settings as they were.
            if (!StartCore(node))
            {
                return;
            }
            // The bypass list keeps localhost and the 10.*, 172.16.* and 192.168.* ranges off the
            // proxy; <local> covers plain host names.
            SysProxyHandle.SetProxy($"127.0.0.1:{CoreHandler.HttpPort}", "localhost;127.*;10.*;172.16.*;192.168.*;<local>");
            _connected = true;
        }

        private bool StartCore(ProfileItemModel node)
        {
            if (!_coreHandler.Start(node, out string message))
            {
                _noticeHandler.Enqueue(message);
                return false;
            }
            // Only a successful start updates the running node and the status texts.
            _runningProfile = node;
            RunningServerDisplay = node.Remarks;
            RunningServerToolTipText = $"talreDex\n{node.Remarks}";
            return true;
        }

        private void ClearProxy()
        {
            // Can run when nothing was started: ResetProxy only writes the registry, and Stop
            // tolerates a null process.
            SysProxyHandle.ResetProxy();
            _coreHandler.Stop();
            _connected = false;
            _runningProfile = null;
            RunningServerDisplay = "未连接";
            RunningServerToolTipText = "talreDex";
        }

        private Task TestServers()
        {
            // A snapshot lets the collection change while pings run. Each result arrives through
            // the Delay setter on a pool thread.
            List<ProfileItemModel> items = ProfileItems.ToList();
            // Each TcpPing can block for up to five seconds, so Task.Run keeps the UI thread free
            // and Parallel.ForEach overlaps the waits.
            return Task.Run(() => Parallel.ForEach(items, item => item.Delay = SpeedtestHandler.TcpPing(item.Address, item.Port)));
        }

        public void SetDefaultServer()
        {
            if (SelectedProfile == null)
            {
                return;
            }
            // While connected, a new selection restarts the core on it. The system proxy still
            // points at the same local port, so the registry is left alone.
            if (_connected)
            {
                StartCore(SelectedProfile);
                return;
            }
            // When not connected, the node is only remembered for display and for
            // TestServerAvailability, and the tooltip is not changed.
            _runningProfile = SelectedProfile;
            RunningServerDisplay = SelectedProfile.Remarks;
        }

        public void MoveServerTo(int from, int to)
        {
            // Out-of-range or equal indexes are ignored, so drag-drop callers need no bounds
            // checks.
            if (from < 0 || to < 0 || from >= ProfileItems.Count || to >= ProfileItems.Count || from == to)
            {
                return;
            }
            ProfileItems.Move(from, to);
        }

        //按列排序 延迟: 快的在前 未测和失败在后
        public void SortServer(string name)
        {
            // Unknown or null column names do nothing.
            var property = typeof(ProfileItemModel).GetProperty(name ?? "");
            if (property == null)
            {
                return;
            }
            // For Delay, untested 0 and failed -1 both map to int.MaxValue. Delays 0, 40, -1, 12
            // therefore sort as 12, 40, then 0 and -1 in their old order, because OrderBy is
            // stable.
            List<ProfileItemModel> sorted = name == "Delay"
                ? ProfileItems.OrderBy(t => t.Delay > 0 ? t.Delay : int.MaxValue).ToList()
                : ProfileItems.OrderBy(t => property.GetValue(t)).ToList();
            // Clearing the collection can clear the selection through bindings, so the selection
            // is saved first and restored afterwards.
            ProfileItemModel selected = SelectedProfile;
            ProfileItems.Clear();
            foreach (ProfileItemModel item in sorted)
            {
                ProfileItems.Add(item);
            }
            SelectedProfile = selected;
        }

        public void TestServerAvailability()
        {
            ProfileItemModel node = _runningProfile;
            if (node == null)
            {
                RunningInfoDisplay = "未连接";
                return;
            }
            RunningInfoDisplay = "测试中...";
            // The ping runs off the UI thread. Delay is set directly from the worker, and the
            // display text is written back through the main-thread scheduler.
            Task.Run(() =>
            {
                int delay = SpeedtestHandler.TcpPing(node.Address, node.Port);
                node.Delay = delay;
                RxApp.MainThreadScheduler.Schedule(() => RunningInfoDisplay = delay > 0 ? $"延迟 {delay}ms" : "连接超时");
            });
        }

        public void MyAppExit()
        {
            ClearProxy();
        }

        /// <summary>
        /// Loads XMLFile1.xml relative to the current directory on every call. It returns the text
        /// of the last matching element, or an empty string when none matches; a missing file
        /// throws.
        /// </summary>
        private string local_dataget(string data_name)
        {
            XmlDocument get_xml = new XmlDocument();
            get_xml.Load(@"XMLFile1.xml");
            XmlNodeList QueryXML = get_xml.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
            string strData = "";
            foreach (XmlNode item in QueryXML)
            {
                strData = item.InnerText;
            }
            return strData;
        }
    }
}
