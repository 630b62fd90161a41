/*
 * Extends a TextBlock so that URLs in its bound text become clickable runs, and so that its text
 * can be selected with the mouse and copied. When a binding on the control transfers a value,
 * FormatText scans Text with GetLinks and rebuilds Inlines; WPF raises TargetUpdated only for
 * bindings with NotifyOnTargetUpdated set. Each link found becomes a styled Run that opens its URL
 * on mouse down. Selection is tracked separately: OnMouseDown stores a start TextPointer, and
 * later moves and the release repaint the range up to the pointer and keep its text in
 * SelectedText. OnKeyDown then copies that text on Ctrl+C.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace SelroLin.Controls
{
    public class TextBlockWithLinks : TextBlock
    {
        /// <summary>
        /// Style given to every link Run. It is read only when the inlines are rebuilt, so changing
        /// it affects links only after the next target update.
        /// </summary>
        public static readonly DependencyProperty LinkStyleProperty =
            DependencyProperty.Register("LinkStyle", typeof(Style), typeof(TextBlockWithLinks));

        /// <summary>
        /// Position of text where user has started mouse selection.
        /// </summary>
        private TextPointer StartSelectPosition;

        /// <summary>
        /// Plain text of the last highlighted range. It keeps its value after the mouse is
        /// released, so Ctrl+C can still copy it.
        /// </summary>
        public string SelectedText = "";

        public TextBlockWithLinks()
        {
            this.TargetUpdated += new EventHandler<DataTransferEventArgs>(this.OnTargetUpdated);
            // The control must be focusable to take focus and receive the key events used for
            // copying.
            this.Focusable = true;
        }

        /// <summary>
        /// Clears Handled on Space key events, so handlers further along the route that skip
        /// handled events still receive them.
        /// </summary>
        public void HandleHandledKeyDown(object sender, RoutedEventArgs e)
        {
            KeyEventArgs input = e as KeyEventArgs;

            if (input.Key == Key.Space)
                input.Handled = false;
        }

        private void OnTargetUpdated(object sender, DataTransferEventArgs dataTransferEventArgs)
        {
            this.FormatText(this);
        }

        private void FormatText(TextBlock tb)
        {
            var linkStyle = this.LinkStyle;

            if (tb != null)
            {
                string text = tb.Text;

                Link[] links = this.GetLinks(text);

                // When no link is found, the inlines are left exactly as the Text binding produced
                // them.
                if (links.Length > 0)
                {
                    tb.Inlines.Clear();
                    // previousStart is the index just past the last emitted link. The gaps between
                    // links are added as plain strings, which become unstyled runs.
                    int previousStart = 0;

                    foreach (Link link in links)
                    {
                        if (link.StartPosition > previousStart)
                        {
                            tb.Inlines.Add(text.Substring(previousStart, link.StartPosition - previousStart));
                        }

                        // A link without a display name shows its URL, and the URL itself is kept
                        // in Tag for the click handler.
                        var run = new Run(String.IsNullOrEmpty(link.Name) ? link.URL : link.Name)
                        {
                            Style = linkStyle,
                            Tag = link.URL
                        };
                        run.MouseDown += this.RunOnMouseDown;
                        tb.Inlines.Add(run);

                        previousStart = link.EndPosition;
                    }
                    if (previousStart < text.Length)
                    {
                        tb.Inlines.Add(text.Substring(previousStart));
                    }
                }
            }
        }

        private Link[] GetLinks(String text)
        {
            List<Link> li = new List<Link>();

            for (Int32 i = 0; i < text.Length; i++)
            {
                if (i < (text.Length - 2) && text.Substring(i, 2) == "[[")
                {
                    int j = text.IndexOf("]]", i);
                    if (j > -1 && text.IndexOf("[[", i + 2, j - i) > -1)
                    {
                        continue;
                    }
                    if (j > -1)
                    {
                        String[] parts = text.Substring(i + 2, j - i - 2).Split('|');
                        if (parts.Length == 0) continue;
                        String url = parts[0].Trim();
                        if (url.StartsWith("http://") || url.StartsWith("https://"))
                        {
                            String name = String.Empty;
                            if (parts.Length > 1)
                            {
                                name = parts[1].Trim();
                            }
                            li.Add(new Link(i, j + 2, url, name));
                        }
                        // Setting i to the first ']' makes the scan resume at the closing
                        // brackets, which match neither form. This happens even when the content
                        // was not a URL, so bracketed text is never rescanned for bare addresses.
                        i = j;
                        continue;
                    }
                }
                // The length guards keep Substring in range, and they mean a bare address needs at
                // least one character after its scheme to be tested.
                if (i < (text.Length - 7) && text.Substring(i, 7).Equals("http://", StringComparison.OrdinalIgnoreCase) ||
                    (i < (text.Length - 8) && text.Substring(i, 8).Equals("https://", StringComparison.OrdinalIgnoreCase)))
                {
                    int j = i;
                    // The address runs until a space, line break, ']', ',' or ';', or until the
                    // end of the text. Other punctuation, such as a trailing period, stays part of
                    // the URL.
                    while (text[j] != ' ' && text[j] != '\n' && text[j] != '\r' && text[j] != ']' && text[j] != ',' && text[j] != ';')
                    {
                        j++;
                        if (j == text.Length) break;
                    }
                    if ((j - i) > 10)
                    {
                        li.Add(new Link(i, j, text.Substring(i, j - i).Trim(), ""));
                        i = j - 1;
                    }
                }
            }

            return li.ToArray();
        }

        private void RunOnMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Only runs created by FormatText carry a string Tag, and that string is handed to
            // Process.Start.
            if (!(sender is Run run) || !(run.Tag is String)) return;
            Process.Start((String)run.Tag);
        }

        /// <summary>
        /// OnMouseDown
        /// </summary>
        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            //Get mouse pointer position relative to TextBlock (this)
            base.OnMouseDown(e);
            // Snapping to the nearest text position gives a start pointer even when the press
            // lands between characters.
            System.Windows.Point mousePosition = e.GetPosition(this);            //Get TextPointer position where mouse pointer is
            StartSelectPosition = GetPositionFromPoint(mousePosition, true);
            this.Cursor = System.Windows.Input.Cursors.IBeam;
        }

        /// <summary>
        /// OnMouseMove
        /// </summary>
        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.Cursor = System.Windows.Input.Cursors.IBeam;
                SelectText(e);
            }
            else
            {
                // A move with the button already released while a drag is still recorded ends the
                // selection here, covering releases that OnMouseUp did not receive.
                if (StartSelectPosition != null) //Mouse Up
                {
                    // User finish select of text reset startSelectPosition and set Cursor to default value
                    StartSelectPosition = null;
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    this.Focus();
                }
            }

        }

        /// <summary>
        /// OnMouseUp
        /// </summary>
        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // The final highlight is taken at the release point before the start is cleared,
            // because SelectText does nothing once StartSelectPosition is null.
            SelectText(e);
            // User finish select of text reset startSelectPosition and set Cursor to default value
            StartSelectPosition = null;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            this.Focus();
        }

        /// <summary>
        /// OnKeyDown
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            //Test for Ctrl + C key to copy the selected text into ClipBoard
            if (e.Key == System.Windows.Input.Key.C &&
                (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control &&
                !String.IsNullOrEmpty(this.SelectedText))
                Clipboard.SetText(this.SelectedText);
        }

        /// <summary>
        /// Chage back grand of selected text.
        /// </summary>
        private void SelectText(System.Windows.Input.MouseEventArgs e)
        {
            // Without a recorded start, meaning no press began on this control, nothing is
            // painted.
            if (StartSelectPosition != null)
            {
                //Get mouse pointer position relative to TextBlock (this)
                System.Windows.Point mousePosition = e.GetPosition(this);
                //Get TextPointer position where mouse pointer is
                TextPointer MousePosition = GetPositionFromPoint(mousePosition, true);

                // Clear background for all TextBlock text.
                TextRange allText = new TextRange(ContentStart, ContentEnd);
                // Every background is reset first, so only the current range stays highlighted.
                // This local value also overrides any background that LinkStyle gives to link
                // runs.
                allText.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Transparent));
                //TextRange to the selected text.
                TextRange selectedTextRange = new TextRange(StartSelectPosition, MousePosition);
                selectedTextRange.ApplyPropertyValue(TextElement.BackgroundProperty, SystemColors.HighlightBrush);
                this.SelectedText = selectedTextRange.Text;
            }
        }

        public Style LinkStyle
        {
            get { return (Style)this.GetValue(LinkStyleProperty); }
            set { this.SetValue(LinkStyleProperty, value); }
        }

        static TextBlockWithLinks()
        {
            // Makes the theme style lookup use this type as its key rather than TextBlock.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBlockWithLinks), new FrameworkPropertyMetadata(typeof(TextBlockWithLinks)));
        }

        /// <summary>
        /// Records one found link. StartPosition is the first index of the match and EndPosition
        /// the index just past it, so their difference is the length of text the link run replaces.
        /// </summary>
        private class Link
        {
            public Int32 StartPosition { get; set; }
            public Int32 EndPosition { get; set; }
            public String URL { get; set; }
            public String Name { get; set; }

            public Link(int startPosition, int endPosition, String url, String name)
            {
                this.StartPosition = startPosition;
                this.EndPosition = endPosition;
                this.URL = url;
                this.Name = name;
            }
        }
    }
}
