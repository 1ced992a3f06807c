using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvania.Settings
{
	/// <summary>
	/// The Settings window: the keyboard's opacity, its colour and which key panels it shows. A
	/// change made here raises SettingsChanged; closing the window only hides it.
	/// </summary>
	public class Settings : Form
	{
		public enum VisibilityModeSetting
		{
			ShowOnRequest
		}

		#region Fields
		private System.Windows.Forms.Label opacityLabel;
		private Zenvania.Controls.Slider opacitySlider;
		private System.Windows.Forms.Label colorLabel;
		private Zenvania.Controls.ColorButton colorButton;
		private System.Windows.Forms.ColorDialog colorDialog;
		private Zenvania.Controls.GroupBox panelsGroupBox;
		private System.Windows.Forms.CheckBox functionalCheckBox;
		private System.Windows.Forms.CheckBox standardCheckBox;
		private System.Windows.Forms.CheckBox navigationCheckBox;
		private System.Windows.Forms.CheckBox numericCheckBox;
		private VisibilityModeSetting visibilityMode;
		#endregion

		public event EventHandler SettingsChanged;

		#region Constructor
		public Settings()
		{
			visibilityMode = VisibilityModeSetting.ShowOnRequest;
			InitializeComponent();
		}
		#endregion

		#region Properties
		public VisibilityModeSetting VisibilityMode
		{
			get { return visibilityMode; }
			set { visibilityMode = value; }
		}

		// The slider holds the opacity in percent.
		public double FormOpacity
		{
			// The slider runs from 10 to 100, so opacity runs from 0.1 to 1.0; 0.6 is stored as
			// 60.
			get { return opacitySlider.Value / 100.0; }
			set { opacitySlider.Value = (int)Math.Round(value * 100.0); }
		}

		public Color KeyboardBackground
		{
			// The chosen colour is kept in the button's ForeColor, which also shows it; no
			// separate field holds it.
			get { return colorButton.ForeColor; }
			set { colorButton.ForeColor = value; }
		}

		public bool FunctionalOn
		{
			get { return functionalCheckBox.Checked; }
			set { functionalCheckBox.Checked = value; }
		}

		public bool StandardOn
		{
			get { return standardCheckBox.Checked; }
			set { standardCheckBox.Checked = value; }
		}

		public bool NavigationOn
		{
			get { return navigationCheckBox.Checked; }
			set { navigationCheckBox.Checked = value; }
		}

		public bool NumericOn
		{
			get { return numericCheckBox.Checked; }
			set { numericCheckBox.Checked = value; }
		}
		#endregion

		#region Initialization
		private void InitializeComponent()
		{
			this.opacityLabel = new System.Windows.Forms.Label();
			this.opacitySlider = new Zenvania.Controls.Slider();
			this.colorLabel = new System.Windows.Forms.Label();
			this.colorButton = new Zenvania.Controls.ColorButton();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.panelsGroupBox = new Zenvania.Controls.GroupBox();
			this.functionalCheckBox = new System.Windows.Forms.CheckBox();
			this.standardCheckBox = new System.Windows.Forms.CheckBox();
			this.navigationCheckBox = new System.Windows.Forms.CheckBox();
			this.numericCheckBox = new System.Windows.Forms.CheckBox();
			this.panelsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// opacityLabel
			// 
			this.opacityLabel.AutoSize = true;
			this.opacityLabel.Location = new System.Drawing.Point(12, 15);
			this.opacityLabel.Name = "opacityLabel";
			this.opacityLabel.Text = "Opacity";
			// 
			// opacitySlider
			// 
			this.opacitySlider.BorderColor = System.Drawing.Color.White;
			this.opacitySlider.BorderWidth = 1;
			this.opacitySlider.Location = new System.Drawing.Point(110, 13);
			this.opacitySlider.Maximum = 100;
			this.opacitySlider.Minimum = 10;
			this.opacitySlider.Name = "opacitySlider";
			this.opacitySlider.Size = new System.Drawing.Size(170, 18);
			this.opacitySlider.Scroll += new Zenvania.Controls.Slider.ScrollHandler(this.opacitySlider_Scroll);
			// 
			// colorLabel
			// 
			this.colorLabel.AutoSize = true;
			this.colorLabel.Location = new System.Drawing.Point(12, 48);
			this.colorLabel.Name = "colorLabel";
			this.colorLabel.Text = "Keyboard colour";
			// 
			// colorButton
			// 
			this.colorButton.BorderColor = System.Drawing.Color.White;
			this.colorButton.BorderWidth = 1;
			this.colorButton.Location = new System.Drawing.Point(110, 44);
			this.colorButton.Name = "colorButton";
			this.colorButton.Size = new System.Drawing.Size(60, 22);
			this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
			// 
			// panelsGroupBox
			// 
			this.panelsGroupBox.Controls.Add(this.functionalCheckBox);
			this.panelsGroupBox.Controls.Add(this.standardCheckBox);
			this.panelsGroupBox.Controls.Add(this.navigationCheckBox);
			this.panelsGroupBox.Controls.Add(this.numericCheckBox);
			this.panelsGroupBox.LeftIndent = 10;
			this.panelsGroupBox.LineColor = System.Drawing.Color.White;
			this.panelsGroupBox.LineWidth = 1;
			this.panelsGroupBox.Location = new System.Drawing.Point(12, 80);
			this.panelsGroupBox.Name = "panelsGroupBox";
			this.panelsGroupBox.Size = new System.Drawing.Size(268, 128);
			this.panelsGroupBox.Text = "Panels";
			this.panelsGroupBox.TextMargin = 3;
			// 
			// functionalCheckBox
			// 
			this.functionalCheckBox.Location = new System.Drawing.Point(15, 22);
			this.functionalCheckBox.Name = "functionalCheckBox";
			this.functionalCheckBox.Size = new System.Drawing.Size(200, 22);
			this.functionalCheckBox.Text = "Functional keys";
			this.functionalCheckBox.Click += new System.EventHandler(this.panelCheckBox_Click);
			// 
			// standardCheckBox
			// 
			this.standardCheckBox.Location = new System.Drawing.Point(15, 47);
			this.standardCheckBox.Name = "standardCheckBox";
			this.standardCheckBox.Size = new System.Drawing.Size(200, 22);
			this.standardCheckBox.Text = "Standard keys";
			this.standardCheckBox.Click += new System.EventHandler(this.panelCheckBox_Click);
			// 
			// navigationCheckBox
			// 
			this.navigationCheckBox.Location = new System.Drawing.Point(15, 72);
			this.navigationCheckBox.Name = "navigationCheckBox";
			this.navigationCheckBox.Size = new System.Drawing.Size(200, 22);
			this.navigationCheckBox.Text = "Navigation keys";
			this.navigationCheckBox.Click += new System.EventHandler(this.panelCheckBox_Click);
			// 
			// numericCheckBox
			// 
			this.numericCheckBox.Location = new System.Drawing.Point(15, 97);
			this.numericCheckBox.Name = "numericCheckBox";
			this.numericCheckBox.Size = new System.Drawing.Size(200, 22);
			this.numericCheckBox.Text = "Numeric keys";
			this.numericCheckBox.Click += new System.EventHandler(this.panelCheckBox_Click);
			// 
			// Settings
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.ClientSize = new System.Drawing.Size(292, 220);
			this.Controls.Add(this.opacityLabel);
			this.Controls.Add(this.opacitySlider);
			this.Controls.Add(this.colorLabel);
			this.Controls.Add(this.colorButton);
			this.Controls.Add(this.panelsGroupBox);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Settings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Settings";
			this.TopMost = true;
			this.panelsGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Base runs first, so FormClosing listeners have already run and cannot undo the cancel
		/// set after them. Closes for any other reason, such as application exit, go through.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}

		private void OnSettingsChanged()
		{
			// Null when nothing has subscribed.
			if (SettingsChanged != null)
				SettingsChanged(this, EventArgs.Empty);
		}

		private void opacitySlider_Scroll()
		{
			OnSettingsChanged();
		}

		private void colorButton_Click(object sender, EventArgs e)
		{
			// The dialog opens on the current colour; Cancel leaves the colour alone and raises
			// nothing.
			colorDialog.Color = KeyboardBackground;
			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				KeyboardBackground = colorDialog.Color;
				OnSettingsChanged();
			}
		}

		/// <summary>
		/// Shared by all four panel boxes; listeners read the four On properties. Click is not
		/// raised when code sets Checked, so loading values raises no change.
		/// </summary>
		private void panelCheckBox_Click(object sender, EventArgs e)
		{
			OnSettingsChanged();
		}
		#endregion
	}
}
