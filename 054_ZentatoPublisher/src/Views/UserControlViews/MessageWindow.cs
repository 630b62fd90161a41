using System;
using System.Windows;
using System.Windows.Controls;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Resources.PublisherResources;

namespace Zentato.Publisher.Views.UserControlViews
{
    /// <summary>The publisher's message dialog: the message, the invalid files' log of an exception that has one, OK (or yes/no).</summary>
    public class MessageWindow : Window
    {
        public static bool? Show(string message, string title, eMessageType messageType) =>
            Show(message, title, messageType, false, null, null, false, null);

        public static bool? Show(string message, string title, eMessageType messageType, bool showCancelButton, string yesText, string noText, bool showDetails, Exception exception)
        {
            var window = new MessageWindow { Title = $"{title} - {messageType}", SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 480 });
            if (showDetails && !string.IsNullOrEmpty(exception?.HelpLink))
            {
                panel.Children.Add(new TextBlock { Text = exception.HelpLink, Margin = new Thickness(0, 8, 0, 0) });
            }

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            var yes = new Button { Content = yesText ?? "OK", IsDefault = true, MinWidth = 80 };
            yes.Click += (sender, e) => window.DialogResult = true;
            buttons.Children.Add(yes);
            if (showCancelButton)
            {
                buttons.Children.Add(new Button { Content = noText ?? PublisherResources.No, IsCancel = true, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0) });
            }

            panel.Children.Add(buttons);
            window.Content = panel;
            return window.ShowDialog();
        }
    }
}
