/*
 * Handles the main window's page switching and its two-state controls. The client picture slots
 * AdImage, clad and clad2 are filled from up to three stored picture addresses. Each slot that
 * gets filled is recorded through local_datasave under "adm", "adc1" and "adc2". The "vip" line
 * button, the list panel and the start/stop image are gated on the stored login_state and on the
 * length of Base64Subscription. The start image keeps its on/off state in run_flg and forwards the
 * action to button_run or button_stop with PerformClick. The page handlers show one view by
 * setting every shared element's Visibility explicitly.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReactiveUI;
using talreDex.ViewModels;

namespace talreDex.Views;

/// <summary>
///     Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
{
    /// <summary>
    /// Resets the four title markers so that only pic_title1 shows the selected image. It then lays
    /// out the client pictures. The three sources are the stored "pc1_client_pic" and
    /// "pc2_client_pic" values and a third value read from "cdpul" and passed through UnEscape and
    /// then DecodeText. The eight if blocks cover each empty/non-empty combination exactly once, so
    /// exactly one of them runs. Non-empty sources fill AdImage, then clad, then clad2, in the
    /// fixed priority pc1, pc2, third value. Slots left over are hidden.
    /// </summary>
    private void LoadClientPictures()
    {
        BitmapImage b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method_selected.png", UriKind.RelativeOrAbsolute));
        pic_title1.Source = b2;
        b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
        pic_title2.Source = b2;
        b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
        pic_title3.Source = b2;
        b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
        pic_title4.Source = b2;
        BitmapImage b1;

        // Stored addresses hold '|' where the URI needs '&', so the characters are swapped back
        // before any Uri is built; a value of "" stays "" and counts as absent.
        string pc1_client_pic = local_dataget("pc1_client_pic").Replace("|", "&");
        string pc2_client_pic = local_dataget("pc2_client_pic").Replace("|", "&");
        string pic_m1s = UnEscape(local_dataget("cdpul"));
        string pic_m2f = DecodeText(pic_m1s);

        // With no sources at all, all three slots are hidden and nothing is saved, so any
        // "adm"/"adc1"/"adc2" values from an earlier call are left as they were.
        if (pc1_client_pic == "" && pc2_client_pic == "" && pic_m2f == "")
        {
            AdImage.Visibility = Visibility.Hidden;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic != "" && pc2_client_pic == "" && pic_m2f == "")
        {
            local_datasave("adm", "pc1");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic == "" && pc2_client_pic != "" && pic_m2f == "")
        {
            local_datasave("adm", "pc2");
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        // Both stored addresses present: pc1 takes the main slot and pc2 moves to clad, so "adc1"
        // records "pc2" while clad2 stays hidden.
        if (pc1_client_pic != "" && pc2_client_pic != "" && pic_m2f == "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Hidden;
        }

        // Only the decoded third source is present, so it takes the main slot and is recorded as
        // "pcm" under "adm".
        if (pc1_client_pic == "" && pc2_client_pic == "" && pic_m2f != "")
        {
            local_datasave("adm", "pcm");
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic != "" && pc2_client_pic == "" && pic_m2f != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Hidden;
        }

        // Example: pc1 empty, pc2 and the third value set gives AdImage = pc2, clad = third value,
        // clad2 hidden, with adm = "pc2" and adc1 = "pcm" saved.
        if (pc1_client_pic == "" && pc2_client_pic != "" && pic_m2f != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Hidden;
        }

        // All three present: each slot is filled and each of the three keys is written, in slot
        // order.
        if (pc1_client_pic != "" && pc2_client_pic != "" && pic_m2f != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            clad2.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// Runs the same steps as LoadClientPictures, one for one: it resets the title markers,
    /// re-reads the three stored sources and reapplies the same eight-way slot assignment. A change
    /// to the slot rules has to be made in both methods to keep them in step.
    /// </summary>
    private void RefreshClientPictures()
    {
        BitmapImage b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method_selected.png", UriKind.RelativeOrAbsolute));
        pic_title1.Source = b2;
        b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
        pic_title2.Source = b2;
        b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
        pic_title3.Source = b2;
        b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\pic_method.png", UriKind.RelativeOrAbsolute));
        pic_title4.Source = b2;
        BitmapImage b1;

        string pc1_client_pic = local_dataget("pc1_client_pic").Replace("|", "&");
        string pc2_client_pic = local_dataget("pc2_client_pic").Replace("|", "&");
        string pic_m1s = UnEscape(local_dataget("cdpul"));
        string pic_m2f = DecodeText(pic_m1s);

        if (pc1_client_pic == "" && pc2_client_pic == "" && pic_m2f == "")
        {
            AdImage.Visibility = Visibility.Hidden;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic != "" && pc2_client_pic == "" && pic_m2f == "")
        {
            local_datasave("adm", "pc1");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic == "" && pc2_client_pic != "" && pic_m2f == "")
        {
            local_datasave("adm", "pc2");
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic != "" && pc2_client_pic != "" && pic_m2f == "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic == "" && pc2_client_pic == "" && pic_m2f != "")
        {
            local_datasave("adm", "pcm");
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Hidden;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic != "" && pc2_client_pic == "" && pic_m2f != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pcm");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic == "" && pc2_client_pic != "" && pic_m2f != "")
        {
            local_datasave("adm", "pc2");
            local_datasave("adc1", "pcm");
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Hidden;
        }

        if (pc1_client_pic != "" && pc2_client_pic != "" && pic_m2f != "")
        {
            local_datasave("adm", "pc1");
            local_datasave("adc1", "pc2");
            local_datasave("adc2", "pcm");
            b1 = new BitmapImage(new Uri(pc1_client_pic, UriKind.RelativeOrAbsolute));
            AdImage.Source = b1;
            b1 = new BitmapImage(new Uri(pc2_client_pic, UriKind.RelativeOrAbsolute));
            clad.Source = b1;
            b1 = new BitmapImage(new Uri(pic_m2f, UriKind.RelativeOrAbsolute));
            clad2.Source = b1;
            AdImage.Visibility = Visibility.Visible;
            clad.Visibility = Visibility.Visible;
            clad2.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// Brings the window back to the "vip" line by raising a click on button_vipline, so its
    /// styling, mode change, login check and default picture all run.
    /// </summary>
    private void closed_click(object sender, EventArgs e)
    {
        PerformClick(button_vipline);
    }

    /// <summary>
    /// Marks the "vip" line as active by bolding it and turning it white, while the other line
    /// button is set to normal weight and gray. It then sets vip_or_free_mode, which other code can
    /// read.
    /// </summary>
    private void button_vipline_Click(object sender, RoutedEventArgs e)
    {
        button_freeline.FontWeight = System.Windows.FontWeights.Normal;
        button_vipline.FontWeight = System.Windows.FontWeights.UltraBold;

        button_freeline.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Gray);
        button_vipline.Foreground = new SolidColorBrush(System.Windows.Media.Colors.White);
        vip_or_free_mode = "vip";

        // The login form is opened only when freeline_switch differs from the literal compared
        // here and the stored login_state is not exactly "true". In every case the method still
        // goes on to vip_default_pic_show.
        if (freeline_switch != "关闭" && "true" != local_dataget("login_state"))
        {
            creatloginform();
        }

        vip_default_pic_show();
    }

    private void node_choice_click(object sender, MouseButtonEventArgs e)
    {
    }

    private void txtRunningServerDisplay_click(object sender, MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Opens the profile list panel in place of block_run. It only does so after two guards pass,
    /// and each guard returns early. A missing login opens the login form. A Base64Subscription
    /// shorter than 10 characters shows a message box instead.
    /// </summary>
    private void button_choice_Click(object sender, RoutedEventArgs e)
    {
        if ("true" != local_dataget("login_state"))
        {
            creatloginform();
            return;
        }
        if (Base64Subscription.Length < 10)
        {
            System.Windows.MessageBox.Show("列表为空 请购买套餐");
            return;
        }
        block_run.Visibility = Visibility.Hidden;
        gclose.Visibility = Visibility.Visible;
        button_text_list.Visibility = Visibility.Visible;
        lstProfiles.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Toggles the running state through run_flg, after passing the same login and
    /// subscription-length guards as button_choice_Click. At 0 it sets 1, shows the purple image
    /// and clicks button_run. At 1 it sets 0, shows the black image and clicks button_stop. Any
    /// other value of run_flg leaves everything unchanged.
    /// </summary>
    private void button_start_click(object sender, MouseButtonEventArgs e)
    {
        if ("true" != local_dataget("login_state"))
        {
            creatloginform();
            return;
        }
        if (Base64Subscription.Length < 10)
        {
            System.Windows.MessageBox.Show("列表为空 请购买套餐");
            return;
        }
        if (run_flg == 0)
        {
            run_flg = 1;
            BitmapImage b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\purple_button.png", UriKind.RelativeOrAbsolute));
            button_start.Source = b2;
            PerformClick(button_run);
            // This return is needed because run_flg was just set to 1, and falling through would
            // match the next block and stop again right away.
            return;
        }

        if (run_flg == 1)
        {
            run_flg = 0;
            BitmapImage b2 = new BitmapImage(new Uri("{0}..\\..\\..\\..\\Views\\black_button.png", UriKind.RelativeOrAbsolute));
            button_start.Source = b2;
            PerformClick(button_stop);
        }
    }

    /// <summary>
    /// Reverses button_choice_Click by showing block_run again and hiding the close control, the
    /// list caption and lstProfiles.
    /// </summary>
    private void gclose_click(object sender, MouseButtonEventArgs e)
    {
        block_run.Visibility = Visibility.Visible;
        gclose.Visibility = Visibility.Hidden;
        button_text_list.Visibility = Visibility.Hidden;
        lstProfiles.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Shows the main page by making main_title and block_run visible and hiding the list, pay and
    /// picture elements. Since canvas_pay is assigned twice, the later assignment decides its
    /// state.
    /// </summary>
    private void page_main_click(object sender, MouseButtonEventArgs e)
    {
        canvas_pay.Visibility = Visibility.Hidden;
        gclose.Visibility = Visibility.Hidden;
        button_text_list.Visibility = Visibility.Hidden;
        lstProfiles.Visibility = Visibility.Hidden;
        main_title.Visibility = Visibility.Visible;
        block_run.Visibility = Visibility.Visible;
        canvas_pay.Visibility = Visibility.Hidden;
        canvas_pic.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Shows only canvas_pay and hides the main page and list elements. The final canvas_pay
    /// assignment to Visible overrides the Hidden set at the start.
    /// </summary>
    private void page_pay_click(object sender, MouseButtonEventArgs e)
    {
        canvas_pay.Visibility = Visibility.Hidden;
        gclose.Visibility = Visibility.Hidden;
        button_text_list.Visibility = Visibility.Hidden;
        lstProfiles.Visibility = Visibility.Hidden;
        main_title.Visibility = Visibility.Hidden;
        block_run.Visibility = Visibility.Hidden;
        canvas_pay.Visibility = Visibility.Visible;
        canvas_pic.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Shows only canvas_pic. Every other page and list element is set to Hidden, so coming from
    /// any page gives the same result.
    /// </summary>
    private void page_share_click(object sender, MouseButtonEventArgs e)
    {
        canvas_pay.Visibility = Visibility.Hidden;
        gclose.Visibility = Visibility.Hidden;
        button_text_list.Visibility = Visibility.Hidden;
        lstProfiles.Visibility = Visibility.Hidden;
        main_title.Visibility = Visibility.Hidden;
        block_run.Visibility = Visibility.Hidden;
        canvas_pay.Visibility = Visibility.Hidden;
        canvas_pic.Visibility = Visibility.Visible;
    }
    /// <summary>
    /// On mouse down, formMover.moveForm is given the handle returned by GetForegroundWindow, so
    /// the window it acts on is whichever one is in the foreground at that moment.
    /// </summary>
    private void Frm_mouse_down(object sender, MouseButtonEventArgs e)
    {
        formMover.moveForm(GetForegroundWindow());
    }
}
