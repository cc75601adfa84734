/*
 * Runs a registration dialog against a server whose base address is read from a local XML settings
 * file. Just after the dialog opens, a one-shot timer fetches the server's guest configuration and
 * writes its email-verification and reCAPTCHA flags into that file. If email verification is off,
 * the same step hides the email-code controls. The send-code and register buttons check the input
 * and then call the server directly. When reCAPTCHA is on and no token is stored, they instead
 * show an embedded browser page and record in state which action sendtoken should resume once the
 * page hands back a token. Every settings read or write reloads the XML file, and every HTTP call
 * goes through JsonSend.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using static System.Net.WebRequestMethods;
using System.Net;
using System.Windows.Threading;
using System.Security.Policy;

namespace talreDex.Views
{
    /// <summary>
    /// pregist.xaml 的交互逻辑
    /// </summary>
    public partial class pregist : Window
    {
        /// <summary>
        /// Holds both camelCase and snake_case forms of the two flags, so the response parses under
        /// either naming; every check treats the feature as on when either form equals "1".
        /// </summary>
        public class Data_guest_config
        {
            //emailVerify
            public string isEmailVerify { get; set; }
            public string is_email_verify { get; set; }
            public string isRecaptcha { get; set; }
            public string is_recaptcha { get; set; }
            public Data_guest_config data_guest_config { get; set; }

        }

        /// <summary>
        /// Wrapper for the guest config response; Newtonsoft matches property names
        /// case-insensitively, so Data binds a JSON "data" key.
        /// </summary>
        public class Data_guest
        {
            public Data_guest_config Data { get; set; }

        }

        public class Data_sendEmailVerify
        {
            /// <summary>
            /// Printed to the console on success; the success test itself uses data.
            /// </summary>
            public string message { get; set; }

            public string data { get; set; }

        }
        public class Data_userregist_message

        {
            /// <summary>
            /// A non-empty value counts as a successful registration and is stored as the
            /// authorization value that JsonSend sends on later requests.
            /// </summary>
            public string auth_data { get; set; }

            public string token { get; set; }

            public Data_userregist_message data_userregist_message { get; set; }
        }
        //成功
        public class Data_userregist
        {
            public string message { get; set; }
            /// <summary>
            /// When this object is missing from the response, reading Data.auth_data throws, and
            /// userregist falls through to the message-only parse.
            /// </summary>
            public Data_userregist_message Data { get; set; }

        }

        /// <summary>
        /// Second-chance parse in userregist, used to pull the server's message when no auth_data
        /// was returned.
        /// </summary>
        public class Data_userregist_onlymessage
        {
            public string message { get; set; }
        }
        /// <summary>
        /// Set to 1 once timer1_Tick has been attached; both button_veryfy_Click and sendtoken
        /// check it so the handler is added at most once, otherwise each extra subscription would
        /// count tik down again on every tick.
        /// </summary>
        private int flg = 0;

        private const int URLMON_OPTION_USERAGENT = 0x10000001;
        /// <summary>
        /// Names the action to resume after the reCAPTCHA page returns a token: "regist" or
        /// "veryfy", as compared in sendtoken.
        /// </summary>
        string? state = "";
        /// <summary>
        /// The user agent string passed in Button_Click_1 and webview_run is 18 characters, which
        /// is why 18 is given as the buffer length.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("urlmon.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]

        static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);
        //计时器计秒
        System.Windows.Threading.DispatcherTimer timer2 = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Drives the one-second countdown on the send-code button.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer1 = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Seconds left on the countdown; reset to 10 on each send-code click.
        /// </summary>
        int tik = 10;

        public pregist()
        {
            InitializeComponent();
            // These placeholder strings are compared literally in the Enter/Leave handlers and in
            // userregist, so changing one here means changing it there too.
            regist_emailaddr.Text = "请输入邮箱地址";
            regist_emailcode.Text = "请输入邮箱验证码";
            regist_password1.Text = "密码";
            regist_password2.Text = "确认密码";
            regist_invitecode.Text = "邀请码(选填)";
            button_veryfy.Content = "获取验证码";
            button_regist.Content = "注册";
            button_veryfy.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF217DB6"));
            // Stays hidden until a reCAPTCHA token is needed.
            webborwser.Visibility = Visibility.Hidden;

            // Fires once about 100 ms after construction (the tick stops the timer), so the
            // configuration fetch runs on the dispatcher after the constructor has returned.
            timer2.Interval = new TimeSpan(0, 0, 0, 0, 100);   //0.1秒执行一次Tick方法
            timer2.Tick += new EventHandler(timer2_Tick);
            timer2.Start();

        }

        /// <summary>
        /// Runs guest_config first so the flags read back below come from the server; if the fetch
        /// fails, whatever values are already in the file are used.
        /// </summary>
        private void timer2_Tick(object? sender, EventArgs e)
        {
            //加载配置并隐藏元素
            guest_config();
            if (local_dataget("isEmailVerify") != "1" && local_dataget("is_email_verify")!="1")
            {
                regist_emailcode.Visibility = Visibility.Hidden;
                button_veryfy.Visibility = Visibility.Hidden;

                // With the code field hidden, the email field moves to a top margin of 71 to take
                // its place.
                regist_emailaddr.Margin = new Thickness
                {
                    Left = 0,
                    Top = 71,
                    Right = 0,
                    Bottom = 0
                };
            }
            timer2.Stop();
        }






        /// <summary>
        /// Each check writes its own message to rtips and returns, so only the first failure is
        /// shown; an untouched field fails because its placeholder (for example the two-character
        /// password hint) is not a valid email or is shorter than 8.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if(!email_format_check(regist_emailaddr.Text)) { return; }
            if(!password_format_check(regist_password1.Text)) { return; }
            if (!password_format_check(regist_password2.Text)) { return; }
            if (regist_password1.Text != regist_password2.Text) 
            {
                rtips.Text = "两次输入密码不一致";
                return ; 
            }

            //执行google验证
            if (local_dataget("isRecaptcha") == "1"||local_dataget("is_recaptcha") == "1")
            {
         
                // No stored token means the user must first pass the reCAPTCHA page; sendtoken
                // then calls userregist because state is "regist".
                if (local_dataget("googletocken") == "")
                {
                    webborwser.Visibility = Visibility.Visible;
                    state = "regist";
                    webview_run();
                    return;
                }
                else 
                {
                    if (userregist())
                    {
                        // Setting DialogResult on a dialog window closes it and reports success to
                        // the caller.
                        this.DialogResult = true;
                    }
                }

            }
            else 
            {
                if (userregist())
                {
                    this.DialogResult = true;
                }
            }


        }

        /// <summary>
        /// Only length is checked: "abcdefgh" passes, while "abc1234" (7 characters) fails.
        /// </summary>
        public bool password_format_check(string password) 
        {
            if (password.Length < 8)
            {
                rtips.Text = "密码不能小于8位";
                return false;
            }
            return true;
        }

        public bool email_format_check(string email) 
        {
            // Needs word characters, an @, a domain and a dotted suffix: "a.b@mail-x.com" matches,
            // "a@b" fails for lack of a dot after the domain.
            Regex reg = new Regex("^(\\w)+(\\.\\w+)*@(\\w)+([-.]\\w+)*\\.\\w+$");
            if (reg.IsMatch(email))
            {
                return true;
            }
            rtips.Text = "邮箱格式不正确";
            return false;
        }



        /// <summary>
        /// Each field has an Enter/Leave pair: Enter clears the placeholder if it is still shown,
        /// and Leave puts it back when the field is left empty; both reset the border to white.
        /// </summary>
        private void Regist_invitecode_Leave(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(regist_invitecode.Text))
            {
                regist_invitecode.Text = "邀请码(选填)";
            }
            //还原色
            regist_invitecode.BorderBrush = Brushes.White;
        }

        /// <summary>
        /// Clears only the exact placeholder text, so any real input is kept when the field is
        /// focused again.
        /// </summary>
        private void Regist_invitecode_Enter(object sender, RoutedEventArgs e)
        {
            if (regist_invitecode.Text == "邀请码(选填)")
            {
                regist_invitecode.Text = "";

            }
            regist_invitecode.BorderBrush = Brushes.White;
        }

        /// <summary>
        /// Restores the placeholder only on a truly empty field; spaces count as input.
        /// </summary>
        private void Regist_password2_Leave(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(regist_password2.Text))
            {
                regist_password2.Text = "确认密码";
            }
            //还原色
            regist_password2.BorderBrush = Brushes.White;
        }

        private void Regist_password2_Enter(object sender, RoutedEventArgs e)
        {
            if (regist_password2.Text == "确认密码")
            {
                regist_password2.Text = "";

            }
            regist_password2.BorderBrush = Brushes.White;
        }

        private void Regist_password1_Leave(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(regist_password1.Text))
            {
                regist_password1.Text = "密码";
            }
            //还原色
            regist_password1.BorderBrush = Brushes.White;
        }

        private void Regist_password1_Enter(object sender, RoutedEventArgs e)
        {
            if (regist_password1.Text == "密码")
            {
                regist_password1.Text = "";

            }
            regist_password1.BorderBrush = Brushes.White;
        }

        private void Regist_emailcode_Leave(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(regist_emailcode.Text))
            {
                regist_emailcode.Text = "请输入邮箱验证码";
            }
            //还原色
            regist_emailcode.BorderBrush = Brushes.White;
        }

        private void Regist_emailcode_Enter(object sender, RoutedEventArgs e)
        {
            if (regist_emailcode.Text == "请输入邮箱验证码")
            {
                regist_emailcode.Text = "";

            }
            regist_emailcode.BorderBrush = Brushes.White;

        }

        private void Regist_emailaddr_Leave(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(regist_emailaddr.Text))
            {
                regist_emailaddr.Text = "请输入邮箱地址";
            }
            //还原色
            regist_emailaddr.BorderBrush = Brushes.White;
        }

        private void Regist_emailaddr_Enter(object sender, RoutedEventArgs e)
        {
            if (regist_emailaddr.Text == "请输入邮箱地址")
            {
                regist_emailaddr.Text = "";

            }
            regist_emailaddr.BorderBrush = Brushes.White;

        }

        /// <summary>
        /// The countdown below starts whether the code was sent right away or the reCAPTCHA page
        /// was opened and is still waiting.
        /// </summary>
        private void button_veryfy_Click(object sender, RoutedEventArgs e)
        {
            if (!email_format_check(regist_emailaddr.Text)) { return; }
     
            //执行google验证
            if (local_dataget("isRecaptcha") == "1" || local_dataget("is_recaptcha") == "1")
            {

                if (local_dataget("googletocken") == "")
                {
                    webborwser.Visibility = Visibility.Visible;
                    state = "veryfy";
                    webview_run();
                }
                else 
                {
                    sendEmailVerify();
                }
            }
            else 
            {
                sendEmailVerify();
            }
            // The Tick handler is attached only the first time; later clicks just restart the
            // existing timer.
            if (flg == 0)
            {
                flg = 1;
                timer1.Interval = new TimeSpan(0, 0, 0, 1);   //1秒执行一次Tick方法
                timer1.Tick += new EventHandler(timer1_Tick);




            }


            timer1.Start();
            // Resetting after Start is fine because the first tick comes one second later.
            tik = 10;
        }

        //计数方法 用于控制按钮

        private void timer1_Tick(object? sender, EventArgs e)
        {
            // Trace from tik = 10: ticks 1 to 10 show "10S" down to "1S" while tik falls to 0.
            // Tick 11 briefly shows "0S", then restores the label, re-enables the button and
            // stops. The button is therefore disabled from the first tick until about 11 seconds
            // after the click.
            button_veryfy.Content = "      " + tik.ToString() + "S      ";
            if (tik > 0)
            {
                button_veryfy.IsEnabled = false;   //让“获取验证码”按钮不能点击
                tik--;

                button_veryfy.Background = new SolidColorBrush(System.Windows.Media.Colors.Gray);
            }
            else
            {

                button_veryfy.IsEnabled = true;
                button_veryfy.Content = "获取验证码";
                button_veryfy.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF217DB6"));
                timer1.Stop();

            }
        }



        //local_datasave 更新一条已有数据
        private void local_datasave(string data_name, string data_content)
        {
            // The path is relative to the working directory. Only existing elements under
            // /UserRecord/AliasRecord/AliasRecord are updated, so a name with no element there is
            // silently not saved. A null value is written as "".
            System.Xml.XmlDocument save_xml = new System.Xml.XmlDocument();
            string XmlFilename = @"XMLFile1.xml";
            //加载XML文档
            save_xml.Load(XmlFilename);
            XmlNodeList QueryXML = save_xml.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
            foreach (XmlNode item in QueryXML)
            {
                item.InnerText = data_content ?? "";
                save_xml.Save(XmlFilename);// 保存修改的XML文件内容
            }
        }

        //给_data查值
        private string local_dataget(string data_name)
        {
            // Reloads the file on each call and returns the text of the last matching element, or
            // "" when none matches.
            XmlDocument get_xml = new XmlDocument();
            string XmlFilename = @"XMLFile1.xml";
            // 加载XML文档
            get_xml.Load(XmlFilename);
            //查询节点路径
            XmlNodeList QueryXML = get_xml.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
            string strData = "";
            foreach (var item in QueryXML)
            {
                strData = ((XmlNode)item).InnerText;
            }
            return strData;
        }



        /// <summary>
        /// Returns true only when the server sends a non-empty auth_data; every other outcome
        /// returns false, with any server message written to rtips.
        /// </summary>
        public bool userregist()
        {

            string board_addr = local_dataget("board_addr");
            if (board_addr == "" || board_addr == null)
            {
                return false;

            }

            //添加请求连接
            string url = board_addr + "/api/v1/passport/auth/register";
            Dictionary<string, string> rmap = new Dictionary<string, string>();

            string email_addr = regist_emailaddr.Text;
            string email_code = regist_emailcode.Text;
            string password = regist_password1.Text;
            // The invite code is optional: the placeholder is sent as an empty string.
            string invitecode = regist_invitecode.Text == "邀请码(选填)" ? "" : regist_invitecode.Text;

            if (email_addr == "" || email_code == "" || password == "")
            {
                return false;
            }
            rmap.Add("email", email_addr);
            rmap.Add("email_code", email_code);
            rmap.Add("password", password);
            rmap.Add("invite_code", invitecode);

            // Body keys are email, email_code, password and invite_code.
            string jsonstr = JsonConvert.SerializeObject(rmap);

            //发送注册请求
            string result = JsonSend(url, jsonstr, "POST");
            try
            {

                // JsonSend returns "" on connection failure, which deserializes to null, so this
                // block and the next both throw and are caught, leaving rtips unchanged.
                Data_userregist newresult = JsonConvert.DeserializeObject<Data_userregist>(result)!;

                if (newresult.Data.auth_data != "")
                {
                    local_datasave("authorization", newresult.Data.auth_data);
                    local_datasave("emailaddr", email_addr);
                    // The password is stored only in DPAPI-protected form (current Windows user
                    // scope), Base64-encoded, so only the same user account can unprotect it.
                    local_datasave("password", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser)));
                    return true;
                }
            }
            catch (Exception)
            {
                Console.Write("连接服务器失败!");
            }

            try
            {

                // Also reached when the first parse succeeds but auth_data is empty.
                Data_userregist_onlymessage newresult = JsonConvert.DeserializeObject<Data_userregist_onlymessage>(result)!;

                // The last server message is kept in the settings file under errlog.
                local_datasave("errlog", newresult.message);
                if ("邮箱已在系统中存在" == newresult.message)
                {
                    rtips.Text = "邮箱已在系统中存在";
                }
                // Because of the else below, any message other than this one is shown exactly as
                // the server sent it.
                if ("邮箱验证码有误" == newresult.message)
                {
                    rtips.Text = "邮箱验证码有误";
                }
                else
                {
                    rtips.Text = newresult.message;
                }
            }
            catch (Exception)
            {
                Console.Write("连接服务器失败!");
            }



            return false;
        }


        /// <summary>
        /// Results are reported by message box; the method returns false on every path, and none of
        /// its callers here reads the return value.
        /// </summary>
        public bool sendEmailVerify()
        {
            string board_addr = local_dataget("board_addr");
            if (board_addr == "" || board_addr == null)
            {
                return false;

            }

            //添加请求连接
            string url = board_addr + "/api/v1/passport/comm/sendEmailVerify";
            Dictionary<string, string> rmap = new Dictionary<string, string>();

            string email_addr = regist_emailaddr.Text;
            string recaptcha_data = local_dataget("googletocken");

            if (email_addr == "")
            {
                return false;
            }
            // With reCAPTCHA on, no request is made until a token is stored.
            if (local_dataget("isRecaptcha") == "1" || local_dataget("is_recaptcha") == "1")
            {
                if (recaptcha_data == "")
                {
                    return false;
                }
            }


            rmap.Add("email", email_addr);
            rmap.Add("recaptcha_data", recaptcha_data);


            string jsonstr = JsonConvert.SerializeObject(rmap);

            //发送验证码请求
            string result = JsonSend(url, jsonstr, "POST");


            try
            {
                Data_sendEmailVerify newresult = JsonConvert.DeserializeObject<Data_sendEmailVerify>(result)!;
                // Success is decided by the data field equalling the string "true".
                if (newresult.data == "true")
                {
                    // A successful send clears the token, so the next send needs a new reCAPTCHA
                    // pass.
                    local_datasave("googletocken", "");
                    Console.Write(newresult.message);
                    MessageBox.Show("验证码已发送 请查收");
                }else 
                {
                    MessageBox.Show("验证码发送失败，请重试或联系客服");
                }
            }
            catch (Exception)
            {
                Console.Write("连接服务器失败!");
            }

            return false;



        }

        //发送guest_config

        public bool guest_config()
        {

            // Returns false only when no board address is stored; a failed fetch or parse still
            // returns true and leaves the stored flags unchanged.
            string board_addr = local_dataget("board_addr");
            if (board_addr == "" || board_addr == null)
            {
                return false;

            }

            //添加请求连接
            string url = board_addr + "/api/v1/guest/comm/config";

            string jsonstr = JsonConvert.SerializeObject(new Dictionary<string, string>());
            string result = JsonSend(url, jsonstr, "GET");



            try
            {
                // A response without a data object throws here, and the catch keeps the old flags.
                Data_guest newresult = JsonConvert.DeserializeObject<Data_guest>(result)!;

                //配置存入
                local_datasave("isEmailVerify", newresult.Data.isEmailVerify);
                local_datasave("is_email_verify", newresult.Data.is_email_verify);
                local_datasave("isRecaptcha", newresult.Data.isRecaptcha);
                local_datasave("is_recaptcha", newresult.Data.is_recaptcha);
            }
            catch (Exception)
            {
                Console.Write("连接服务器失败!");
            }


            return true;

        }




        // 发送http请求 返回json
        public string JsonSend(string url, string jsonParas, string method, string contentType = "application/json")
        {
            //建立连接
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = method;
            // The stored authorization value from a previous registration is attached to every
            // request.
            MainWindow.SetHeaderValue(httpWebRequest.Headers, "authorization", local_dataget("authorization"));
            httpWebRequest.ContentType = contentType;

            //如果post方法，发送数据
            if (method == "POST")
            {
                // ContentLength must be the UTF-8 byte count, not the character count: each
                // Chinese character takes 3 bytes.
                byte[] bs = Encoding.UTF8.GetBytes(jsonParas);
                httpWebRequest.ContentLength = bs.Length;

                Stream reqStream;
                try
                {
                    reqStream = httpWebRequest.GetRequestStream();
                }
                catch (Exception)
                {
                    reqStream = null;
                    Console.Write("连接服务器失败!");
                }
                // A failure to open the request stream ends the call with "" instead of throwing.
                if (reqStream == null)
                {
                    return "";
                }
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
            }
            //接收请求
            HttpWebResponse httpWebResponse;

            try
            {
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException e)
            {
                // GetResponse throws WebException for error status codes; taking e.Response still
                // lets the caller read the server's error body, such as a message.
                httpWebResponse = e.Response as HttpWebResponse;
            }
            // No response at all (for example, the host cannot be reached) yields "".
            if (httpWebResponse == null)
            {
                return "";
            }

            StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);

            string result = streamReader.ReadToEnd();

            streamReader.Close();

            //获取结果字符串 为json格式 return
            return result;
        }

        /// <summary>
        /// While the reCAPTCHA page is showing, the first click only hides it; a click with the
        /// page hidden closes the dialog with a false result.
        /// </summary>
        private void icon_close_click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //从google页面跳出
            if (webborwser.Visibility == Visibility.Visible)
            {
                webborwser.Visibility = Visibility.Hidden;
                return;
            }

            this.DialogResult = false;

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Sets the user agent for this process's urlmon session before the embedded browser
            // loads the page.
            UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, "Demo's Web Browser", 18, 0);
            webborwser.Navigate(local_dataget("board_addr") + "/staticapi/recaptcha.html");
            // Lets script in the loaded page call this window's public methods, such as sendtoken.
            webborwser.ObjectForScripting = this;
        }
        /// <summary>
        /// Same steps as Button_Click_1; used by the two button flows when a token is needed.
        /// </summary>
        private void webview_run()
        {

            UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, "Demo's Web Browser", 18, 0);
            webborwser.Navigate(local_dataget("board_addr") + "/staticapi/recaptcha.html");
            webborwser.ObjectForScripting = this;

        }
        /// <summary>
        /// Stores the token so that sendEmailVerify and userregist can read it through
        /// local_dataget, hides the browser, and resumes whichever action state names.
        /// </summary>
        public void sendtoken(string token)
        {



            local_datasave("googletocken", token);
            //关闭web页面

            webborwser.Visibility = Visibility.Hidden;

            //执行请求发送验证码
            if (state == "veryfy") 
            {
                sendEmailVerify();
                // Clears the token again even when the send failed, so each attempt needs a fresh
                // reCAPTCHA pass.
                local_datasave("googletocken", "");
                timer1.Interval = new TimeSpan(0, 0, 0, 1);   //1秒执行一次Tick方法
                // tik is not reset here; button_veryfy_Click already did that when it opened the
                // page.
                if (flg == 0) { flg = 1; timer1.Tick += new EventHandler(timer1_Tick); }
                timer1.Start();
            }
            if (state == "regist")
            {
                // The token is cleared whether or not registration succeeded.
                bool a =  userregist();
                local_datasave("googletocken", "");
                if (a) 
                {
                    this.DialogResult = true;
                }
                
            }

            Console.WriteLine(token);
        }
    }



}
