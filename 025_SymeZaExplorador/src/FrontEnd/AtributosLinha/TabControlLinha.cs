/*
 * A tab control that paints its own tab headers. Each header is filled with ItemBackColor and
 * drawn in control text color. The selected tab uses the inactive caption color behind active
 * caption text. Titles are centered in a rectangle shifted left and down from the tab bounds.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace SymeZa.Explorador.FrontEnd.AtributosLinha
{
    public class TabControlLinha : TabControl
    {
        Color m_itemBackColor = SystemColors.Control;

        public Color ItemBackColor
        {
            get { return m_itemBackColor; }
            set { m_itemBackColor = value; }
        }

        public TabControlLinha()
            : base()
        {
            // OwnerDrawFixed makes the control call OnDrawItem for each tab, which is where these
            // colors are applied.
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            TabPage TabPageloc = this.TabPages[e.Index];
            Rectangle Rect = e.Bounds;

            Brush BackBrush = new SolidBrush(this.ItemBackColor);
            Brush ForeBrush = new SolidBrush(SystemColors.ControlText);

            if (this.SelectedIndex == e.Index)
            {
                BackBrush.Dispose();
                ForeBrush.Dispose();
                BackBrush = new SolidBrush(SystemColors.InactiveCaption);
                ForeBrush = new SolidBrush(SystemColors.ActiveCaptionText);
            }

            e.Graphics.FillRectangle(BackBrush, Rect);
            // For bottom-aligned tabs, unselected headers have their text raised 2 pixels before
            // the usual offset.
            if (Alignment == TabAlignment.Bottom && SelectedIndex != e.Index)
            {
                Rect.Y -= 2;
            }
            // Tipo de alinhamento do texto
            StringFormat strfmt = new StringFormat();
            strfmt.Alignment = StringAlignment.Center;

            // posição do texto na aba
            Rect = new Rectangle(Rect.X - 3, Rect.Y + 3, Rect.Width + 3, Rect.Height - 3);
            // For bounds at X 10, Y 2, width 80, height 20 on a top-aligned tab, the text is drawn
            // in X 7, Y 5, width 83, height 17.
            e.Graphics.DrawString(TabPageloc.Text, Font, ForeBrush, Rect, strfmt);

            ForeBrush.Dispose();
            BackBrush.Dispose();
            strfmt.Dispose();
        }
    }

}
