/*
 * Shows a payment dialog built from values in the local XML settings file. The constructor renders
 * the stored payment link as a QR code bitmap and converts it to a WPF image. It also shows the
 * stored price divided by 100 and, if present, the payment method icon. Button_Click closes the
 * dialog with a true result.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using QRCoder;
namespace talreDex.Views
{
    /// <summary>
    /// qr.xaml 的交互逻辑
    /// </summary>
    public partial class qr : Window
    {


        public qr()
        {
            InitializeComponent();

            // An empty or missing link still reaches the QR generator as "".
            string paylink = local_dataget("strCode");
            //生成二维码二进制流
            using QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // 产生二维码CreateQrCode方法的第二个参数是设置容错级别，可能的值有：7%, 15%, 25%, 30% 
            using QRCodeData qrCodeData = qrGenerator.CreateQrCode(paylink, QRCodeGenerator.ECCLevel.Q);
            //  创建 QRCode 对象，并设置生成的二维码图像的分辨率和质量 
            using QRCode qrcode = new QRCode(qrCodeData);
            using System.Drawing.Bitmap bitmap = qrcode.GetGraphic(5, System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6, false);

            // Renders at 5 pixels per module with no center icon, so the two icon size arguments
            // have no effect, and with the quiet zone turned off.
            img_qr.Source = ToBitmapImage(bitmap);

            // The stored value is divided by 100: "1999" becomes 19.99. decimal.Parse throws on an
            // empty or non-numeric value.
            decimal price = decimal.Parse(local_dataget("pay_method_price_choice"))/100;
            payprice.Text = "支付金额：￥ " + price.ToString();

            // The icon is loaded only when a URL is stored.
            string? iconurl = local_dataget("pay_method_icon_choice");
            if (iconurl != null && iconurl != "")
            {
                //显示图标(未转换类型)
                BitmapImage img = new BitmapImage(new Uri(iconurl, UriKind.RelativeOrAbsolute));
                icon_pay.Source = img;
            }

 
            button1.Content = "支付已完成";
            button2.Content = "取消支付";

        }


        #region 图片类型转换
        public BitmapImage ToBitmapImage(System.Drawing.Bitmap ImageOriginal)
        {
            BitmapImage image = new BitmapImage();
            using (MemoryStream ms = new MemoryStream())
            {
                image.BeginInit();
                ImageOriginal.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                image.StreamSource = ms;
                // OnLoad reads the whole stream during EndInit, which is what makes it possible to
                // dispose the MemoryStream when the using block ends.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                // Freezing makes the image read-only and usable from any thread.
                image.Freeze();
            }
            return image;
        }
        #endregion
        private string local_dataget(string data_name)
        {
            XmlDocument get_xml = new XmlDocument();
            string XmlFilename = @"XMLFile1.xml";
            // 加载XML文档
            get_xml.Load(XmlFilename);
            //查询节点路径
            XmlNodeList QueryXML = get_xml.SelectNodes("/UserRecord/AliasRecord/AliasRecord/" + data_name);
            string strData = "";
            foreach (var item in QueryXML)
            {
                // InnerXml returns the element's markup, so escaped characters in the stored value
                // come back in escaped form.
                strData = ((XmlNode)item).InnerXml;
            }
            return strData;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
