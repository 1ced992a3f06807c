/*
 * Replaces the standard group box frame with a custom one. A top line is broken around the
 * caption, and the right, bottom and left edges follow, all in LineColor at LineWidth. The caption
 * is placed at LeftIndent plus TextMargin, with a TextMargin gap on each side of it. Each property
 * setter invalidates, so edits redraw at once. OnPaint does not call the base, so the built-in
 * border and caption are not drawn.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Zenvania.Controls
{
    public class GroupBox:System.Windows.Forms.GroupBox
    {
        private System.ComponentModel.IContainer components;

        public GroupBox()
        {
            InitializeComponent();
        }

        private int leftIndent;
        public int LeftIndent
        {
            get { return leftIndent; }
            set
            {
                leftIndent = value;
                Invalidate();
            }
        }

        private int textMargin;
        public int TextMargin
        {
            get { return textMargin; }
            set
            {
                textMargin = value;
                Invalidate();
            }
        }

        private Color lineColor;
        public Color LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                Invalidate();
            }
        }

        private int lineWidth;
        public int LineWidth
        {
            get { return lineWidth; }
            set
            {
                lineWidth = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Pen p = new Pen(lineColor);
            SolidBrush s = new SolidBrush(ForeColor);
            p.Width = lineWidth;
            Size tsize = pe.Graphics.MeasureString(Text, this.Font).ToSize();
            // The top line runs through the vertical middle of the caption; e.g. a 14-pixel-high
            // caption puts it at y=7.
            int tcenter = tsize.Height / 2;
            int left = 0;

            // Right and bottom are one less than the client edges so lines drawn at those
            // coordinates stay inside the visible area.
            int right = ClientRectangle.Right - 1;
            int bottom = ClientRectangle.Bottom - 1;

            // The top line is drawn in two parts, from the left edge to LeftIndent and then from
            // after the caption to the right edge.
            pe.Graphics.DrawLine(p, left, tcenter, leftIndent, tcenter);
            pe.Graphics.DrawString(Text, Font, s, leftIndent + textMargin, 0);
            // The second part starts after LeftIndent, the caption width and TextMargin on both
            // sides; e.g. indent 10, margin 4 and a caption 60 wide give x=78.
            pe.Graphics.DrawLine(p, left + leftIndent + tsize.Width + textMargin * 2, tcenter, right, tcenter);
            // The remaining edges go down the right, across the bottom and back up the left to
            // meet the top line.
            pe.Graphics.DrawLine(p, right, tcenter, right, bottom);
            pe.Graphics.DrawLine(p, right, bottom, left, bottom);
            pe.Graphics.DrawLine(p, left, bottom, left, tcenter);
            s.Dispose();
            p.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }

}
