/*
 * Adds a rectangular border drawn inside the client area with BorderColor and BorderWidth to the
 * standard panel. Each setter invalidates, so a change redraws at once.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Zenvania.Controls
{
    //Dynamic Panel, borderwidth and bordercolor could be changed from designer
    public class Panel:System.Windows.Forms.Panel
    {
        private System.ComponentModel.IContainer components;

        public Panel()
        {
            InitializeComponent();
        }

        private int borderWidth;
        private Color borderColor;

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

        protected override void OnPaint(PaintEventArgs pe)
        {
            Pen p = new Pen(borderColor);
            p.Width = borderWidth;
            Rectangle r = ClientRectangle;
            // A pen stroke is centred on its path, so moving the rectangle in by half the width
            // keeps the stroke inside. For example, width 6 insets each side by 3. Integer
            // division drops the remainder, so width 5 insets by 2.
            r.Inflate(-borderWidth / 2, -borderWidth / 2);
            pe.Graphics.DrawRectangle(p, r);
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
