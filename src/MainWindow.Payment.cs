/*
 * Drives the plan-purchase panel of the main window. It reads pay-method and plan values through
 * local_dataget, shows or hides up to four pay-method rows, and records the user's chosen plan and
 * pay method through local_datasave under *_choice keys. The plan tabs (method1_load and the
 * method2–4 click handlers) pick a plan from the group held in group_flg, and rich_init may then
 * overwrite the description when the user isn't logged in. The pay button requires login, then
 * cancels a listed order, creates a new one and checks it out, with a delayed notice shown from a
 * separate thread. Login and registration dialogs, a free-trial day check, a GDI+-to-WPF bitmap
 * conversion and the configuration step in isbackstageneed complete the set.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ReactiveUI;
using talreDex.ViewModels;
using Newtonsoft.Json.Linq;
using System.Threading;
using Newtonsoft.Json;
using System.Drawing.Text;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        #region methods

        /// <summary>
        /// Fills the four pay-method labels and icons from stored values, then uses the stored
        /// pay_method_cnt to show only the first N label, icon and checkbox trios. Slots are filled
        /// in order, so a count of 2 shows slots 1 and 2 whatever is stored for slots 3 and 4.
        /// </summary>
        public void payment_method_init()
        {
            icon_text1.Text = local_dataget("pay_method_name1");
            icon_text2.Text = local_dataget("pay_method_name2");
            icon_text3.Text = local_dataget("pay_method_name3");
            icon_text4.Text = local_dataget("pay_method_name4");

            // An icon is loaded only when its value is set: an empty slot would resolve to the
            // application's root, which cannot be loaded.
            System.Windows.Controls.Image[] icons = { icon_pay1, icon_pay2, icon_pay3, icon_pay4 };
            for (int i = 0; i < icons.Length; i++)
            {
                // Key names are built from the 1-based slot number, so icons[0] reads
                // pay_method_icon1 and icons[3] reads pay_method_icon4.
                string iconurl = local_dataget("pay_method_icon" + (i + 1));
                if (iconurl != "")
                {
                    // UriKind.RelativeOrAbsolute accepts both a full URI and a relative path as
                    // the stored value.
                    icons[i].Source = new BitmapImage(new Uri(iconurl, UriKind.RelativeOrAbsolute));
                }
            }

            int pay_method_cnt = 0;
            // An empty stored count is treated as zero methods, which hides every row; a
            // non-numeric value makes int.Parse throw FormatException.
            if (local_dataget("pay_method_cnt") == "")
            {
                pay_method_cnt = 0;
            }
            else
            {
                pay_method_cnt = int.Parse(local_dataget("pay_method_cnt"));
            }
            // Only the counts 0 to 4 have a branch. Any other parsed value, such as 5 or -1,
            // leaves every label, icon and checkbox with whatever visibility it already had.
            if (pay_method_cnt == 0)
            {
                icon_text1.Visibility = Visibility.Collapsed;
                icon_text2.Visibility = Visibility.Collapsed;
                icon_text3.Visibility = Visibility.Collapsed;
                icon_text4.Visibility = Visibility.Collapsed;

                icon_pay1.Visibility = Visibility.Collapsed;
                icon_pay2.Visibility = Visibility.Collapsed;
                icon_pay3.Visibility = Visibility.Collapsed;
                icon_pay4.Visibility = Visibility.Collapsed;

                CheckBox1.Visibility = Visibility.Collapsed;
                CheckBox2.Visibility = Visibility.Collapsed;
                CheckBox3.Visibility = Visibility.Collapsed;
                CheckBox4.Visibility = Visibility.Collapsed;
            }
            if (pay_method_cnt == 1)
            {
                // With one method the left edge is 496, against 346 for two to four methods.
                myThickness2.Left = 496;
                myThickness2.Top = 112;
                myThickness2.Right = 0;
                myThickness2.Bottom = 0;
                // The cast to double is required because Canvas.LeftProperty is a double
                // dependency property, and SetValue with a boxed int throws ArgumentException. 210
                // + 40 puts CheckBox1 at canvas left 250.
                CheckBox1.SetValue(Canvas.LeftProperty, (double)(210 + 40));

                icon_text1.Visibility = Visibility.Visible;
                icon_text2.Visibility = Visibility.Collapsed;
                icon_text3.Visibility = Visibility.Collapsed;
                icon_text4.Visibility = Visibility.Collapsed;

                icon_pay1.Visibility = Visibility.Visible;
                icon_pay2.Visibility = Visibility.Collapsed;
                icon_pay3.Visibility = Visibility.Collapsed;
                icon_pay4.Visibility = Visibility.Collapsed;

                CheckBox1.Visibility = Visibility.Visible;
                CheckBox2.Visibility = Visibility.Collapsed;
                CheckBox3.Visibility = Visibility.Collapsed;
                CheckBox4.Visibility = Visibility.Collapsed;

            }
            if (pay_method_cnt == 2)
            {
                // Two, three and four methods share the same 346/112 offset and differ only in how
                // many trios are visible.
                myThickness2.Left = 346;
                myThickness2.Top = 112;
                myThickness2.Right = 0;
                myThickness2.Bottom = 0;

                icon_text1.Visibility = Visibility.Visible;
                icon_text2.Visibility = Visibility.Visible;
                icon_text3.Visibility = Visibility.Collapsed;
                icon_text4.Visibility = Visibility.Collapsed;

                icon_pay1.Visibility = Visibility.Visible;
                icon_pay2.Visibility = Visibility.Visible;
                icon_pay3.Visibility = Visibility.Collapsed;
                icon_pay4.Visibility = Visibility.Collapsed;

                CheckBox1.Visibility = Visibility.Visible;
                CheckBox2.Visibility = Visibility.Visible;
                CheckBox3.Visibility = Visibility.Collapsed;
                CheckBox4.Visibility = Visibility.Collapsed;

            }
            if (pay_method_cnt == 3)
            {
                myThickness2.Left = 346;
                myThickness2.Top = 112;
                myThickness2.Right = 0;
                myThickness2.Bottom = 0;

                icon_text1.Visibility = Visibility.Visible;
                icon_text2.Visibility = Visibility.Visible;
                icon_text3.Visibility = Visibility.Visible;
                icon_text4.Visibility = Visibility.Collapsed;

                icon_pay1.Visibility = Visibility.Visible;
                icon_pay2.Visibility = Visibility.Visible;
                icon_pay3.Visibility = Visibility.Visible;
                icon_pay4.Visibility = Visibility.Collapsed;

                CheckBox1.Visibility = Visibility.Visible;
                CheckBox2.Visibility = Visibility.Visible;
                CheckBox3.Visibility = Visibility.Visible;
                CheckBox4.Visibility = Visibility.Collapsed;
            }
            if (pay_method_cnt == 4)
            {
                myThickness2.Left = 346;
                myThickness2.Top = 112;
                myThickness2.Right = 0;
                myThickness2.Bottom = 0;

                icon_text1.Visibility = Visibility.Visible;
                icon_text2.Visibility = Visibility.Visible;
                icon_text3.Visibility = Visibility.Visible;
                icon_text4.Visibility = Visibility.Visible;

                icon_pay1.Visibility = Visibility.Visible;
                icon_pay2.Visibility = Visibility.Visible;
                icon_pay3.Visibility = Visibility.Visible;
                icon_pay4.Visibility = Visibility.Visible;

                CheckBox1.Visibility = Visibility.Visible;
                CheckBox2.Visibility = Visibility.Visible;
                CheckBox3.Visibility = Visibility.Visible;
                CheckBox4.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Marks plan tab 1 as selected by giving pic_title1 the selected image and the other three
        /// the plain one. It then loads plan 1 of the current group: the plan's description goes
        /// into Richbox, and its id, period and price are saved as the current choice. For a
        /// group_flg outside 1–4 the box stays empty and the earlier choice keys keep their values.
        /// </summary>
        public void method1_load()
        {
            BitmapImage logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method_selected.png", UriKind.RelativeOrAbsolute));
            pic_title1.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title2.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title3.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title4.Source = logo;

            // Clearing first makes AppendText replace the previous plan's text instead of adding
            // to it.
            Richbox.Document.Blocks.Clear();
            // Key names embed the group number and the plan slot. For example, group 3, plan 1
            // reads Gp3_shoplan_content1, Gp3_shoplan1_id, Gp3_shoplan_peri1 and
            // Gp3_shoplan_price1. The id key puts the slot right after "shoplan", while the other
            // keys put it at the end.
            if (group_flg == 1)
            {
                Richbox.AppendText(local_dataget("Gp1_shoplan_content1"));
                local_datasave("plan_id_choice", local_dataget("Gp1_shoplan1_id"));
                local_datasave("period_choice", local_dataget("Gp1_shoplan_peri1"));
                local_datasave("pay_method_price_choice", local_dataget("Gp1_shoplan_price1"));
            }
            if (group_flg == 2)
            {
                Richbox.AppendText(local_dataget("Gp2_shoplan_content1"));
                local_datasave("plan_id_choice", local_dataget("Gp2_shoplan1_id"));
                local_datasave("period_choice", local_dataget("Gp2_shoplan_peri1"));
                local_datasave("pay_method_price_choice", local_dataget("Gp2_shoplan_price1"));
            }
            if (group_flg == 3)
            {
                Richbox.AppendText(local_dataget("Gp3_shoplan_content1"));
                local_datasave("plan_id_choice", local_dataget("Gp3_shoplan1_id"));
                local_datasave("period_choice", local_dataget("Gp3_shoplan_peri1"));
                local_datasave("pay_method_price_choice", local_dataget("Gp3_shoplan_price1"));
            }
            if (group_flg == 4)
            {
                Richbox.AppendText(local_dataget("Gp4_shoplan_content1"));
                local_datasave("plan_id_choice", local_dataget("Gp4_shoplan1_id"));
                local_datasave("period_choice", local_dataget("Gp4_shoplan_peri1"));
                local_datasave("pay_method_price_choice", local_dataget("Gp4_shoplan_price1"));
            }
        }

        /// <summary>
        /// When login_state is anything other than the exact string "true", replaces the plan text
        /// in Richbox with a fixed four-line description. It must run after the plan text is loaded
        /// to take effect, and it leaves the saved choice keys untouched.
        /// </summary>
        private void rich_init()
        {
            if ("true" != local_dataget("login_state"))
            {
                Richbox.Document.Blocks.Clear();
                Richbox.AppendText("☑\uFE0F 可用流量: 100GB / 月($0.050 / GB)\r\n☑\uFE0F 端口带宽: 200Mbps\r\n☑\uFE0F 设备限制: 2台\r\n☑\uFE0F 重置流量: 每30天");
            }
        }
        /// <summary>
        /// Loads plan 1, then lets rich_init override the description for logged-out users. Calling
        /// rich_init first would not work, because method1_load would clear its text.
        /// </summary>
        private void method1_click(object sender, MouseButtonEventArgs e)
        {
            method1_load();
            rich_init();
        }
        /// <summary>
        /// Same steps as method1_load for plan slot 2: pic_title2 gets the selected image, and keys
        /// for slot 2 are read, e.g. Gp1_shoplan2_id and Gp1_shoplan_price2 for group 1.
        /// </summary>
        private void method2_click(object sender, MouseButtonEventArgs e)
        {
            BitmapImage logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title1.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method_selected.png", UriKind.RelativeOrAbsolute));
            pic_title2.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title3.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title4.Source = logo;

            Richbox.Document.Blocks.Clear();
            if (group_flg == 1)
            {
                Richbox.AppendText(local_dataget("Gp1_shoplan_content2"));
                local_datasave("plan_id_choice", local_dataget("Gp1_shoplan2_id"));
                local_datasave("period_choice", local_dataget("Gp1_shoplan_peri2"));
                local_datasave("pay_method_price_choice", local_dataget("Gp1_shoplan_price2"));
            }
            if (group_flg == 2)
            {
                Richbox.AppendText(local_dataget("Gp2_shoplan_content2"));
                local_datasave("plan_id_choice", local_dataget("Gp2_shoplan2_id"));
                local_datasave("period_choice", local_dataget("Gp2_shoplan_peri2"));
                local_datasave("pay_method_price_choice", local_dataget("Gp2_shoplan_price2"));
            }
            if (group_flg == 3)
            {
                Richbox.AppendText(local_dataget("Gp3_shoplan_content2"));
                local_datasave("plan_id_choice", local_dataget("Gp3_shoplan2_id"));
                local_datasave("period_choice", local_dataget("Gp3_shoplan_peri2"));
                local_datasave("pay_method_price_choice", local_dataget("Gp3_shoplan_price2"));
            }
            if (group_flg == 4)
            {
                Richbox.AppendText(local_dataget("Gp4_shoplan_content2"));
                local_datasave("plan_id_choice", local_dataget("Gp4_shoplan2_id"));
                local_datasave("period_choice", local_dataget("Gp4_shoplan_peri2"));
                local_datasave("pay_method_price_choice", local_dataget("Gp4_shoplan_price2"));
            }
            // Runs last, so a logged-out user sees the fixed description instead of the group's
            // plan text.
            rich_init();

        }
        /// <summary>
        /// Plan slot 3 counterpart of method2_click: pic_title3 is marked selected and keys for
        /// slot 3 are read for the current group_flg.
        /// </summary>
        private void method3_click(object sender, MouseButtonEventArgs e)
        {
            BitmapImage logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title1.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title2.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method_selected.png", UriKind.RelativeOrAbsolute));
            pic_title3.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title4.Source = logo;

            Richbox.Document.Blocks.Clear();
            if (group_flg == 1)
            {
                Richbox.AppendText(local_dataget("Gp1_shoplan_content3"));
                local_datasave("plan_id_choice", local_dataget("Gp1_shoplan3_id"));
                local_datasave("period_choice", local_dataget("Gp1_shoplan_peri3"));
                local_datasave("pay_method_price_choice", local_dataget("Gp1_shoplan_price3"));
            }
            if (group_flg == 2)
            {
                Richbox.AppendText(local_dataget("Gp2_shoplan_content3"));
                local_datasave("plan_id_choice", local_dataget("Gp2_shoplan3_id"));
                local_datasave("period_choice", local_dataget("Gp2_shoplan_peri3"));
                local_datasave("pay_method_price_choice", local_dataget("Gp2_shoplan_price3"));
            }
            if (group_flg == 3)
            {
                Richbox.AppendText(local_dataget("Gp3_shoplan_content3"));
                local_datasave("plan_id_choice", local_dataget("Gp3_shoplan3_id"));
                local_datasave("period_choice", local_dataget("Gp3_shoplan_peri3"));
                local_datasave("pay_method_price_choice", local_dataget("Gp3_shoplan_price3"));
            }
            if (group_flg == 4)
            {
                Richbox.AppendText(local_dataget("Gp4_shoplan_content3"));
                local_datasave("plan_id_choice", local_dataget("Gp4_shoplan3_id"));
                local_datasave("period_choice", local_dataget("Gp4_shoplan_peri3"));
                local_datasave("pay_method_price_choice", local_dataget("Gp4_shoplan_price3"));
            }
            rich_init();
        }

        /// <summary>
        /// Plan slot 4 counterpart: pic_title4 is marked selected and keys for slot 4 are read for
        /// the current group_flg.
        /// </summary>
        private void method4_click(object sender, MouseButtonEventArgs e)
        {
            BitmapImage logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title1.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title2.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method.png", UriKind.RelativeOrAbsolute));
            pic_title3.Source = logo;

            logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\pic_method_selected.png", UriKind.RelativeOrAbsolute));
            pic_title4.Source = logo;

            Richbox.Document.Blocks.Clear();
            if (group_flg == 1)
            {
                Richbox.AppendText(local_dataget("Gp1_shoplan_content4"));
                local_datasave("plan_id_choice", local_dataget("Gp1_shoplan4_id"));
                local_datasave("period_choice", local_dataget("Gp1_shoplan_peri4"));
                local_datasave("pay_method_price_choice", local_dataget("Gp1_shoplan_price4"));
            }
            if (group_flg == 2)
            {
                Richbox.AppendText(local_dataget("Gp2_shoplan_content4"));
                local_datasave("plan_id_choice", local_dataget("Gp2_shoplan4_id"));
                local_datasave("period_choice", local_dataget("Gp2_shoplan_peri4"));
                local_datasave("pay_method_price_choice", local_dataget("Gp2_shoplan_price4"));
            }
            if (group_flg == 3)
            {
                Richbox.AppendText(local_dataget("Gp3_shoplan_content4"));
                local_datasave("plan_id_choice", local_dataget("Gp3_shoplan4_id"));
                local_datasave("period_choice", local_dataget("Gp3_shoplan_peri4"));
                local_datasave("pay_method_price_choice", local_dataget("Gp3_shoplan_price4"));
            }
            if (group_flg == 4)
            {
                Richbox.AppendText(local_dataget("Gp4_shoplan_content4"));
                local_datasave("plan_id_choice", local_dataget("Gp4_shoplan4_id"));
                local_datasave("period_choice", local_dataget("Gp4_shoplan_peri4"));
                local_datasave("pay_method_price_choice", local_dataget("Gp4_shoplan_price4"));
            }
            rich_init();
        }
        /// <summary>
        /// Makes the four checkboxes act as one exclusive choice. The other three are unchecked,
        /// and slot 1's stored id, payment and icon values are copied into the pay_method_*_choice
        /// keys.
        /// </summary>
        private void CheckBox1_Checked(object sender, RoutedEventArgs e)
        {
            // Assigning true again doesn't raise Checked a second time, since the value doesn't
            // change; only the other three boxes change state.
            CheckBox1.IsChecked = true;
            CheckBox2.IsChecked = false;
            CheckBox3.IsChecked = false;
            CheckBox4.IsChecked = false;

            local_datasave("pay_method_id_choice", local_dataget("pay_method_id1"));
            local_datasave("pay_method_payment_choice", local_dataget("pay_method_payment1"));
            local_datasave("pay_method_icon_choice", local_dataget("pay_method_icon1"));
        }
         
        /// <summary>
        /// Slot 2 version of CheckBox1_Checked, copying pay_method_id2, pay_method_payment2 and
        /// pay_method_icon2 into the choice keys.
        /// </summary>
        private void CheckBox2_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox1.IsChecked = false;
            CheckBox2.IsChecked = true;
            CheckBox3.IsChecked = false;
            CheckBox4.IsChecked = false;

            local_datasave("pay_method_id_choice", local_dataget("pay_method_id2"));
            local_datasave("pay_method_payment_choice", local_dataget("pay_method_payment2"));
            local_datasave("pay_method_icon_choice", local_dataget("pay_method_icon2"));
        }

        /// <summary>
        /// Slot 3 version, copying pay_method_id3, pay_method_payment3 and pay_method_icon3 into
        /// the choice keys.
        /// </summary>
        private void CheckBox3_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox1.IsChecked = false;
            CheckBox2.IsChecked = false;
            CheckBox3.IsChecked = true;
            CheckBox4.IsChecked = false;

            local_datasave("pay_method_id_choice", local_dataget("pay_method_id3"));
            local_datasave("pay_method_payment_choice", local_dataget("pay_method_payment3"));
            local_datasave("pay_method_icon_choice", local_dataget("pay_method_icon3"));
        }

        /// <summary>
        /// Slot 4 version, copying pay_method_id4, pay_method_payment4 and pay_method_icon4 into
        /// the choice keys.
        /// </summary>
        private void CheckBox4_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox1.IsChecked = false;
            CheckBox2.IsChecked = false;
            CheckBox3.IsChecked = false;
            CheckBox4.IsChecked = true;

            local_datasave("pay_method_id_choice", local_dataget("pay_method_id4"));
            local_datasave("pay_method_payment_choice", local_dataget("pay_method_payment4"));
            local_datasave("pay_method_icon_choice", local_dataget("pay_method_icon4"));
        }

        #region
        private void mousecaptured(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Puts the plain pay-now image back on button_paynow. It pairs with the mousecaptured
        /// overload below, which shows the selected image, so the button switches between the two
        /// images as these handlers fire.
        /// </summary>
        private void losemousecaptured(object sender, MouseEventArgs e)
        {
            BitmapImage logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\icon_paynow.png", UriKind.RelativeOrAbsolute));
            button_paynow.Source = logo;
        }
        private void mousecaptured(object sender, MouseEventArgs e)
        {
            BitmapImage logo = new BitmapImage(new Uri(@"{0}..\..\..\..\Views\icon_paynow_selected.png", UriKind.RelativeOrAbsolute));
            button_paynow.Source = logo;
        }
        #endregion
        /// <summary>
        /// When googlecheck_flg is 1, the board_addr value is opened through the shell instead of
        /// showing the registration dialog. UseShellExecute lets the operating system hand the
        /// address to its default handler.
        /// </summary>
        private void button_creatform_Click(object sender, RoutedEventArgs e)
        {
            if (googlecheck_flg == 1)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(board_addr) { UseShellExecute = true });
            }
            else
            {
                creatregistform();
            }
        }

        /// <summary>
        /// Shows the pregist dialog modally. ShowDialog returns bool?, and the "is true" test
        /// treats both false and null as a cancelled dialog.
        /// </summary>
        public void creatregistform()
        {
            var fr = new pregist();
            if (fr.ShowDialog() is true)
            {
                // The confirmation is shown from a new thread after a one-second wait, so
                // start_init below runs at once on the UI thread without waiting for it.
                ThreadStart threadStart = new ThreadStart(delegate
                {
                    //Work
                    messageshowregist();
                });

                Console.WriteLine("Create the main thread");
                //Operating thread object
                Thread thread = new Thread(threadStart);
                thread.Start();
                // Runs while the background thread is still sleeping; the two are not
                // synchronized.
                start_init();
            }
        }
        /// <summary>
        /// Login counterpart of creatregistform, with the same dialog check and thread start. Its
        /// thread runs messageshow, which only sleeps, so the visible effect of a successful login
        /// is start_init.
        /// </summary>
        public void creatloginform()
        {
            var fr = new plogin();
            if (fr.ShowDialog() is true)
            {
                ThreadStart threadStart = new ThreadStart(delegate
                {
                    //Work
                    messageshow();
                });

                Console.WriteLine("Create the main thread");
                //Operating thread object
                Thread thread = new Thread(threadStart);
                thread.Start();
                start_init();
            }
        }
        public void vip_default_pic_show()
        {
            if ("true" == local_dataget("login_state"))
            {
            }
        }
        public void messageshowregist()
        {
            // Runs on the thread started by creatregistform; the one-second sleep delays the
            // confirmation box relative to start_init.
            Thread.Sleep(1000);
            MessageBox.Show("注册成功 请登录");
        }
        public void messageshow()
        {
            Thread.Sleep(1000);
        }
        public void creatgoogleform()
        {
            // Shows the google dialog modally and blocks the caller until it closes.
            var fr = new google();
            if (fr.ShowDialog() is true)
            {

            }
        }

        /// <summary>
        /// A logged-out user gets the login dialog and the click ends there even if login succeeds,
        /// so a second click is needed to order. Otherwise a notice is scheduled on another thread
        /// and the order sequence runs on the UI thread. That sequence cancels any order
        /// get_order_list reports, creates a new order, then checks it out, stopping with a message
        /// box at the first failure.
        /// </summary>
        private void button_paynow_click(object sender, MouseButtonEventArgs e)
        {
            if ("true" != local_dataget("login_state"))
            {
                creatloginform();
                return;
            }

            ThreadStart threadStart = new ThreadStart(delegate
            {
                //Work
                messhow();
            });

            Console.WriteLine("Create the main thread");
            //Operating thread object
            Thread thread = new Thread(threadStart);
            // The thread's notice appears about a second later, independent of how long the order
            // calls below take.
            thread.Start();
            // A true result leads to cancel_order before a new order is created; the result of
            // cancel_order is not checked.
            if (get_order_list())
            {
                cancel_order();
            }
            // Each failure returns before later steps run, so checkout_order is reached only after
            // creat_order succeeds.
            if (!creat_order())
            {
                MessageBox.Show("生成订单失败 请重试");
                return;
            }
            if (!checkout_order())
            {
                MessageBox.Show("同步订单失败 请重试");
                return;
            }
        }

        /// <summary>
        /// Body of the pay-now thread: waits one second, then shows the order-in-progress notice.
        /// </summary>
        private void messhow()
        {
            Thread.Sleep(1000);
            MessageBox.Show("正在生成订单 请稍后" );
        }

        /// <summary>
        /// Blocks the calling thread for about four seconds, in one-second steps, and does nothing
        /// else.
        /// </summary>
        private void payment_state_show()
        {
            Thread.Sleep(1000);
            Thread.Sleep(1000);
            Thread.Sleep(1000);
            Thread.Sleep(1000);
        }


        private void icon_login_click(object sender, MouseButtonEventArgs e)
        {
            creatloginform();
        }

        private void icon_regist_click(object sender, MouseButtonEventArgs e)
        {
            creatregistform();
        }

        /// <summary>
        /// Checks the free-use allowance by comparing days since install_day with a limit.
        /// Logged-out users are held to free_days_visitor, and logged-in users to free_days_visitor
        /// plus free_days_Registered. When the allowance is exceeded it shows the login dialog or a
        /// purchase message and returns; within the allowance it falls through with no further
        /// action here.
        /// </summary>
        private void button_run_Click(object sender, RoutedEventArgs e)
        {
            string login_flg = local_dataget("login_state");

            // Round-tripping through ToShortDateString drops the time of day, so with a date-only
            // install_day the difference is a whole number of days. Both parses use the current
            // culture, and an empty or malformed install_day makes DateTime.Parse throw
            // FormatException.
            DateTime now_day = DateTime.Parse(DateTime.Now.ToShortDateString());
            DateTime install_day =DateTime.Parse(local_dataget("install_day"));
            TimeSpan sp = now_day.Subtract(install_day);
            double free_day_cnt = sp.TotalDays;
            if ("true" != login_flg)
            {
                // The comparison is strict: with free_days_visitor = 7, day 7 after install passes
                // and day 8 shows the login dialog.
                if (int.Parse(local_dataget("free_days_visitor")) < free_day_cnt)
                {
                    creatloginform();
                    return;
                }
            }
            else
            {
                // Example: visitor 7 plus registered 14 gives 21 days, so day 21 passes and day 22
                // shows the purchase message.
                if ((int.Parse(local_dataget("free_days_Registered")) + int.Parse(local_dataget("free_days_visitor"))) < free_day_cnt)
                {
                    MessageBox.Show("请购买套餐 享受vip线路");
                    return;
                }
            }
        }

        /// <summary>
        /// Converts a System.Drawing bitmap to a WPF BitmapImage by encoding it as PNG into memory
        /// and decoding that stream.
        /// </summary>
        public BitmapImage ToBitmapImage(Bitmap ImageOriginal)
        {
            BitmapImage bitmapimage = new BitmapImage();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmapimage.BeginInit();
                ImageOriginal.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                bitmapimage.StreamSource = memoryStream;
                // OnLoad makes EndInit decode the whole stream immediately. This is needed because
                // the MemoryStream is disposed when the using block ends, and the image must not
                // read from it later.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                bitmapimage.Freeze();
            }
            return bitmapimage;
        }

        /// <summary>
        /// Returns false when the cs_bkneed setting equals a fixed marker string, and true
        /// otherwise, in which case the setting's own value becomes client_bcurl. In the false
        /// case, a one-time setup runs only on the first call, guarded by isbackstageneed_run_flg.
        /// </summary>
        public bool isbackstageneed()
        {
            string bkneed_flg = cs_dataget("cs_bkneed");
            if (string.Compare(bkneed_flg, "wobuxuyaohoutai") == 0)
            { 
                if (isbackstageneed_run_flg == 0)
                {
                    // Setting the flag first makes later calls skip this block, so DecodeText is
                    // applied to client_bcurl once and never to an already converted value.
                    isbackstageneed_run_flg = 1;
                    client_bcurl = DecodeText(client_bcurl);
                    channel_name = cs_dataget("cs_channel_name");
                    // Only a board address longer than five characters replaces board_addr and is
                    // saved locally; shorter values, including empty, leave the current board_addr
                    // in place.
                    if (config_BoardUrl_read().Length > 5)
                    {
                        board_addr = config_BoardUrl_read();
                        local_datasave("board_addr", board_addr);
                    }
                }
                return false;
            }
            
            // Any other value takes this path, including empty; a null setting also does, since
            // string.Compare orders null before every string.
            client_bcurl = bkneed_flg;
            return true;
        }


        /// <summary>
        /// Thin wrapper that reads the cs_board_addr setting. isbackstageneed calls it twice, and
        /// each call reads the setting again.
        /// </summary>
        public string config_BoardUrl_read()
        {
            return cs_dataget("cs_board_addr");
        }
        /// <summary>
        /// Reads the cs_word setting through the same cs_dataget lookup.
        /// </summary>
        public string config_word_read()
        {
            return cs_dataget("cs_word");
        }
  
        #endregion
    }
}
