/*
 * Builds the main window's visual tree in code and links it to its view model. InitializeComponent
 * creates each control, names most of them and adds them straight into one Grid that becomes the
 * window content, hooking mouse and click handlers as it goes. BindViewModel then wires the
 * profile list, status text, tray icon and several buttons to view-model properties and commands,
 * registering every binding with the supplied CompositeDisposable so they are released together.
 * InitializeComponent must run first, because the bindings read the fields it assigns. Two nested
 * classes hold path strings and string-typed plan records.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Hardcodet.Wpf.TaskbarNotification;
using MaterialDesignThemes.Wpf;
using ReactiveUI;
using talreDex.Base;
using talreDex.ViewModels;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        #region 【介面元件】
        internal MainWindow mwindow;
        internal Grid gridMain;
        internal Image pic_libai;
        internal TextBlock Tchannel;
        internal TaskbarIcon tbNotify;
        internal MenuItem menuExit;
        internal Snackbar MainSnackbar;
        internal TextBlock text_world;
        internal Button button_speedsort;
        internal Button button_freeline;
        internal Button button_vipline;
        internal Canvas block_run;
        internal Image button_start;
        internal Canvas node_choice;
        internal TextBox txtRunningServerDisplay;
        internal Button button_choice;
        internal TextBlock txtRunningInfoDisplay;
        internal Button button_run;
        internal Button button_stop;
        internal Button button_test;
        internal DataGrid lstProfiles;
        internal MyDGTextColumn colTodayUp;
        internal MyDGTextColumn colTodayDown;
        internal MyDGTextColumn colTotalUp;
        internal MyDGTextColumn colTotalDown;
        internal Canvas main_title;
        internal Image login_block;
        internal Image icon_regist;
        internal Image icon_login;
        internal TextBlock text_account;
        internal TextBlock text_data_used;
        internal TextBlock text_data_total;
        internal ProgressBar progressbar;
        internal TextBlock expired_data;
        internal TextBlock DecorativeText3;
        internal TextBlock DecorativeText4;
        internal TextBlock text_resetday;
        internal TextBlock DecorativeText5;
        internal Image pic_quit;
        internal Button icon_quit;
        internal TextBlock button_text_list;
        internal Image gclose;
        internal TextBlock DecorativeText1;
        internal TextBlock DecorativeText2;
        internal Image page_main;
        internal Image page_pay;
        internal Canvas canvas_pay;
        internal TextBlock button_Gp1_name;
        internal TextBlock button_Gp2_name;
        internal TextBlock button_Gp3_name;
        internal TextBlock button_Gp4_name;
        internal Image pic_title1;
        internal TextBlock text_shop_plan_title1;
        internal TextBlock text_shop_plan_describe1;
        internal TextBlock text_shop_plan_price1;
        internal Image pic_title2;
        internal TextBlock text_shop_plan_title2;
        internal TextBlock text_shop_plan_describe2;
        internal TextBlock text_shop_plan_price2;
        internal Image pic_title3;
        internal TextBlock text_shop_plan_title3;
        internal TextBlock text_shop_plan_describe3;
        internal TextBlock text_shop_plan_price3;
        internal Image pic_title4;
        internal TextBlock text_shop_plan_title4;
        internal TextBlock text_shop_plan_describe4;
        internal TextBlock text_shop_plan_price4;
        internal RichTextBox Richbox;
        internal Image icon_pay1;
        internal TextBlock icon_text1;
        internal Image icon_pay3;
        internal TextBlock icon_text3;
        internal Image icon_pay2;
        internal TextBlock icon_text2;
        internal Image icon_pay4;
        internal TextBlock icon_text4;
        internal CheckBox CheckBox1;
        internal CheckBox CheckBox2;
        internal CheckBox CheckBox3;
        internal CheckBox CheckBox4;
        internal Button button_customer;
        internal Image button_paynow;
        internal Image page_share;
        internal Canvas canvas_pic;
        internal Image AdImage;
        internal Image clad;
        internal Image clad2;
        internal Button button_speedtest;
        internal TextBlock page_main_text;
        internal TextBlock page_pay_text;
        internal TextBlock page_share_text;
        #endregion

        #region 【介面配置】
        /// <summary>
        /// Sets the name, appends the element to gridMain and returns the same instance, so
        /// creating, naming and placing a control fit in one assignment. gridMain must already
        /// exist. Nothing here sets a Grid row or column, so each element lands in the grid's first
        /// cell.
        /// </summary>
        private T AddToLayout<T>(T element, string name) where T : FrameworkElement
        {
            element.Name = name;
            gridMain.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Window events are hooked first, and gridMain is made the Content before any AddToLayout
        /// call. The four traffic columns and menuExit are not added to the grid: the columns go to
        /// lstProfiles.Columns and the menu item goes to the tray icon's context menu.
        /// txtRunningServerDisplay uses AddHandler with handledEventsToo set, so its handler still
        /// runs after the TextBox handles the mouse press itself. Row and header styles use
        /// EventSetters, so every generated row gets the double-click handler and every column
        /// header gets the click handler. Each shop plan's image, title, description and price
        /// share one handler, so a click anywhere on plan n calls methodn_click. icon_close gets no
        /// name or field. button_stop and button_speedtest get no Click handler here; they act only
        /// through BindCommand.
        /// </summary>
        private void InitializeComponent()
        {
            mwindow = this;
            mwindow.Deactivated += back_run;
            mwindow.Activated += window_activated;
            mwindow.ContentRendered += window_contentrendered;
            mwindow.Closed += closed_click;
            mwindow.MouseDown += Frm_mouse_down;

            gridMain = new Grid { Name = "gridMain" };
            Content = gridMain;

            pic_libai = AddToLayout(new Image(), "pic_libai");
            Tchannel = AddToLayout(new TextBlock(), "Tchannel");

            tbNotify = AddToLayout(new TaskbarIcon(), "tbNotify");
            menuExit = new MenuItem { Name = "menuExit" };
            menuExit.Click += menuExit_Click;
            tbNotify.ContextMenu = new ContextMenu();
            tbNotify.ContextMenu.Items.Add(menuExit);

            MainSnackbar = AddToLayout(new Snackbar(), "MainSnackbar");
            text_world = AddToLayout(new TextBlock(), "text_world");
            button_speedsort = AddToLayout(new Button(), "button_speedsort");
            button_freeline = AddToLayout(new Button(), "button_freeline");
            button_freeline.Click += button_freeline_Click;
            button_vipline = AddToLayout(new Button(), "button_vipline");
            button_vipline.Click += button_vipline_Click;
            block_run = AddToLayout(new Canvas(), "block_run");
            button_start = AddToLayout(new Image(), "button_start");
            button_start.MouseLeftButtonDown += button_start_click;
            node_choice = AddToLayout(new Canvas(), "node_choice");
            node_choice.MouseLeftButtonDown += node_choice_click;
            txtRunningServerDisplay = AddToLayout(new TextBox(), "txtRunningServerDisplay");
            txtRunningServerDisplay.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(txtRunningServerDisplay_click), true);
            button_choice = AddToLayout(new Button(), "button_choice");
            button_choice.Click += button_choice_Click;
            txtRunningInfoDisplay = AddToLayout(new TextBlock(), "txtRunningInfoDisplay");
            txtRunningInfoDisplay.PreviewMouseDown += txtRunningInfoDisplay_MouseDoubleClick;
            button_run = AddToLayout(new Button(), "button_run");
            button_run.Click += button_run_Click;
            button_stop = AddToLayout(new Button(), "button_stop");
            button_test = AddToLayout(new Button(), "button_test");
            button_test.Click += button_test_Click;

            lstProfiles = AddToLayout(new DataGrid(), "lstProfiles");
            var rowStyle = new Style(typeof(DataGridRow));
            rowStyle.Setters.Add(new EventSetter(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(LstProfiles_MouseDoubleClick)));
            lstProfiles.RowStyle = rowStyle;
            var headerStyle = new Style(typeof(DataGridColumnHeader));
            headerStyle.Setters.Add(new EventSetter(ButtonBase.ClickEvent, new RoutedEventHandler(LstProfiles_ColumnHeader_Click)));
            lstProfiles.ColumnHeaderStyle = headerStyle;
            colTodayUp = new MyDGTextColumn();
            lstProfiles.Columns.Add(colTodayUp);
            colTodayDown = new MyDGTextColumn();
            lstProfiles.Columns.Add(colTodayDown);
            colTotalUp = new MyDGTextColumn();
            lstProfiles.Columns.Add(colTotalUp);
            colTotalDown = new MyDGTextColumn();
            lstProfiles.Columns.Add(colTotalDown);

            main_title = AddToLayout(new Canvas(), "main_title");
            login_block = AddToLayout(new Image(), "login_block");
            icon_regist = AddToLayout(new Image(), "icon_regist");
            icon_regist.MouseLeftButtonDown += icon_regist_click;
            icon_login = AddToLayout(new Image(), "icon_login");
            icon_login.MouseLeftButtonDown += icon_login_click;
            text_account = AddToLayout(new TextBlock(), "text_account");
            text_data_used = AddToLayout(new TextBlock(), "text_data_used");
            text_data_total = AddToLayout(new TextBlock(), "text_data_total");
            progressbar = AddToLayout(new ProgressBar(), "progressbar");
            expired_data = AddToLayout(new TextBlock(), "expired_data");
            DecorativeText3 = AddToLayout(new TextBlock(), "DecorativeText3");
            DecorativeText4 = AddToLayout(new TextBlock(), "DecorativeText4");
            text_resetday = AddToLayout(new TextBlock(), "text_resetday");
            DecorativeText5 = AddToLayout(new TextBlock(), "DecorativeText5");
            pic_quit = AddToLayout(new Image(), "pic_quit");
            icon_quit = AddToLayout(new Button(), "icon_quit");
            icon_quit.Click += icon_quit_Click_1;
            button_text_list = AddToLayout(new TextBlock(), "button_text_list");
            gclose = AddToLayout(new Image(), "gclose");
            gclose.MouseLeftButtonDown += gclose_click;
            DecorativeText1 = AddToLayout(new TextBlock(), "DecorativeText1");
            DecorativeText2 = AddToLayout(new TextBlock(), "DecorativeText2");
            page_main = AddToLayout(new Image(), "page_main");
            page_main.MouseLeftButtonDown += page_main_click;
            page_pay = AddToLayout(new Image(), "page_pay");
            page_pay.MouseLeftButtonDown += page_pay_click;

            canvas_pay = AddToLayout(new Canvas(), "canvas_pay");
            button_Gp1_name = AddToLayout(new TextBlock(), "button_Gp1_name");
            button_Gp1_name.MouseLeftButtonDown += button_gp1_click;
            button_Gp2_name = AddToLayout(new TextBlock(), "button_Gp2_name");
            button_Gp2_name.MouseLeftButtonDown += button_gp2_click;
            button_Gp3_name = AddToLayout(new TextBlock(), "button_Gp3_name");
            button_Gp3_name.MouseLeftButtonDown += button_gp3_click;
            button_Gp4_name = AddToLayout(new TextBlock(), "button_Gp4_name");
            button_Gp4_name.MouseLeftButtonDown += button_gp4_click;

            pic_title1 = AddToLayout(new Image(), "pic_title1");
            pic_title1.MouseLeftButtonDown += method1_click;
            text_shop_plan_title1 = AddToLayout(new TextBlock(), "text_shop_plan_title1");
            text_shop_plan_title1.MouseLeftButtonDown += method1_click;
            text_shop_plan_describe1 = AddToLayout(new TextBlock(), "text_shop_plan_describe1");
            text_shop_plan_describe1.MouseLeftButtonDown += method1_click;
            text_shop_plan_price1 = AddToLayout(new TextBlock(), "text_shop_plan_price1");
            text_shop_plan_price1.MouseLeftButtonDown += method1_click;

            pic_title2 = AddToLayout(new Image(), "pic_title2");
            pic_title2.MouseLeftButtonDown += method2_click;
            text_shop_plan_title2 = AddToLayout(new TextBlock(), "text_shop_plan_title2");
            text_shop_plan_title2.MouseLeftButtonDown += method2_click;
            text_shop_plan_describe2 = AddToLayout(new TextBlock(), "text_shop_plan_describe2");
            text_shop_plan_describe2.MouseLeftButtonDown += method2_click;
            text_shop_plan_price2 = AddToLayout(new TextBlock(), "text_shop_plan_price2");
            text_shop_plan_price2.MouseLeftButtonDown += method2_click;

            pic_title3 = AddToLayout(new Image(), "pic_title3");
            pic_title3.MouseLeftButtonDown += method3_click;
            text_shop_plan_title3 = AddToLayout(new TextBlock(), "text_shop_plan_title3");
            text_shop_plan_title3.MouseLeftButtonDown += method3_click;
            text_shop_plan_describe3 = AddToLayout(new TextBlock(), "text_shop_plan_describe3");
            text_shop_plan_describe3.MouseLeftButtonDown += method3_click;
            text_shop_plan_price3 = AddToLayout(new TextBlock(), "text_shop_plan_price3");
            text_shop_plan_price3.MouseLeftButtonDown += method3_click;

            pic_title4 = AddToLayout(new Image(), "pic_title4");
            pic_title4.MouseLeftButtonDown += method4_click;
            text_shop_plan_title4 = AddToLayout(new TextBlock(), "text_shop_plan_title4");
            text_shop_plan_title4.MouseLeftButtonDown += method4_click;
            text_shop_plan_describe4 = AddToLayout(new TextBlock(), "text_shop_plan_describe4");
            text_shop_plan_describe4.MouseLeftButtonDown += method4_click;
            text_shop_plan_price4 = AddToLayout(new TextBlock(), "text_shop_plan_price4");
            text_shop_plan_price4.MouseLeftButtonDown += method4_click;

            Richbox = AddToLayout(new RichTextBox(), "Richbox");
            icon_pay1 = AddToLayout(new Image(), "icon_pay1");
            icon_text1 = AddToLayout(new TextBlock(), "icon_text1");
            icon_pay3 = AddToLayout(new Image(), "icon_pay3");
            icon_text3 = AddToLayout(new TextBlock(), "icon_text3");
            icon_pay2 = AddToLayout(new Image(), "icon_pay2");
            icon_text2 = AddToLayout(new TextBlock(), "icon_text2");
            icon_pay4 = AddToLayout(new Image(), "icon_pay4");
            icon_text4 = AddToLayout(new TextBlock(), "icon_text4");

            CheckBox1 = AddToLayout(new CheckBox(), "CheckBox1");
            CheckBox1.Click += CheckBox1_Checked;
            CheckBox2 = AddToLayout(new CheckBox(), "CheckBox2");
            CheckBox2.Click += CheckBox2_Checked;
            CheckBox3 = AddToLayout(new CheckBox(), "CheckBox3");
            CheckBox3.Click += CheckBox3_Checked;
            CheckBox4 = AddToLayout(new CheckBox(), "CheckBox4");
            CheckBox4.Click += CheckBox4_Checked;

            button_customer = AddToLayout(new Button(), "button_customer");
            button_customer.Click += Button_Click;
            button_paynow = AddToLayout(new Image(), "button_paynow");
            button_paynow.MouseEnter += mousecaptured;
            button_paynow.MouseLeave += losemousecaptured;
            button_paynow.MouseLeftButtonDown += button_paynow_click;

            var icon_close = new Image();
            icon_close.MouseLeftButtonDown += icon_close_click;
            gridMain.Children.Add(icon_close);

            page_share = AddToLayout(new Image(), "page_share");
            page_share.MouseLeftButtonDown += page_share_click;

            canvas_pic = AddToLayout(new Canvas(), "canvas_pic");
            AdImage = AddToLayout(new Image(), "AdImage");
            AdImage.MouseLeftButtonDown += main_ad_click;
            clad = AddToLayout(new Image(), "clad");
            clad.MouseLeftButtonDown += client_ad_click;
            clad2 = AddToLayout(new Image(), "clad2");
            clad2.MouseLeftButtonDown += client_ad2_click;

            button_speedtest = AddToLayout(new Button(), "button_speedtest");
            page_main_text = AddToLayout(new TextBlock(), "page_main_text");
            page_main_text.MouseLeftButtonDown += page_main_click;
            page_pay_text = AddToLayout(new TextBlock(), "page_pay_text");
            page_pay_text.MouseLeftButtonDown += page_pay_click;
            page_share_text = AddToLayout(new TextBlock(), "page_share_text");
            page_share_text.MouseLeftButtonDown += page_share_click;
        }
        #endregion

        /// <summary>
        /// Returns the ViewModel property typed as object; this is null until a view model is
        /// assigned.
        /// </summary>
        private object GetViewModel()
        {
            return ViewModel;
        }

        private void BindViewModel(CompositeDisposable disposables)
        {
            #region 【Data】バインド Binding
            // ProfileItems supplies the rows one way.
            this.OneWayBind(ViewModel, vm => vm.ProfileItems, v => v.lstProfiles.ItemsSource).DisposeWith(disposables);
            // SelectedProfile is bound both ways, so picking a row updates the view model and a
            // change in the view model moves the selection.
            this.Bind(ViewModel, vm => vm.SelectedProfile, v => v.lstProfiles.SelectedItem).DisposeWith(disposables);

            #endregion

            #region 【Command】コマンド Command

            // BindCommand sets the button's Command, so the command's CanExecute also decides
            // whether the button is enabled.
            this.BindCommand(ViewModel,
                vm => vm.SystemProxySetCmd,
                v => v.button_run).DisposeWith(disposables);

            this.BindCommand(ViewModel,
                vm => vm.SystemProxyClearCmd,
                v => v.button_stop).DisposeWith(disposables);

            this.BindCommand(ViewModel,
                vm => vm.MixedTestServerCmd,
                v => v.button_speedtest).DisposeWith(disposables);

            this.BindCommand(ViewModel,
                vm => vm.SortServerResultCmd,
                v => v.button_speedsort).DisposeWith(disposables);

            this.BindCommand(ViewModel,
                vm => vm.AddfreelineCmd,
                v => v.button_freeline).DisposeWith(disposables);

            this.BindCommand(ViewModel,
                vm => vm.AddViplineCmd,
                v => v.button_vipline).DisposeWith(disposables);

            this.BindCommand(ViewModel,
                vm => vm.AddquitCmd,
                v => v.icon_quit).DisposeWith(disposables);

            // Server and info text flow one way from the view model, so edits in the TextBox never
            // reach it.
            this.OneWayBind(ViewModel, vm => vm.RunningServerDisplay, v => v.txtRunningServerDisplay.Text).DisposeWith(disposables);

            // The tray icon's image, tooltip and left-click command all come from the view model.
            // Until they are set, the icon has none of them.
            this.OneWayBind(ViewModel, vm => vm.NotifyIcon, v => v.tbNotify.Icon).DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.RunningServerToolTipText, v => v.tbNotify.ToolTipText).DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.NotifyLeftClickCmd, v => v.tbNotify.LeftClickCommand).DisposeWith(disposables);

            // Binds the window's own title-bar icon, which is separate from the tray icon.
            this.OneWayBind(ViewModel, vm => vm.AppIcon, v => v.Icon).DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.RunningInfoDisplay, v => v.txtRunningInfoDisplay.Text).DisposeWith(disposables);

            #endregion
        }

        /// <summary>
        /// Holds two path strings, each a slash followed by its own field name.
        /// </summary>
        public class Joggle_backstage
        {
            public string gejlwngewalivawlgwieg = "/gejlwngewalivawlgwieg";

            public string main_manage_config = "/main_manage_config";
        }

        public partial class Data_fetch_payment_list
        {
            /// <summary>
            /// Every member is a string, including the prices, transfer_enable and speed_limit.
            /// Callers must parse these values before doing arithmetic or comparisons.
            /// </summary>
            public string id { get; set; }
            public string group_id { get; set; }

            public string transfer_enable { get; set; }

            public string speed_limit { get; set; }
            public string name { get; set; }
            public string show { get; set; }
            public string sort { get; set; }
            public string renew { get; set; }
            public string content { get; set; }

            public string month_price { get; set; }
            public string quarter_price { get; set; }

            public string half_year_price { get; set; }

            public string year_price { get; set; }
        }
    }
}
