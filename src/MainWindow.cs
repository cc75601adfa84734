/*
 * Main window of a proxy client. It bootstraps through a 10 ms DispatcherTimer that also scrolls a
 * banner text, and runs a staged startup on its first ticks: it loads cached settings, fetches
 * backend configuration, performs the account handshake, then reveals and activates the window.
 * The Global_* fields carry account data from worker threads; results are marshalled back with
 * SyncContext.Post before any control is touched. Bindings to MainWindowViewModel are set up on
 * activation, and closing the window only hides it to the tray. The profile grid supports Enter or
 * double-click to pick the default server, header-click sorting and drag-and-drop reordering.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Reactive.Disposables;
using Newtonsoft.Json;
using ReactiveUI;
using Splat;
using talreDex.Handler;
using talreDex.Mode;
using talreDex.Resx;
using talreDex.Services;
using talreDex.ViewModels;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        #region private member

        /// <summary>
        /// Static and loaded once in the constructor; it decides whether drag-drop sorting and
        /// hardware rendering are enabled.
        /// </summary>
        private static talreDex.Mode.Config _config;

        #endregion private member
        /// <summary>
        /// Drives the whole startup sequence and the scrolling banner; it is started in the
        /// constructor and never stopped, so timer_start_init_fun keeps firing for the window's
        /// lifetime.
        /// </summary>
        private DispatcherTimer timer_start_init = new DispatcherTimer();
        private int firstime_run_flg;
        private Data_client_manage_config client_manage_data;
        private string free_days_visitor = "";
        private string free_days_Registered = "";
        private string freeline_switch = "";
        private string customer_service = "";
        private string gc_number = "";
        private string commercial_number = "";
        private string mainpage_word = "";
        private string Global_expired_data = "";
        private string Global_base64_vip = "";
        private string Global_data_package_total = "";
        private string Global_data_package_used = "";
        private string Global_reset_day = "";
        /// <summary>
        /// Filled off the UI thread and copied onto progressbar.Value by
        /// post_content_get_subscribe.
        /// </summary>
        private float Global_progressbar_percent = 0;
        object lockObject = new object();
        /// <summary>
        /// Startup stage counter advanced by timer_start_init_fun: 0 means cached settings not
        /// loaded, 1 means backend fetch pending, 2 means waiting for a board address, 3 and 4 mean
        /// showing and activating the window, and 5 means done.
        /// </summary>
        private int cnt_init_flg = 0;
        private int MonthlyPlanCount = 0;
        private int ocnt = 0;
        string Base64Subscription = "";
        string vip_or_free_mode = "";
        private Data_fetch_payment_list MainPaymentGroup1 = new Data_fetch_payment_list();
        private Data_fetch_payment_list MainPaymentGroup2 = new Data_fetch_payment_list();
        private Data_fetch_payment_list MainPaymentGroup3 = new Data_fetch_payment_list();
        private Data_fetch_payment_list MainPaymentGroup4 = new Data_fetch_payment_list();
        private Data_fetch_payment_list MainPaymentGroup5 = new Data_fetch_payment_list();
        private Data_fetch_payment_list OneTimePlan1 = new Data_fetch_payment_list();
        private Data_fetch_payment_list OneTimePlan2 = new Data_fetch_payment_list();
        private Data_fetch_payment_list OneTimePlan3 = new Data_fetch_payment_list();
        private Data_fetch_payment_list OneTimePlan4 = new Data_fetch_payment_list();
        private Data_fetch_payment_list OptionPaymentGroup5 = new Data_fetch_payment_list();
        private string Gp1_shoplan_content1 = "";
        private string Gp1_shoplan_content2 = "";
        private string Gp1_shoplan_content3 = "";
        private string Gp1_shoplan_content4 = "";
        private string Gp2_shoplan_content1 = "";
        private string Gp2_shoplan_content2 = "";
        private string Gp2_shoplan_content3 = "";
        private string Gp2_shoplan_content4 = "";
        private string Gp3_shoplan_content1 = "";
        private string Gp3_shoplan_content2 = "";
        private string Gp3_shoplan_content3 = "";
        private string Gp3_shoplan_content4 = "";
        private string Gp4_shoplan_content1 = "";
        private string Gp4_shoplan_content2 = "";
        private string Gp4_shoplan_content3 = "";
        private string Gp4_shoplan_content4 = "";
        /// <summary>
        /// Reused margin for the scrolling banner; its Left is carried from tick to tick to produce
        /// the motion.
        /// </summary>
        Thickness myThickness;
        Thickness myThickness1;
        Thickness myThickness2;
        /// <summary>
        /// Counts timer ticks; 0 triggers one-time initialisation and 300 (about three seconds at
        /// the nominal 10 ms interval) triggers the delayed mainpic and guest_config calls.
        /// </summary>
        private int timer_cnt = 0;
        /// <summary>
        /// Captured while the window is being constructed on the UI thread, so Post calls from the
        /// worker threads started in start_init run their label updates back on that thread.
        /// </summary>
        private SynchronizationContext SyncContext = SynchronizationContext.Current;
        /// <summary>
        /// Runs on a worker thread started by start_init; only the success or failure outcome
        /// crosses to the UI thread, through one of two posted callbacks.
        /// </summary>
        void thread_get_getinfo()
        {
            if (get_getinfo())
            {
                SyncContext.Post(post_content_get_getinfo, "");
            }
            else
            {
                SyncContext.Post(post_get_getinfo_failed, "");
            }
        }
        /// <summary>
        /// Clears the saved expired_at value so a failed lookup does not leave an old expiry date
        /// cached.
        /// </summary>
        private void post_get_getinfo_failed(object state)
        {
            local_datasave("expired_at","");
            expired_data.Text = "vip到期时间:未购买套餐";
        }
        /// <summary>
        /// Persists and shows whatever Global_expired_data holds when the post runs.
        /// </summary>
        private void post_content_get_getinfo(object state)
        {

            local_datasave("expired_at", Global_expired_data);
            expired_data.Text = "vip到期时间:" + Global_expired_data;

        }
        /// <summary>
        /// Tries get_subscribe twice; if both attempts fail nothing is posted and the traffic
        /// labels keep their previous contents.
        /// </summary>
        void thread_get_subscribe()
        {
            if (get_subscribe())
            {
                SyncContext.Post(post_content_get_subscribe, "");
            }
            else
            {
                if (get_subscribe())
                {
                    SyncContext.Post(post_content_get_subscribe, "");
                }
            }
        }

        /// <summary>
        /// Row index where a drag began; -1 means no drag is armed, which LstProfiles_MouseMove
        /// checks before starting one.
        /// </summary>
        private int startIndex = -1;
        private Point startPoint;
        /// <summary>
        /// Custom DataObject format key; it is written by MouseMove and required by DragEnter and
        /// Drop, so drags from outside the grid are rejected.
        /// </summary>
        private string formatData = "ProfileItemModel";

        #region 手动导入地址功能
        public string mbklText = "";
        public string mbklText1 = "";
        public string mbklText2 = "";
        public string mbklText3 = "";
        public string mbklText4 = "";
        public string mbklText5 = "";
        public int googlecheck_flg = 0;
        public string board_addr = "";
        public string client_bcurl = "";
        public string client_bcurl1 = "";
        public string client_bcurl2 = "";
        public string client_bcurl3 = "";
        public string channel_name = "yibao";
        public string joggle_main_manage_config = "/main_manage_config";
        public string joggle_gejlwngewalivawlgwieg = "/gejlwngewalivawlgwieg";
        /// <summary>
        /// Set to 1 only after the second backend response is accepted in mbkl_config_init.
        /// </summary>
        public int mbkl_config_init_flg = 0;
        public int client_backstage_config_init_flg = 0;
        public int ck_board_config_init_flg = 0;
        /// <summary>
        /// Gate for startup stage 2: timer_start_init_fun does not call start_init or show the
        /// window until this becomes 1.
        /// </summary>
        public int ck_board_urlget_success_flg = 0;
        public int group_flg = 1;
        #endregion
        #region 系统代理，注册表托管
        public string authorization = "";

        #endregion

        private int isbackstageneed_run_flg = 0;
        byte[] byData = new byte[200];
        char[] charData = new char[500];

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();
        private int first_flg = 0;
        private int run_flg = 0;
        FormMover formMover = new FormMover();
        /// <summary>
        /// isbackstageneed is called before InitializeComponent and its result is discarded; the
        /// same call is repeated on every timer tick.
        /// </summary>
        public MainWindow()
        {
            isbackstageneed();
            InitializeComponent();
            _config = Handler.LazyConfig.Instance.GetConfig();

            Application.Current.SessionEnding += Current_SessionEnding;

            #region UI

            this.Closing += MainWindow_Closing;

            PreviewKeyDown += MainWindow_PreviewKeyDown;

            lstProfiles.PreviewKeyDown += LstProfiles_PreviewKeyDown;
            lstProfiles.SelectionChanged += lstProfiles_SelectionChanged;
            lstProfiles.LoadingRow += LstProfiles_LoadingRow;
            lstProfiles.CanUserSortColumns = false;
            // Drag handlers are attached only when the setting is on at construction time;
            // toggling it later has no effect until the window is recreated.
            if (_config.uiItem.enableDragDropSort)
            {
                lstProfiles.AllowDrop = true;
                lstProfiles.PreviewMouseLeftButtonDown += LstProfiles_PreviewMouseLeftButtonDown;
                lstProfiles.MouseMove += LstProfiles_MouseMove;
                lstProfiles.DragEnter += LstProfiles_DragEnter;
                lstProfiles.Drop += LstProfiles_Drop;
            }
            // UpdateViewHandler lets the view model ask the window to show or hide itself.
            ViewModel = new MainWindowViewModel(MainSnackbar.MessageQueue, UpdateViewHandler);

            // Registers this exact instance with Splat, so anything resolving MainWindowViewModel
            // from Locator receives the view model bound to this window.
            Locator.CurrentMutable.RegisterLazySingleton(() => ViewModel, typeof(MainWindowViewModel));

            // Bindings are created on each activation and disposed through the disposables bag on
            // deactivation, which prevents duplicate subscriptions if the window activates again.
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel, vm => vm.ProfileItems, v => v.lstProfiles.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SelectedProfile, v => v.lstProfiles.SelectedItem)
                 .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.SystemProxySetCmd, v => v.button_run)
                .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.SystemProxyClearCmd, v => v.button_stop)
                .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.MixedTestServerCmd, v => v.button_speedtest)
                 .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.SortServerResultCmd, v => v.button_speedsort)
                .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.AddfreelineCmd, v => v.button_freeline)
                .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.AddViplineCmd, v => v.button_vipline)
                .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.AddquitCmd, v => v.icon_quit)
                .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.RunningServerDisplay, v => v.txtRunningServerDisplay.Text)
                 .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.NotifyIcon, v => v.tbNotify.Icon)
                .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.RunningServerToolTipText, v => v.tbNotify.ToolTipText)
                .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.NotifyLeftClickCmd, v => v.tbNotify.LeftClickCommand)
                .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.AppIcon, v => v.Icon)
                .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.RunningInfoDisplay, v => v.txtRunningInfoDisplay.Text)
                .DisposeWith(disposables);

            });

           

            #endregion

            PerformClick(button_stop);
            icon_quit.Content = "退出";
            button_customer.Content = "点我联系客服";
            #region system proxy
            RestoreUI();
            #endregion
            AddHelpMenuItem();

            var hasAdmin = Utils.IsAdministrator();
            Title = $"{Utils.GetVersion(true)} - {(hasAdmin ? ResUI.RunAsAdmin : ResUI.NotRunAsAdmin)}";

            // This setting switches the whole process to software rendering, not just this window.
            if (!_config.guiItem.enableHWA)
            {
                RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
            // Startup begins minimized; timer stage 3 restores, shows and activates the window
            // once the handshake has run.
            this.WindowState = WindowState.Minimized;
            // A 10 ms tick with a 0.2 px step gives the banner its speed; DispatcherTimer can fire
            // later than requested, so the real speed may be lower.
            timer_start_init.Interval = new TimeSpan(0, 0, 0, 0, 10);
            timer_start_init.Tick += timer_start_init_fun;
            timer_start_init.Start();
            button_text_list.Text = "节点列表";
            #region 测试按钮
            button_test.Visibility = Visibility.Collapsed;
            #endregion
            pageui_init();
            Utils.SaveLog("开机");
        }
        /// <summary>
        /// Each tick first moves the banner, then runs any startup stages that are due. Several
        /// stages can complete in the same tick, because each check reads cnt_init_flg after the
        /// previous block has incremented it.
        /// </summary>
        private void timer_start_init_fun(object sender, EventArgs e)
        {
            // Approximate text width at 8 px per character, measured before this tick replaces the
            // text.
            int wordLength = text_world.Text.Length * 8;
            if (!isbackstageneed())
            {
                text_world.Text = config_word_read();
            }
            else
            {
                text_world.Text = mainpage_word;
            }

            // Wrap-around: for a 10-character text, wordLength is 80, so the banner jumps back to
            // 650 once Left drops below 220. At 0.2 per tick that gives about 2150 ticks per pass.
            if (myThickness.Left < (300) - wordLength || timer_cnt == 0)
            {
                myThickness.Left = 650;
            }
            myThickness.Left -= 0.2;
            myThickness.Top = 0;
            myThickness.Right = 0;
            myThickness.Bottom = 0;
            text_world.Margin = myThickness;
            // First tick: cached settings from the previous run are loaded before any network
            // call, so the customer-service button and free-line switch already reflect the last
            // known backend values.
            if (timer_cnt == 0)
            {
                init_before_net();
                // The install day is recorded once; later runs see a non-empty value and keep it.
                if (local_dataget("install_day") == "")
                {local_datasave("install_day", DateTime.Now.ToShortDateString()); }
                if (customer_service != "")
                {
                    button_customer.Visibility = Visibility.Visible;
                }
                else
                {
                    button_customer.Visibility = Visibility.Collapsed;
                }
                cnt_init_flg++;
            }



            // Stage 1 does the blocking backend fetches on the UI thread; the guest board lookup
            // is skipped when isbackstageneed returns true.
            if (cnt_init_flg == 1)
            {
                if (!isbackstageneed())//后台请求
                {
                    ck_board_config_init();//ck
                }
                mbkl_config_init();
                cnt_init_flg++;
            }
            // Stays at stage 2 until a board address is known. The flag is set either by
            // ck_board_config_init or by mbkl_config_init when board_addr is non-empty.
            if (cnt_init_flg == 2 && ck_board_urlget_success_flg == 1)
            {
                start_init();//握手
                cnt_init_flg++;
                this.Show();
            }
            // Stage 3 runs immediately after stage 2 in the same tick; stage 4 repeats the show
            // and activate on the next tick.
            if (cnt_init_flg == 3 || cnt_init_flg == 4)
            {

                if (cnt_init_flg == 3)
                {
                    // With the free line switched off, the free-line button is collapsed, the VIP
                    // button is moved into its place and VIP mode is selected; otherwise the free
                    // line is selected.
                    if (freeline_switch == "关闭")
                    {
                        button_freeline.Visibility = Visibility.Collapsed;
                        myThickness1.Left = 9;
                        myThickness1.Top = 55;
                        myThickness1.Right = 0;
                        myThickness1.Bottom = 0;
                        button_vipline.Margin = myThickness1;
                        PerformClick(button_vipline);
                    }
                    else
                    {
                        PerformClick(button_freeline);
                    }

                }
                RestoreUI();
                pshow();
                this.Show();
                this.WindowState = WindowState.Normal;
                this.Activate();
                cnt_init_flg++;
            }
            // Runs exactly once, because timer_cnt only grows.
            if (timer_cnt == 300)
            {
                mainpic();
                guest_config();
            }
            timer_cnt++;
        }

        //联网前 先用上次后台保存的配置
        private void init_before_net()
        {
            customer_service = local_dataget("customer_service");
            freeline_switch = local_dataget("freeline_switch");
            mainpage_word = local_dataget("mainpage_word");
        }

        //不用后台时 面板地址来自cs_board_addr
        private void ck_board_config_init()
        {
            if (guest_config())
            {
                ck_board_config_init_flg = 1;
                ck_board_urlget_success_flg = 1;
            }
        }

        //后台配置
        private void mbkl_config_init()
        {
            if (client_bcurl == "")
            {
                // With no backend URL nothing is fetched, and the cached values from
                // init_before_net stay in effect.
                return;
            }
            try
            {
                var res = JsonSend(client_bcurl + joggle_gejlwngewalivawlgwieg, "{}", "GET");
                client_manage_data = JsonConvert.DeserializeObject<Data_client_manage_config>(res);
                // A response is accepted only when its data_seccess field holds the same literal;
                // otherwise no fields or stored values change.
                if (client_manage_data != null && client_manage_data.data_seccess == "data_seccess")
                {
                    free_days_visitor = client_manage_data.free_days_visitor;
                    free_days_Registered = client_manage_data.free_days_Registered;
                    freeline_switch = client_manage_data.freeline_switch;
                    customer_service = client_manage_data.customer_service;
                    gc_number = client_manage_data.gc_number;
                    commercial_number = client_manage_data.commercial_number;
                    mainpage_word = client_manage_data.mainpage_word;
                    board_addr = client_manage_data.board_addr;
                    local_datasave("free_days_visitor", free_days_visitor);
                    local_datasave("free_days_Registered", free_days_Registered);
                    local_datasave("freeline_switch", freeline_switch);
                    local_datasave("customer_service", customer_service);
                    local_datasave("mainpage_word", mainpage_word);
                    local_datasave("board_addr", board_addr);
                    local_datasave("pc1_client_pic", client_manage_data.pc1_client_pic);
                    local_datasave("pc1_client_address", client_manage_data.pc1_client_address);
                    local_datasave("pc2_client_pic", client_manage_data.pc2_client_pic);
                    local_datasave("pc2_client_address", client_manage_data.pc2_client_address);
                    client_backstage_config_init_flg = 1;
                    // Only a non-empty board address releases the startup gate; an empty one
                    // leaves stage 2 waiting.
                    if (!Utils.isEmpty(board_addr))
                    {
                        ck_board_urlget_success_flg = 1;
                    }
                }

                res = JsonSend(client_bcurl + joggle_main_manage_config, "{}", "GET");
                Data_main_manage_config data = JsonConvert.DeserializeObject<Data_main_manage_config>(res);
                if (data != null && data.data_seccess == "data_seccess")
                {
                    mbklText = data.base64;
                    mbklText1 = data.mbkl1;
                    mbklText2 = data.mbkl2;
                    mbklText3 = data.mbkl3;
                    mbklText4 = data.mbkl4;
                    mbklText5 = data.mbkl5;
                    local_datasave("base64", data.base64);
                    local_datasave("mbkl1", data.mbkl1);
                    local_datasave("mbkl2", data.mbkl2);
                    local_datasave("mbkl3", data.mbkl3);
                    local_datasave("mbkl4", data.mbkl4);
                    local_datasave("mbkl5", data.mbkl5);
                    local_datasave("cdul", data.cdul);
                    local_datasave("cdpul", data.cdpul);
                    mbkl_config_init_flg = 1;
                }
            }
            catch (Exception e)
            {
                Utils.SaveLog("后台连接失败 " + e.Message);
            }
        }

        //握手 启动 注册 登录 退出后都走这里
        public void start_init()
        {
            if ("true" == local_dataget("login_state"))
            {
                text_account.Text = local_dataget("emailaddr");
                icon_login.Visibility = Visibility.Collapsed;
                icon_regist.Visibility = Visibility.Collapsed;
                icon_quit.Visibility = Visibility.Visible;
                // Account info and subscription are fetched on separate worker threads; their
                // results arrive later through SyncContext.Post and may arrive in either order.
                new Thread(thread_get_getinfo).Start();
                new Thread(thread_get_subscribe).Start();
                // Counters are reset before the payment list is rebuilt, so a repeated start_init
                // (for example F5) starts from the first group.
                MonthlyPlanCount = 0;
                ocnt = 0;
                group_flg = 1;
                get_payment_list(board_addr);
                get_payment_method(board_addr);
                payment_method_init();
            }
            else
            {
                text_account.Text = "未登录";
                icon_login.Visibility = Visibility.Visible;
                icon_regist.Visibility = Visibility.Visible;
                icon_quit.Visibility = Visibility.Collapsed;
                // Logged-out path resets groups and plans and blanks the expiry and traffic
                // labels.
                group_init();
                rich_init();
                account_labels_clear();
            }
        }

        /// <summary>
        /// Runs on the UI thread and copies the values filled by the subscription worker into the
        /// labels and progress bar.
        /// </summary>
        private void post_content_get_subscribe(object state)
        {
            text_data_used.Text = Global_data_package_used + "MB";
            text_data_total.Text = Global_data_package_total + "MB";
            progressbar.Value = Global_progressbar_percent;
            text_resetday.Text = Global_reset_day;
        }

        //退出登录
        private void quit_action_fresh()
        {
            local_datasave("login_state", "false");
            local_datasave("authorization", "");
            local_datasave("password", "");
            local_datasave("b64v", "");
            local_datasave("expired_at", "");
            Base64Subscription = "";
            text_account.Text = "";
            account_labels_clear();
            run_flg = 0;
            RestoreUI();
        }

        //到期时间和流量清空
        private void account_labels_clear()
        {
            expired_data.Text = "";
            text_data_used.Text = "";
            text_data_total.Text = "";
            text_resetday.Text = "";
            progressbar.Value = 0;
        }

        #region 窗口
        //关窗口只是藏到托盘
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Gives the view model a chance to clean up when the Windows session logs off or shuts
        /// down.
        /// </summary>
        private void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            ViewModel?.MyAppExit();
        }

        /// <summary>
        /// MyAppExit runs before Shutdown so the view model's exit work happens before the
        /// application stops.
        /// </summary>
        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            ViewModel?.MyAppExit();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// F5 re-runs the account handshake without restarting.
        /// </summary>
        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                start_init();
            }
        }

        //不统计流量 统计列一直隐藏
        private void RestoreUI()
        {
            string pic = run_flg == 1 ? "purple_button.png" : "black_button.png";
            button_start.Source = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\" + pic, UriKind.RelativeOrAbsolute));
            colTodayUp.Visibility = Visibility.Collapsed;
            colTodayDown.Visibility = Visibility.Collapsed;
            colTotalUp.Visibility = Visibility.Collapsed;
            colTotalDown.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The tray menu item binds its Visibility to button_customer, so it hides and shows
        /// together with that button. Inserting at index 0 puts it at the top of the menu.
        /// </summary>
        private void AddHelpMenuItem()
        {
            var item = new MenuItem { Header = "联系客服" };
            item.Click += Button_Click;
            item.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("Visibility") { Source = button_customer });
            tbNotify.ContextMenu.Items.Insert(0, item);
            menuExit.Header = "退出";
        }

        /// <summary>
        /// Only "ShowHideWindow" is handled, and it toggles between hidden and a restored,
        /// activated window; any other action string is ignored.
        /// </summary>
        private void UpdateViewHandler(string action)
        {
            if (action == "ShowHideWindow")
            {
                if (Visibility == Visibility.Visible)
                {
                    Hide();
                }
                else
                {
                    Show();
                    WindowState = WindowState.Normal;
                    Activate();
                }
            }
        }
        #endregion

        #region 节点列表
        /// <summary>
        /// Kept alongside the two-way SelectedItem binding; the `as` cast makes the view model's
        /// selection null for non-profile items.
        /// </summary>
        private void lstProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedProfile = lstProfiles.SelectedItem as ProfileItemModel;
        }

        /// <summary>
        /// Gives 1-based row numbers: index 0 shows "1". It runs whenever a row container is loaded
        /// or reused, so numbers stay right after scrolling.
        /// </summary>
        private void LstProfiles_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        private void LstProfiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.SetDefaultServer();
        }

        private void LstProfiles_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ViewModel.SetDefaultServer();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only clicks on a real column header with a column are forwarded, using that column's
        /// SortMemberPath as the sort key.
        /// </summary>
        private void LstProfiles_ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Primitives.DataGridColumnHeader colHeader && colHeader.Column != null)
            {
                ViewModel.SortServer(colHeader.Column.SortMemberPath);
            }
        }

        private void txtRunningInfoDisplay_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.TestServerAvailability();
        }

        //拖动排序
        private int RowIndexAt(object source)
        {
            var row = ItemsControl.ContainerFromElement(lstProfiles, source as DependencyObject) as DataGridRow;
            return row == null ? -1 : row.GetIndex();
        }

        private void LstProfiles_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The point is taken relative to the window (null), matching the coordinate space used
            // in MouseMove.
            startPoint = e.GetPosition(null);
            startIndex = RowIndexAt(e.OriginalSource);
        }

        private void LstProfiles_MouseMove(object sender, MouseEventArgs e)
        {
            Vector diff = startPoint - e.GetPosition(null);
            // A drag starts only with the left button held on a row and after moving past the
            // system minimum distance on either axis, so ordinary clicks still select rows.
            if (e.LeftButton != MouseButtonState.Pressed || startIndex < 0
                || (Math.Abs(diff.X) <= SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(diff.Y) <= SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }
            // DoDragDrop blocks until the drop finishes; the payload is the row item under the
            // format key checked by DragEnter and Drop.
            DragDrop.DoDragDrop(lstProfiles, new DataObject(formatData, lstProfiles.Items[startIndex]), DragDropEffects.Move);
        }

        private void LstProfiles_DragEnter(object sender, DragEventArgs e)
        {
            // Refuses drops that lack the custom format or come from another source.
            if (!e.Data.GetDataPresent(formatData) || sender != e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void LstProfiles_Drop(object sender, DragEventArgs e)
        {
            // Both indices must be real rows; dropping on empty space or a header does nothing.
            int endIndex = RowIndexAt(e.OriginalSource);
            if (e.Data.GetDataPresent(formatData) && startIndex >= 0 && endIndex >= 0)
            {
                ViewModel.MoveServerTo(startIndex, endIndex);
            }
            // Always reset, even after a rejected drop, so a later mouse move cannot reuse a stale
            // start row.
            startIndex = -1;
        }
        #endregion
    }
}
