/*
 * A WPF window whose constructor only builds the layout defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using talreDex.ViewModels;

namespace talreDex.Views
{
    /// <summary>
    /// first_window.xaml 的交互逻辑
    /// </summary>
    public partial class first_window : Window
    {
        public first_window()
        {
            // Loads the XAML content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
