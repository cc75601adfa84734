/*
 * WPF user control code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace talreDex.Views
{
    /// <summary>
    /// QrcodeView.xaml 的交互逻辑
    /// </summary>
    public partial class QrcodeView : UserControl
    {
        public QrcodeView()
        {
            // Builds the XAML elements; named children stay null until this runs.
            InitializeComponent();
        }
    }
}
