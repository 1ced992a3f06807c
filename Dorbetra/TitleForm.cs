/*
 * Acts as a borderless, topmost title bar for a main form. A mouse press on the strip or its label
 * records the pointer and the form's position in screen coordinates and captures the mouse, each
 * move shifts the strip by the pointer's travel, and release ends the drag. Every change of the
 * strip's location then places the main form directly beneath it. The close button changes its
 * border colour with hover and press, and a click closes the main form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

namespace Dorbetra
{
	/// <summary>
	/// Borderless topmost strip that never takes focus; moving it moves the main form just below
	/// it.
	/// </summary>
	public class TitleForm : System.Windows.Forms.Form
	{
        // main form window related items
        protected DorbetraMain mainForm;

        // Moving the title window around
        protected Point clickPt, initialLocation;

        private PictureBox pictureBox1;
        private Label titleLabel;
        private Button btnClose;
        private System.ComponentModel.Container components;

		public TitleForm( DorbetraMain mainForm )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // mainForm must not be null, because the location-change and close-click handlers use
            // it without a check.
            this.mainForm = mainForm;
		}

        protected override bool ShowWithoutActivation
        {
            get
            {
                // Returning true lets Show display the strip without taking focus from the window
                // that is active.
                return true;
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style &= 0x7FFFFFFF;   // Turn off WS_POPUP style bit
                // Adds WS_EX_NOACTIVATE, WS_EX_TOOLWINDOW and WS_EX_TOPMOST.
                cp.ExStyle |= 0x8000088;
                return cp;
            }
        }

        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // WM_MOUSEACTIVATE: returning MA_NOACTIVATE (3) keeps the window inactive while the
            // click is still handled, so focus stays where the user types.
            if (m.Msg == 0x21)
            {
                // Mouse activate - eat it
                m.Result = (System.IntPtr)3;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// The label and the form are wired to the same three mouse handlers, so a drag can start
		/// on either one; the form's DimGray background matches the button's resting border colour.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TitleForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(5, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(17, 16);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.titleLabel.ForeColor = System.Drawing.Color.White;
            this.titleLabel.Location = new System.Drawing.Point(26, 3);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(64, 16);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Zenvania";
            this.titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TitleForm_MouseDown);
            this.titleLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TitleForm_MouseMove);
            this.titleLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TitleForm_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClose.BackgroundImage")));
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnClose.CausesValidation = false;
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Location = new System.Drawing.Point(414, 4);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(16, 16);
            this.btnClose.TabIndex = 1;
            this.btnClose.TabStop = false;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.MouseLeave += new System.EventHandler(this.btnClose_MouseLeave);
            this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseDown);
            this.btnClose.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseClick);
            this.btnClose.MouseEnter += new System.EventHandler(this.btnClose_MouseEnter);
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // TitleForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(435, 24);
            this.ControlBox = false;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(24, 24);
            this.Name = "TitleForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TitleForm";
            this.TopMost = true;
            this.SizeChanged += new System.EventHandler(this.TitleForm_SizeChanged);
            this.Activated += new System.EventHandler(this.TitleForm_Activated);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TitleForm_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TitleForm_MouseMove);
            this.LocationChanged += new System.EventHandler(this.TitleForm_LocationChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TitleForm_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region Movable title form - can drag around

        private void TitleForm_SizeChanged(object sender, EventArgs e)
        {
            // Keep the close button 4 px from the right edge; width 435 puts it at x 415.
            btnClose.Left = Width - 4 - btnClose.Width;
            // Invalidate followed by Update repaints the button at its new position at once,
            // rather than on a later paint message.
            btnClose.Invalidate();
            btnClose.Update();
        }

        private void btnClose_MouseEnter(object sender, EventArgs e)
        {
            // The border is orange while hovered, black while pressed, and DimGray again on
            // release or leave, so it blends into the strip at rest.
            btnClose.FlatAppearance.BorderColor = Color.Orange;
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.FlatAppearance.BorderColor = Color.DimGray;
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            btnClose.FlatAppearance.BorderColor = Color.Black;
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            btnClose.FlatAppearance.BorderColor = Color.DimGray;
        }

        private void TitleForm_MouseDown(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            // Points are kept in screen coordinates because both the label and the form raise
            // these events.
            clickPt = control.PointToScreen(e.Location);
            initialLocation = Location;

            // Capture also serves as the drag flag: MouseMove acts only while it is set, and
            // MouseUp clears it.
            Capture = true;
        }

        private void TitleForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (Capture)
            {
                Control c = (Control)sender;

                Point pointer = c.PointToScreen(e.Location);

                Point pt = new Point();
                // The new location is the start location plus pointer travel: start (100,50),
                // click (130,60) and pointer (140,80) give (110,70).
                int dx = initialLocation.X - clickPt.X;
                pt.X = pointer.X + dx;

                int dy = initialLocation.Y - clickPt.Y;
                pt.Y = pointer.Y + dy;

                // Setting Location raises LocationChanged, which moves the main form along with
                // the strip.
                Location = pt;
            }
        }

        private void TitleForm_MouseUp(object sender, MouseEventArgs e)
        {
            Capture = false;
        }

        private void TitleForm_LocationChanged(object sender, EventArgs e)
        {
            // The main form's top-left follows the title's bottom-left on every move, including
            // moves not made by dragging.
            mainForm.Location = new Point(Left, Bottom);
        }

        private void TitleForm_Activated(object sender, EventArgs e)
        {
        }


        #endregion

        private void btnClose_MouseClick(object sender, MouseEventArgs e)
        {
            // The click closes only the main form; this handler does not close the strip itself.
            mainForm.Close();
        }
    }
}
