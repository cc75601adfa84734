/*
 * Shows a window that sets a process-wide user agent through urlmon, then loads the recaptcha page
 * under the board address read from XMLFile1.xml. The page's script calls sendtoken through
 * ObjectForScripting, which writes the token back into that file and closes the dialog. Both
 * helpers reload the file on every call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace talreDex.Views
{
    /// <summary>
    /// google.xaml 的交互逻辑
    /// </summary>
    public partial class google : Window
    {
        private const int URLMON_OPTION_USERAGENT = 0x10000001;
        [System.Runtime.InteropServices.DllImport("urlmon.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);

        public google()
        {
            InitializeComponent();
            //因為 google 會對於客戶端使用的 User Agent 檢測來拒絕該瀏覽器的執行
            UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, "Nova's Web Browser", 18, 0);
            // If board_addr is absent, local_dataget returns an empty string, so only the relative
            // path is navigated.
            webbrowser.Navigate(local_dataget("board_addr") + "/staticapi/recaptcha.html");

            // 2024 1009 Reserved the page must to using this for js processing ,
            webbrowser.ObjectForScripting = this;
        }

        //2024 1009 The Token to callback cs send via js 
        public void sendtoken(string token)
        {
            local_datasave("googletocken", token);
            // Setting DialogResult closes the window and makes ShowDialog return true.
            this.DialogResult = true;
            Console.WriteLine(token);
        }


        private String local_dataget(string data_name)
        {

            XmlDocument xmldoc = new XmlDocument();
            string keepLocation = "XMLFile1.xml"; //(檔名)存放位置
            xmldoc.Load(keepLocation);
            // Only the last matching node's content is kept; with no match the empty string is
            // returned.
            XmlNodeList nodelist = xmldoc.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
            string string1 = "";
            foreach (XmlNode node in nodelist)
            {

                string1 = node.InnerXml;
            }
            return string1;
        }

        private void local_datasave(string data_name, string data_content)
        {
            XmlDocument xmldoc = new XmlDocument();
            string keepLocation = "XMLFile1.xml"; //(檔名)存放位置

            xmldoc.Load(keepLocation);
            XmlNodeList nodelist = xmldoc.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
            // With no node named data_name, nothing is saved; otherwise the file is saved once per
            // match.
            foreach (XmlNode node in nodelist)
            {
                string string1 = node.InnerXml;

                node.InnerText = data_content;
                xmldoc.Save(keepLocation);
                Console.WriteLine(string1);
            }
           
        }
    }
}
