using SelroLin.ControlsLibrary.Infrastructure.Enums;
using SelroLin.ExceptionHandler;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SelroLin.ControlsLibrary
{
    /// <summary>
    /// The updater's message dialog: the text, an OK (or Yes) button and, when asked, a Cancel (or
    /// No) button. Show returns true for the first button, false for the second and null when the
    /// dialog is closed.
    /// </summary>
    public class MessageWindow : Window
    {
        private MessageWindow(string message, string title, eMessageType icon, bool showCancelButton, string btnYesText, string btnNoText)
        {
            Title = string.IsNullOrEmpty(title) ? "SelroLin" : $"{title} - {icon}";
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxWidth = 520;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var yes = new Button { Content = btnYesText ?? "OK", MinWidth = 80, Margin = new Thickness(4), IsDefault = true };
            yes.Click += (s, e) => DialogResult = true;
            buttons.Children.Add(yes);

            if (showCancelButton || icon == eMessageType.YesNo)
            {
                var no = new Button { Content = btnNoText ?? "Cancel", MinWidth = 80, Margin = new Thickness(4), IsCancel = true };
                no.Click += (s, e) => DialogResult = false;
                buttons.Children.Add(no);
            }

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(4, 4, 4, 12) });
            panel.Children.Add(buttons);
            Content = panel;
        }

        public static bool? Show(string message, string title = "SelroLin", eMessageType icon = eMessageType.Error, bool showCancelButton = false, string btnYesText = null, string btnNoText = null)
        {
            // Called from worker threads as well: the dialog runs on the application's thread.
            if (System.Windows.Application.Current != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                return System.Windows.Application.Current.Dispatcher.Invoke(() => Show(message, title, icon, showCancelButton, btnYesText, btnNoText));
            }

            return new MessageWindow(message, title, icon, showCancelButton, btnYesText, btnNoText).ShowDialog();
        }

        /// <summary>
        /// The exception's message for the user; with debug, its details for the support as well.
        /// </summary>
        public static bool? Show(Exception exception, string title = "SelroLin", eMessageType icon = eMessageType.Error, bool debug = true)
        {
            string message = ExceptionService.GetMessage(exception);
            if (debug)
            {
                message += Environment.NewLine + Environment.NewLine + ExceptionService.GetMessageToZentato(exception);
            }

            return Show(message, title, icon);
        }
    }
}
