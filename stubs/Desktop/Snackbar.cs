// Stand-in for the MaterialDesignThemes package (not served here): Snackbar and its message queue, with only what talreDex calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    public interface ISnackbarMessageQueue
    {
        void Enqueue(object content);
    }

    /// <summary>
    /// Shows each message in its snackbar for a few seconds, one after the other.
    /// </summary>
    public class SnackbarMessageQueue : ISnackbarMessageQueue
    {
        private readonly System.Collections.Generic.Queue<object> pending = new();
        private readonly DispatcherTimer timer;
        internal Snackbar Owner;

        public SnackbarMessageQueue(TimeSpan messageDuration)
        {
            timer = new DispatcherTimer { Interval = messageDuration };
            timer.Tick += (s, e) => ShowNext();
        }

        public void Enqueue(object content)
        {
            // This stub drops a message enqueued while no Snackbar owns the queue, where
            // MaterialDesignThemes keeps it until a Snackbar shows the queue.
            if (Owner == null) return;
            Owner.Dispatcher.BeginInvoke(() =>
            {
                pending.Enqueue(content);
                if (!timer.IsEnabled) ShowNext();
            });
        }

        private void ShowNext()
        {
            if (pending.Count == 0)
            {
                timer.Stop();
                Owner.Content = null;
                Owner.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            Owner.Content = pending.Dequeue();
            Owner.Visibility = System.Windows.Visibility.Visible;
            timer.Start();
        }
    }

    public class Snackbar : ContentControl
    {
        // Drawn above the window's other controls, at the bottom, white on a dark border.
        public Snackbar()
        {
            Visibility = System.Windows.Visibility.Collapsed;
            Panel.SetZIndex(this, int.MaxValue);
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Bottom;
            Margin = new Thickness(0, 0, 0, 24);
            Foreground = Brushes.White;
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0xE6, 0x32, 0x32, 0x32)));
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(4));
            border.SetValue(Border.PaddingProperty, new Thickness(16, 8, 16, 8));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(Snackbar)) { VisualTree = border };
            MessageQueue = new SnackbarMessageQueue(TimeSpan.FromSeconds(3)) { Owner = this };
        }

        /// <summary>
        /// This stub makes the queue read-only and builds it in the constructor; in
        /// MaterialDesignThemes it is a settable dependency property.
        /// </summary>
        public SnackbarMessageQueue MessageQueue { get; }
    }
}
