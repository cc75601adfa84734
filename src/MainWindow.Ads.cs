/*
 * Sets up and drives parts of the main window: it hides the pay, picture and share panels at
 * start, drags and hides the window, switches to free-line mode, and shows advert images with
 * their click targets. The advert flow has two stages. First, pshow picks a display routine from
 * the stored "aaa" value; mainpic or UpdateMobilePictures then read up to three image addresses,
 * show them in AdImage, clad and clad2, and use local_datasave to record which source ("pc1",
 * "pc2" or "pcm") each slot holds under "adm", "adc1" and "adc2". Second, the click handlers read
 * those slot keys back and open the matching address through the shell, so a picture method must
 * run first for a click to follow the current images. The file also holds DES helpers that convert
 * text to and from an uppercase hex string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ReactiveUI;
using talreDex.ViewModels;

namespace talreDex.Views
{
    public partial class MainWindow : ReactiveWindow<MainWindowViewModel>
    {
        /// <summary>
        /// Puts the pay and picture canvases at their start offsets and collapses every panel the
        /// window does not show at first, including the list and the share controls.
        /// </summary>
        private void pageui_init()
        {
            // Thickness is a struct, so assigning it to Margin stores a copy. Changing mgrid
            // afterwards leaves canvas_pay at Left 35 while canvas_pic gets Left 30, with the same
            // Top 30, Right -290 and Bottom 30.
            var mgrid = new Thickness();
            mgrid.Left = 35;
            mgrid.Top = 30;
            mgrid.Right = -290;
            mgrid.Bottom = 30;
            canvas_pay.Margin = mgrid;
            mgrid.Left = 30;
            canvas_pic.Margin = mgrid;

            //整个支付画面隐藏掉
            canvas_pay.Visibility = Visibility.Collapsed;
            gclose.Visibility = Visibility.Collapsed;
            button_text_list.Visibility = Visibility.Collapsed;
            lstProfiles.Visibility = Visibility.Collapsed;

            // The profile list keeps its scrolling behaviour, but neither scroll bar is drawn.
            lstProfiles.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            lstProfiles.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            page_share.Visibility = Visibility.Collapsed;
            page_share_text.Visibility = Visibility.Collapsed;


            canvas_pic.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Sends the test button's action to button_speedtest through PerformClick, so the
        /// speed-test button's own Click handlers run as if the user had pressed it.
        /// </summary>
        private void button_test_Click(object sender, RoutedEventArgs e)
        {
            PerformClick(button_speedtest);
        }

        /// <summary>
        /// DES-encrypts text and returns two uppercase hex digits per cipher byte. The ASCII bytes
        /// of sKey serve as both key and IV, so DES needs sKey to be exactly 8 ASCII characters, or
        /// the Key assignment throws. Because of block padding, any input of up to 7 bytes gives 8
        /// cipher bytes, which is 16 hex characters.
        /// </summary>
        public static string DESEncrypt(string pToEncrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Text becomes bytes through Encoding.Default, and DESDecrypt turns bytes back into
            // text with the same encoding; both ends must therefore run with the same default
            // encoding for non-ASCII text to survive the round trip.
            byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
            //建立加密对象的密钥和偏移量，使用ASCII编码将string转换为byte[]
            des.Key = Encoding.ASCII.GetBytes(sKey);
            // The IV is set from the same key bytes, so the same plaintext and key always give the
            // same hex output.
            des.IV = Encoding.ASCII.GetBytes(sKey);
            //实例化内存流对象
            MemoryStream ms = new MemoryStream();
            //使用内存流实例化加密流对象
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            //向加密流中写入数据
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the last padded block into ms; without it, ms.ToArray would
            // miss the final 8 bytes.
            cs.FlushFinalBlock();
            //创建返回字符串
            StringBuilder ret = new StringBuilder();
            // Each byte is formatted with "X2", so a byte of 10 becomes "0A" and the output length
            // is always twice the cipher length.
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }
        /// <summary>
        /// Reverses DESEncrypt by parsing the hex string in pairs, decrypting with the same
        /// 8-character key used as key and IV, and decoding the bytes with Encoding.Default.
        /// </summary>
        public static string DESDecrypt(string pToDecrypt, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Integer division sizes the array, so a trailing odd hex digit is ignored; for
            // example, "0A1" gives one byte, 10.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                // Convert.ToInt32 with base 16 accepts upper or lower case digits and throws
                // FormatException on any non-hex pair.
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            //建立加密对象的密钥和偏移量
            des.Key = Encoding.ASCII.GetBytes(sKey); //必须将byte[]转换成ASCII编码
            des.IV = Encoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();

            // FlushFinalBlock above strips the padding, so only the original bytes are decoded. A
            // wrong key or damaged input usually fails there with a CryptographicException.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        /// <summary>
        /// Hides the window instead of closing it, so the window object and its state stay alive
        /// and can be shown again.
        /// </summary>
        private void icon_close_click(object sender, MouseButtonEventArgs e)
        {

            this.Hide();
        }

        /// <summary>
        /// Window drag on the left button. WPF's DragMove throws unless the left button is down,
        /// and the check before the call keeps it from running on plain mouse moves.
        /// </summary>
        private void Move_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // 鼠标左键按下拉动窗口
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Writes the current first_flg value to the console each time the window is activated.
        /// </summary>
        private void window_activated(object sender, EventArgs e)
        {
            System.Console.Write(first_flg);
        }
        /// <summary>
        /// Fires a button's Click through the UI Automation Invoke pattern, which runs the same
        /// handlers and command as a real press. If the peer offers no Invoke provider, nothing
        /// happens.
        /// </summary>
        public void PerformClick(Button button)
        {
            AutomationPeer peer = new ButtonAutomationPeer(button);
            IInvokeProvider provider =
                peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            if (provider != null) provider.Invoke();
        }



        /// <summary>
        /// Writes first_flg to the console when this handler is raised.
        /// </summary>
        private void back_run(object sender, EventArgs e)
        {
            System.Console.Write(first_flg);
        }

        /// <summary>
        /// On content render, moves first_flg from 0 to 1; any other value is left as it is before
        /// being written to the console.
        /// </summary>
        private void window_contentrendered(object sender, EventArgs e)
        {
            if (first_flg == 0) { first_flg = 1; }
            System.Console.Write(first_flg);
        }
        /// <summary>
        /// Shifts every character down by 23, wrapping low codes up by 100. For example, 'x' (120)
        /// becomes 'a' (97), and a code of 22 becomes 122. Strings shorter than five characters
        /// return "" at once, which mainpic treats as "no image".
        /// </summary>
        private string DecodeText(string text)
        {

            if (text.Length < 5) { return ""; }
            string result = "";
            foreach (var s in text)
            {

                int i = s;

                // Codes above 23 just lose 23; codes of 23 or less go to (i - 23) + 123, which is
                // i + 100.
                if (i > 23)
                {
                    i = i - 23;

                }
                else
                {
                    // Convert.ToChar throws OverflowException if the result is negative, which
                    // cannot happen here because the smallest result is 100.
                    i = (i - 23) + 123;

                }
                result = result + Convert.ToChar(i);
            }
            return result;
        }
        /// <summary>
        /// Shifts every character up by 23 below code 100, and down by 100 from 100 upward. For
        /// example, 'a' (97) becomes 'x' (120) and 'd' (100) becomes code 0. DecodeText maps these
        /// back for input codes 1 to 122.
        /// </summary>
        private string EncodeText(string text)
        {
            string result = "";
            foreach (var s in text)
            {

                int i = s;

                if (i < 100)
                {
                    i = i + 23;
                }
                else
                {
                    // (i + 23) - 123 is i - 100, so codes below 100 here would go negative; that
                    // branch only runs for codes of 100 or more.
                    i = (i + 23) - 123;
                }
                result = result + Convert.ToChar(i);
            }
            return result;
        }



        /// <summary>
        /// Bolds the free-line button, greys the VIP button and sets vip_or_free_mode to "free".
        /// </summary>
        private void button_freeline_Click(object sender, RoutedEventArgs e)
        {
            button_freeline.FontWeight = FontWeights.UltraBold;
            button_vipline.FontWeight = FontWeights.Normal;
            button_freeline.Foreground = new SolidColorBrush(Colors.White);
            button_vipline.Foreground = new SolidColorBrush(Colors.Gray);
            // The mode is set before vip_default_pic_show runs, so anything that call reads from
            // vip_or_free_mode already sees "free".
            vip_or_free_mode = "free";
            vip_default_pic_show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute = true lets the shell open customer_service with its default
            // handler, such as a browser for a URL; without it the string would be started as an
            // executable path.
            System.Diagnostics.Process.Start(new ProcessStartInfo(customer_service) { UseShellExecute = true });
        }
        /// <summary>
        /// Opens the link for the main advert image. The source recorded under "adm" by mainpic or
        /// UpdateMobilePictures picks one of three addresses; if the value is none of "pc1", "pc2"
        /// or "pcm", nothing opens.
        /// </summary>
        private void main_ad_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adm") == "pc1")
            {
                // Stored addresses keep '&' as '|', so it is turned back before launch; a stored
                // "a?x=1|y=2" opens as "a?x=1&y=2".
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adm") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adm") == "pcm")
            {
                // The "pcm" address is kept escaped and shifted, so it goes through UnEscape and
                // then DecodeText. A decoded value under five characters gives "", which makes the
                // shell launch fail.
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Same lookup as main_ad_click, but it reads the "adc1" slot, which belongs to the second
        /// image, clad.
        /// </summary>
        private void client_ad_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc1") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc1") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc1") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Reads the "adc2" slot, which mainpic and UpdateMobilePictures write only when all three
        /// image addresses are present. Otherwise the slot keeps whatever value it held before.
        /// </summary>
        private void client_ad2_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }





        /// <summary>
        /// Runs quit_action_fresh, then start_init, then vip_default_pic_show, in that order.
        /// </summary>
        private void icon_quit_Click_1(object sender, RoutedEventArgs e)
        {
            quit_action_fresh();
            start_init();
            vip_default_pic_show();
        }
        /// <summary>
        /// Like the handlers after it down to ad_click, this one resolves the "adc2" slot
        /// regardless of its own name, so each of them opens the same target as client_ad2_click.
        /// </summary>
        private void main_click3(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Same "adc2" lookup; the blank lines inside the signature have no effect.
        /// </summary>
        private void pic_click3(object sender, MouseButtonEventArgs e)

        {

            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        private void clientad_click3(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Uses "adc2" as well, not "adc1", so clicking this element follows the third image's
        /// source.
        /// </summary>
        private void clientad_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        private void clientad_click2(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        private void llimg_click2(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Same "adc2" lookup; the three checks cannot both match, because the slot holds a single
        /// value.
        /// </summary>
        private void cc_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        private void icon_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Same "adc2" lookup as the other picture handlers.
        /// </summary>
        private void picture_click(object sender, MouseButtonEventArgs e)

        {

            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        private void mobile_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }
        /// <summary>
        /// Last of the "adc2" handlers; if that slot was never saved, none of the three branches
        /// runs.
        /// </summary>
        private void ad_click(object sender, MouseButtonEventArgs e)
        {
            if (local_dataget("adc2") == "pc1")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc1_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pc2")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(local_dataget("pc2_client_address").Replace("|", "&")) { UseShellExecute = true });
            }
            if (local_dataget("adc2") == "pcm")
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(DecodeText(UnEscape(local_dataget("cdul")))) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Chooses the picture routine from the stored "aaa" value. Each if is tested on its own,
        /// so every matching line runs in order, and a value with no match runs nothing.
        /// </summary>
        private void pshow()
        {
            var page = local_dataget("aaa");
            // "main1" and "main9" both run mainpic.
            if (page == "main1") { mainpic(); }
            if (page == "main2") { UpdateMobilePictures(); }
            if (page == "main3") { backpic(); }
            if (page == "main4") { picshow(); }
            if (page == "main5") { ccshow(); }
            if (page == "main6") { mshow(); }
            if (page == "main7") { ShowClientPictures(); }
            if (page == "kkk") { ShowClientImagesV1(); }
            if (page == "main9") { mainpic(); }
            if (page == "c2") { ShowThreeClientImagesPass4(); }
            // "c" matches three lines, so ShowThreeClientImagesPass5, Pass7 and Pass1 run one
            // after another, in that order.
            if (page == "c") { ShowThreeClientImagesPass5(); }
            if (page == "c4") { picshow(); }
            // "c5" runs ShowThreeClientImagesPass6, then ShowThreeClientImagesPass3 twice, further
            // down.
            if (page == "c5") { ShowThreeClientImagesPass6(); }
            // "c6" runs mshow, then ShowThreeClientImagesPass2, then ShowClientImagesV2.
            if (page == "c6") { mshow(); }
            if (page == "c") { ShowThreeClientImagesPass7(); }
            if (page == "c5") { ShowThreeClientImagesPass3(); }
            if (page == "c6") { ShowThreeClientImagesPass2(); }
            if (page == "c") { ShowThreeClientImagesPass1(); }
            if (page == "c5") { ShowThreeClientImagesPass3(); }
            if (page == "c6") { ShowClientImagesV2(); }
            if (page == "cc") { LoadClientPictures(); }
            if (page == "cac") { RefreshClientPictures(); }
        }
        /// <summary>
        /// Fills the three advert slots from up to three image sources and records, for each slot,
        /// which source it holds, so that the click handlers can open the matching address. The
        /// eight emptiness combinations of ad1, ad3 and ad6 are mutually exclusive, so exactly one
        /// branch runs.
        /// </summary>
        private void mainpic()
        {
            string ad1;
            ad1 = local_dataget("pc1_client_pic").Replace("|", "&");
            string ad3;
            ad3 = local_dataget("pc2_client_pic").Replace("|", "&");
            string ad6;
            // The "pcm" image address is kept escaped and shifted like its link. An empty stored
            // value decodes to "" because DecodeText returns "" for short input.
            ad6 = DecodeText(UnEscape(local_dataget("cdpul")));

            // The share controls are shown whenever at least one image exists and hidden only when
            // all three are empty; UpdateMobilePictures leaves them untouched.
            if (ad1 == "" && ad3 == "" && ad6 == "")
            {
                AdImage.Visibility = Visibility.Collapsed;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
                page_share.Visibility = Visibility.Collapsed;
                page_share_text.Visibility = Visibility.Collapsed;
            }
            else
            {
                page_share.Visibility = Visibility.Visible;
                page_share_text.Visibility = Visibility.Visible;
            }
            // Sources fill the slots in a fixed priority, pc1 then pc2 then pcm. The first
            // non-empty one goes to AdImage ("adm"), the next to clad ("adc1") and the third to
            // clad2 ("adc2").
            if (ad1 != "" && ad3 == "" && ad6 == "")
            {
                local_datasave("adm", "pc1");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 == "" && ad3 != "" && ad6 == "")
            {
                local_datasave("adm", "pc2");
                var mainpic = new BitmapImage(
                   new Uri(ad3, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            // Worked case: with ad1 and ad3 set and ad6 empty, "adm" becomes "pc1" and "adc1"
            // becomes "pc2". AdImage shows ad1 and clad shows ad3, while clad2 stays collapsed and
            // its slot key is not written.
            if (ad1 != "" && ad3 != "" && ad6 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                mainpic = new BitmapImage(
                  new Uri(ad3, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 == "" && ad3 == "" && ad6 != "")
            {
                local_datasave("adm", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            // With ad1 and ad6 set, pcm moves up into clad, so "adc1" holds "pcm" and
            // client_ad_click opens the decoded "cdul" address.
            if (ad1 != "" && ad3 == "" && ad6 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 == "" && ad3 != "" && ad6 != "")
            {
                local_datasave("adm", "pc2");
                local_datasave("adc1", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad3, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Collapsed;
            }
            // Only this case writes "adc2", so the handlers that read it follow the current images
            // only when all three sources are present.
            if (ad1 != "" && ad3 != "" && ad6 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                // BitmapImage starts loading from the Uri when it is built; RelativeOrAbsolute
                // accepts both full URLs and relative paths.
                local_datasave("adc2", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad3, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                clad2.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Works like mainpic, with the same priority order and the same slot keys, but it does not
        /// change the visibility of page_share or page_share_text.
        /// </summary>
        private void UpdateMobilePictures()
        {
            string ad1;
            ad1 = local_dataget("pc1_client_pic").Replace("|", "&");
            string ad3;
            ad3 = local_dataget("pc2_client_pic").Replace("|", "&");
            string ad6;
            ad6 = DecodeText(UnEscape(local_dataget("cdpul")));

            // When all three sources are empty, the three images are hidden but no slot key is
            // written, so earlier "adm", "adc1" and "adc2" values stay in place for the click
            // handlers.
            if (ad1 == "" && ad3 == "" && ad6 == "")
            {
                AdImage.Visibility = Visibility.Collapsed;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            // The first non-empty source, in the order pc1, pc2, pcm, goes to AdImage and is
            // recorded under "adm".
            if (ad1 != "" && ad3 == "" && ad6 == "")
            {
                local_datasave("adm", "pc1");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 == "" && ad3 != "" && ad6 == "")
            {
                local_datasave("adm", "pc2");
                var mainpic = new BitmapImage(
                   new Uri(ad3, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 != "" && ad3 != "" && ad6 == "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                mainpic = new BitmapImage(
                  new Uri(ad3, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 == "" && ad3 == "" && ad6 != "")
            {
                local_datasave("adm", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Collapsed;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 != "" && ad3 == "" && ad6 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Collapsed;
            }
            if (ad1 == "" && ad3 != "" && ad6 != "")
            {
                local_datasave("adm", "pc2");
                local_datasave("adc1", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad3, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Collapsed;
            }
            // With all three sources present, AdImage, clad and clad2 show ad1, ad3 and ad6, and
            // "adm", "adc1" and "adc2" are saved as "pc1", "pc2" and "pcm".
            if (ad1 != "" && ad3 != "" && ad6 != "")
            {
                local_datasave("adm", "pc1");
                local_datasave("adc1", "pc2");
                local_datasave("adc2", "pcm");
                var mainpic = new BitmapImage(
                   new Uri(ad1, UriKind.RelativeOrAbsolute));
                AdImage.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad3, UriKind.RelativeOrAbsolute));
                clad.Source = mainpic;
                mainpic = new BitmapImage(
                   new Uri(ad6, UriKind.RelativeOrAbsolute));
                clad2.Source = mainpic;
                AdImage.Visibility = Visibility.Visible;
                clad.Visibility = Visibility.Visible;
                clad2.Visibility = Visibility.Visible;
            }
        }
    }
}
