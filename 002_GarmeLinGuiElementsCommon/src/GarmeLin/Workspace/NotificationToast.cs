using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using GarmeLin.GuiElements.Common;
using static GarmeLin.Icons.FontIcon;

namespace GarmeLin.Workspace
{
    /// <summary>
    /// A small window at the bottom right of the screen that shows a header and a message and
    /// closes itself after a few seconds.
    /// </summary>
    public class NotificationToast : Window
    {
        public enum NotificationType
        {
            Info,
            Error
        }

        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(4);

        public NotificationToast(NotificationType type, string header, string message, FontIconType icon)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            Title = type.ToString();

            var layout = new StackPanel { Margin = new Thickness(12) };
            layout.Children.Add(new MIcon { Icon = icon });
            layout.Children.Add(new TextBlock { Text = header, FontWeight = FontWeights.Bold,
                Foreground = type == NotificationType.Error ? Brushes.Firebrick : SystemColors.ControlTextBrush });
            layout.Children.Add(new TextBlock { Text = message, MaxWidth = 320, TextWrapping = TextWrapping.Wrap });
            Content = layout;

            Loaded += (s, e) =>
            {
                Left = SystemParameters.WorkArea.Right - ActualWidth - 12;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight - 12;
            };

            var timer = new DispatcherTimer { Interval = ShowTime };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                Close();
            };
            timer.Start();
        }
    }
}
