namespace Zenvania.Controls
{
	using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;

	/// <summary>
	/// This class inherits standard RadioButton class to deliver classical
	/// RadioButton widget with custom drawing of the indicator and the text.
	/// </summary>
    public class RadioButton : System.Windows.Forms.RadioButton
	{

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Used for ring, dot and text when Enabled is false; stays Color.Empty until set.
        /// </summary>
        private System.Drawing.Color disabledColor;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        public RadioButton()
		{
			InitializeComponent();
		}
        #region Events or Dependent Properties
        public Color DisabledColor
        {
            get { return disabledColor; }
            set { disabledColor = value; }
        }
        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Redraw so the switch between ForeColor and DisabledColor shows immediately.
            this.Invalidate();
        }
        #endregion

        private void PaintParent(System.Drawing.Graphics g)
        {
            if (this.Parent == null)
                return;
            // The rectangle is this control's bounds in parent client coordinates; translating by
            // its negated origin makes the parent paint its own coordinates onto this control's
            // surface.
            System.Drawing.Rectangle rc = new Rectangle(this.Left, this.Top, this.Width, this.Height);
            g.TranslateTransform(-rc.X, -rc.Y);
            System.Windows.Forms.PaintEventArgs e = new PaintEventArgs(g, rc);

            // Failures while the parent paints are swallowed so this control still draws its
            // indicator and text.
            try
            {
                // The clip region has to be set to draw the background
                g.SetClip(rc);
                // Ask the parent to draw its background ..
                this.InvokePaintBackground(this.Parent, e);
                // ... and draw itself onto the parents's background. This has to be
                // done for controls that are semi transparent, e.g. static border controls.
                this.InvokePaint(this.Parent, e);
            }
            catch { }

            // Translate back so that the graphics object can be used for later painting
            g.TranslateTransform(rc.X, rc.Y);
        }
		protected override void OnPaint(PaintEventArgs pe)
		{
            // The parent is painted first so the area outside the circle and text shows the
            // parent's background.
            PaintParent(pe.Graphics);
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen;
            Brush fillBrush;
            Brush bgBrush = new SolidBrush(this.BackColor);
            
            if (this.Enabled)
            {
                pen = new Pen(this.ForeColor);
                fillBrush = new SolidBrush(this.ForeColor);
            }
            else
            {
                pen = new Pen(disabledColor);
                fillBrush = new SolidBrush(disabledColor);
            }
            pen.Width = 1.7F;
            int borderDiameter = 14;
            // Inner dot is inset by twice the pen width: at width 1.7 that is (3, 3) with size 14
            // - 6 = 8, so the dot sits inside the outer ring's stroke.
            Rectangle checkMarkBox = new Rectangle((int)(pen.Width * 2), 
                (int)(pen.Width * 2), 
                borderDiameter - (int)(pen.Width * 4), 
                borderDiameter - (int)(pen.Width * 4));
            pe.Graphics.FillEllipse(bgBrush, new Rectangle(0, 0, borderDiameter,borderDiameter));
            pe.Graphics.DrawEllipse(pen, new Rectangle(0, 0, borderDiameter, borderDiameter));
            // Thinner pen for the inner dot; the 1.7 width applies only to the outer ring.
            pen.Width = 1F;
            if (this.Checked)
            {
                pe.Graphics.DrawEllipse(pen, checkMarkBox);
                
                pe.Graphics.FillEllipse(fillBrush, checkMarkBox);
            }
            SizeF stringDimensions = pe.Graphics.MeasureString(this.Text, Font);
            // Text starts 9 pixels right of the 14-pixel circle and is centred vertically on the
            // control's height.
            float x = (borderDiameter + 9);
            float y = (Height - stringDimensions.Height) / 2;


            pe.Graphics.DrawString(Text, Font, fillBrush, x, y);
            fillBrush.Dispose();
            bgBrush.Dispose();
            pen.Dispose();
        
		}

       
	}
}
