/*
 * Paints a flat rectangle filled with ForeColor and outlined in BorderColor at BorderWidth. Each
 * property setter invalidates the control, so a change shows on the next OnPaint.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Zenvania.Controls
{
    public class ColorButton : Control
    {
        private System.ComponentModel.IContainer components;

        public ColorButton()
            : base()
        {
            InitializeComponent();
        }

        private Color borderColor;
        private int borderWidth;

        public int BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs me)
        {

        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The pen and brush are created for each paint and disposed at its end, so no drawing
            // objects are kept between paints.
            Pen p = new Pen(borderColor);
            SolidBrush s = new SolidBrush(this.ForeColor);
            p.Width = BorderWidth;
            Rectangle r = ClientRectangle;
            // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
            // and bottom edges visible; e.g. a 100×40 control draws a 99×39 rectangle.
            r.Width -= 1;
            r.Height -= 1;
            // The fill goes first so the outline is drawn over it.
            pe.Graphics.FillRectangle(s, r);
            pe.Graphics.DrawRectangle(p, r);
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
