using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Reactive.Disposables;
using ReactiveUI;
using Splat;
using talreDex.Handler;
using talreDex.Mode;
using talreDex.Resx;
using talreDex.ViewModels;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        #region private member

        private static talreDex.Mode.Config _config;

        #endregion private member
        private DispatcherTimer timer_satart_init = new DispatcherTimer();
        private int firstime_run_flg;
        private Data_client_manage_config client_manage_data;
        private string free_days_visitor = "";
        private string free_days_Registered = "";
        private string freeline_switch = "";
        private string customer_service = "";
        private string gc_number = "";
        private string commercial_number = "";
        private string mainpage_word = "";
        private string Globle_expired_data = "";
        private string Global_base64_vip = "";
        private string Global_data_package_total = "";
        private string Global_data_package_used = "";
        private string Global_reset_day = "";
        private float Global_progressbar_percent = 0;
        object lockObject = new object();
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
        Thickness myThickness;
        Thickness myThickness1;
        Thickness myThickness2;
        private int timer_cnt = 0;
        private SynchronizationContext SyncContext = SynchronizationContext.Current;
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
        private void post_get_getinfo_failed(object state)
        {
            local_datasave("expired_at","");
            expired_data.Text = "vip到期时间:未购买套餐";
        }
        private void post_content_get_getinfo(object state)
        {

            local_datasave("expired_at", Globle_expired_data);
            expired_data.Text = "vip到期时间:" + Globle_expired_data;

        }
        void thread_get_subcribe()
        {
            if (get_subcribe())
            {
                SyncContext.Post(post_content_get_subcribe, "");
            }
            else
            {
                if (get_subcribe())
                {
                    SyncContext.Post(post_content_get_subcribe, "");
                }
            }
        }

        private int startIndex = -1;
        private Point startPoint;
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
        public int mbkl_config_init_flg = 0;
        public int client_backstage_config_init_flg = 0;
        public int ck_board_config_init_flg = 0;
        public int ck_board_urlget_success_flg = 0;
        public int group_flg = 1;
        #endregion
        #region 系统代理，注册表托管
        public string authorization = "";

        #endregion

        private int isbackstagenee_run_flg = 0;
        byte[] byData = new byte[200];
        char[] charData = new char[500];

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();
        private int first_flg = 0;
        private int run_flg = 0;
        designForm designF = new designForm();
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
            if (_config.uiItem.enableDragDropSort)
            {
                lstProfiles.AllowDrop = true;
                lstProfiles.PreviewMouseLeftButtonDown += LstProfiles_PreviewMouseLeftButtonDown;
                lstProfiles.MouseMove += LstProfiles_MouseMove;
                lstProfiles.DragEnter += LstProfiles_DragEnter;
                lstProfiles.Drop += LstProfiles_Drop;
            }
            ViewModel = new MainWindowViewModel(MainSnackbar.MessageQueue, UpdateViewHandler);

            Locator.CurrentMutable.RegisterLazySingleton(() => ViewModel, typeof(MainWindowViewModel));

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

            if (!_config.guiItem.enableHWA)
            {
                RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
            this.WindowState = WindowState.Minimized;
            timer_satart_init.Interval = new TimeSpan(0, 0, 0, 0, 10);
            timer_satart_init.Tick += timer_satart_init_fun;
            timer_satart_init.Start();
            button_text_list.Text = "节点列表";
            #region 测试按钮
            button_test.Visibility = Visibility.Collapsed;
            #endregion
            pageui_init();
            Utils.SaveLog("开机");
        }
        private void timer_satart_init_fun(object sender, EventArgs e)
        {
            int wordLength = text_world.Text.Length * 8;
            if (!isbackstageneed())
            {
                text_world.Text = config_word_read();
            }
            else
            {
                text_world.Text = mainpage_word;
            }

            if (myThickness.Left < (300) - wordLength || timer_cnt == 0)
            {
                myThickness.Left = 650;
            }
            myThickness.Left -= 0.2;
            myThickness.Top = 0;
            myThickness.Right = 0;
            myThickness.Bottom = 0;
            text_world.Margin = myThickness;
            if (timer_cnt == 0)
            {
                init_before_net();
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



            if (cnt_init_flg == 1)
            {
                if (!isbackstageneed())//后台请求
                {
                    ck_board_config_init();//ck
                }
                mbkl_config_init();
                cnt_init_flg++;
            }
            if (cnt_init_flg == 2 && ck_board_urlget_success_flg == 1)
            {
                start_init();//握手
                cnt_init_flg++;
                this.Show();
            }
            if (cnt_init_flg == 3 || cnt_init_flg == 4)
            {

                if (cnt_init_flg == 3)
                {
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
            if (timer_cnt == 300)
            {
                mainpic();
                guest_config();
            }
            timer_cnt++;
        }
    }
}
