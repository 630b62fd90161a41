/*
 * A flat Button that repaints itself after the base paint. It clears to the system control color,
 * draws a dark border, then draws its image at (4,4) and its text 5 pixels past the image width.
 */
using System.Windows.Forms;
using System.Drawing;




namespace SymeZa.Explorador
{
    public class MyButton : Button
    {
        public MyButton()
        {
            this.FlatStyle = FlatStyle.Flat;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int textStart = 0;

            // Create rectangle
            Rectangle Rect = new Rectangle(new Point(0, 0), this.Size);

            // Clear background
            e.Graphics.Clear(SystemColors.Control);

            // draw rectangle
            e.Graphics.DrawRectangle(SystemPens.ControlDark, Rect);

            if (this.Image != null)
            {
                e.Graphics.DrawImage(this.Image, 4, 4);
                // With no image the text starts at x=5, and with a 16-pixel-wide image it starts
                // at x=21.
                textStart = this.Image.Width;
            }

            // Draw text
            e.Graphics.DrawString(this.Text, this.Font, SystemBrushes.ControlText, textStart + 5, 4);
        }

        private void InitializeComponent()
        {
        }
    }
}
