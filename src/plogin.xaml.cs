/*
 * Login dialog that checks the entered email and password, then posts them as JSON to a login
 * endpoint under a base address read from a local XML file. It closes with DialogResult true when
 * the reply carries auth data. Button_Click drives the flow: the format checks run first, then
 * login calls JsonSend for the HTTP exchange and local_datasave to record the token, email,
 * protected password and login flag. local_dataget and local_datasave share XMLFile1.xml and the
 * same node path, so only elements that already exist in that file can be read or written. The
 * tips text block carries every message shown to the user.
 */
using System.Windows;
using System.Windows.Input;
using talreDex;
using Newtonsoft.Json;

using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Net;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using ReactiveUI;

namespace talreDex.Views
{
    /// <summary>
    /// plogin.xaml 的交互逻辑
    /// </summary>
    public partial class plogin : Window
    {
       
        
        public plogin()
        {
            InitializeComponent();
            tips.Text="";
        }

        private void login_emailaddr_Copy_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // This changes the window's own border, not the text box's.
            this.BorderBrush = System.Windows.Media.Brushes.White;
        }

        private void login_emailaddr_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this.BorderBrush = System.Windows.Media.Brushes.White;
        
        }

        private void Login_emailaddr_Leave(object sender, RoutedEventArgs e)
        {

            // This restores the placeholder prompt when the field is left empty, so an untouched
            // field keeps the placeholder as its text.
            if (login_emailaddr.Text == "" || login_emailaddr.Text == null) { login_emailaddr.Text = "请输入邮箱地址"; }
            login_emailaddr.BorderBrush = System.Windows.Media.Brushes.White;

        }

        private void Login_emailaddr_Enter(object sender, RoutedEventArgs e)
        {
            // This clears the placeholder on focus so it is not edited as if it were input.
            if (login_emailaddr.Text == "请输入邮箱地址") { login_emailaddr.Text = ""; }
            login_emailaddr.BorderBrush = System.Windows.Media.Brushes.White;
        }
        private void Login_password_Enter(object sender, RoutedEventArgs e)
        {
            // The password field uses Text, so it follows the same placeholder scheme as the email
            // field.
            if (login_password.Text == "请输入密码") { login_password.Text = ""; }
        }

        private void Login_password_Leave(object sender, RoutedEventArgs e)
        {

            // The restored placeholder is 5 characters long, so password_format_check rejects it
            // as shorter than 8.
            if (login_password.Text == "" || login_password.Text == null) { login_password.Text = "请输入密码"; }

        }

        private void login_emailaddr_linecolor(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.login_emailaddr.BorderBrush = System.Windows.Media.Brushes.White;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // The checks run in order, and each writes its own message to tips, so only the first
            // failure's message is shown.
            if (email_format_check(login_emailaddr.Text) == false) { return; }
            if (password_format_check(login_password.Text) == false) { return; }

            tips.Text = local_dataget("board_addr");
             // local_dataget returns "" when the node is missing, and login then returns false
             // without sending a request.
             if (login(local_dataget("board_addr")) == true)
             {
                this.DialogResult = true;//返回对话框结果为true；
            }
            else
            {
                tips.Text = "邮箱或密码错误";
            }
        }

        public bool password_format_check(string password)
        {
            // Length counts UTF-16 characters, so "abc12345" (8) passes and "abc1234" (7) fails.
            if (password.Length < 8)
            {
                tips.Text = "密码不能小于8位";
                return false;
            }
            return true;
        }
        public bool email_format_check(string email)
        {
            // Example: "a.b@c-d.com" matches, while "a@b" fails because a final dot and word
            // segment are required.
            Regex tel = new Regex(@"^(\w)+(\.\w+)*@(\w)+([-.]\w+)*\.\w+$");
            if (tel.IsMatch(email))
            {
                return true;
            }
            else
            {
                tips.Text = "邮箱格式不正确";
                return false;
            }
        }

        public bool login(string iurl)
        {

            if (iurl == "" || iurl == null) return false;
            tips.Text = "AAAAAAAAAAAAAAAA";
            // The base address is appended as stored, so a trailing slash there yields a doubled
            // slash.
            string a = iurl + "/api/v1/passport/auth/login";

            Dictionary<string, string> requestDic = new Dictionary<string, string>();

            string email = login_emailaddr.Text;
            string password = login_password.Text;



            requestDic.Add("email", email);                      //获取email
            requestDic.Add("password", password);                //获取password
            string data = JsonConvert.SerializeObject(requestDic);

            MainWindow.Data_login_config login_config = null;


            Console.Write("aaa!");
            //判断密码是否正确
            try
            {
                // If JsonSend returns "" or the parse fails, the exception is logged and execution
                // continues with login_config possibly still null.
                login_config = JsonConvert.DeserializeObject<MainWindow.Data_login_config>(JsonSend(a, data, "POST", "application/json"));
                // A non-null message field is treated as a rejected login.
                if (login_config.message != null)
                {
                   Console.Write("邮箱或密码错误!");
                    return false;
                }
            }
            catch (Exception error)
            {
                Console.Write("1连接服务器失败!");
            }




            //判断密码是否正确
            try
            {
                // If login_config is null, this access throws and is caught, and the same happens
                // at the auth_data check, so the method ends at the final return false.
                if (login_config.errors != null)
                {
                    Console.Write("err:邮箱或密码错误!");
                    return false;
                }

            }
            catch (Exception error)
            {
                Console.Write("2连接服务器失败!");
            }



            //判断获取数据是否正确
            try
            {
                if (login_config.data.auth_data != null)
                {

                    local_datasave("authorization", login_config.data.auth_data);
                    local_datasave("emailaddr", email);
                    // The password is protected with DPAPI under the current Windows user and
                    // Base64-encoded so it fits as XML text.
                    local_datasave("password", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser)));
                    local_datasave("login_state", "true");
 

                    return true;
                }

            }
            catch (Exception error)
            {
                Console.Write("3连接服务器失败!");
            }

            // Execution reaches this line when the reply has no auth data or any earlier block
            // threw.
            return false;

        }

        public string JsonSend(string url, string jsonParas, string method, string contentType = "application/json")
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = method;
            // A fixed authorization value is passed to MainWindow.SetHeaderValue.
            MainWindow.SetHeaderValue(httpWebRequest.Headers, "authorization","aaa");
            httpWebRequest.ContentType = contentType;

            HttpWebResponse response;

            byte[] data = Encoding.UTF8.GetBytes(jsonParas);
            // ContentLength is the UTF-8 byte count, not the character count: a 5-character
            // Chinese string is 15 bytes.
            httpWebRequest.ContentLength = data.Length;
            Stream requestStream;
            try
            {
                requestStream = httpWebRequest.GetRequestStream();

            }
            catch (Exception error)
            {
                // A failure to open the request stream is logged, and the null stream is handled
                // below.
                requestStream = null;
                Console.Write("连接服务器失败!");
            }
            if (method == "POST")
            {
                // For POST, a missing stream yields "", which the caller treats as a failed
                // exchange.
                if (requestStream == null) return "";
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
            }
            try
            {
                response = (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException ex)
            {
                // An HTTP error status still carries a response, so its body is read and returned,
                // while a connection failure leaves null and yields "".
                response = ex.Response as HttpWebResponse;
            }
            if (response == null) return "";
            StreamReader responseStream = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            string retString = responseStream.ReadToEnd();
            responseStream.Close();
            return retString;
        }



        /// <summary>
        /// 根据xml标签读取信息
        /// </summary>
        private string local_dataget(string data_name)
        {
           
                // The file is reloaded from the working directory on every call, and a missing
                // file makes Load throw to the caller.
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

                string url2 = @"XMLFile1.xml";

                xmlDoc.Load(url2);

                // When several nodes match, the last one's text is returned, and when none match
                // the result is "".
                System.Xml.XmlNodeList list = xmlDoc.SelectNodes($"/UserRecord/AliasRecord/AliasRecord/{data_name}");
                string content = "";
                foreach (System.Xml.XmlNode item in list)
                {
                    content = item.InnerText;
                }
                return content;
            
        }



        /// <summary>
        /// 根据xml标签储存
        /// </summary>
        private void local_datasave(string data_name, string data_content)
        {
            //初始化一个xml对象
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            string url2 = @"XMLFile1.xml";
            //用xml对象加载这个XML文件，加载后这个xml对象就代表整个XML文件
            xmlDoc.Load(url2);
            // Every matching node is overwritten and the file is saved after each one, while no
            // match writes nothing and creates no node.
            System.Xml.XmlNodeList list = xmlDoc.SelectNodes($"/UserRecord/AliasRecord/AliasRecord/{data_name}");
            foreach (System.Xml.XmlNode item in list)
            {
                //在覆盖原来的值
                item.InnerText = data_content;
                //保存
                xmlDoc.Save(url2);
                Console.WriteLine(data_name);
            }

        }
        private void icon_close_click(object sender, MouseButtonEventArgs e)
        {
            // The close icon ends the dialog the same way as a failed or cancelled login.
            this.DialogResult = false;
        }
    }
}
