/*
 * Code-behind for a modal order-confirmation dialog. The constructor sets the prompt text, and the
 * handlers close the window by setting DialogResult: true only from the confirm button, false from
 * the close icon or the cancel button. The caller reads this value from ShowDialog.
 */
using System.Windows;
using System.Windows.Input;
using ReactiveUI;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Text.Json;
using Newtonsoft.Json;
using talreDex;

namespace talreDex.Views
{
    /// <summary>
    /// pay_confirm_window.xaml 的交互逻辑
    /// </summary>
    public partial class pay_confirm_window : Window
    {
       
        public pay_confirm_window()
        {
            InitializeComponent();
            test1.Text ="请确认下单";
        }

        private void icon_close_click(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog also closes it.
            this.DialogResult = false;
        }

        private void button_confirm_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


    }
}
