/*
 * Check box that shows bitmaps instead of the standard glyph. Assigning any of the four bitmap
 * properties resizes the control to fit the bitmaps that are set. Painting first draws the parent
 * beneath the control, then the checked or unchecked bitmap at the top-left corner. Only those two
 * bitmaps are drawn in OnPaint; the highlighted ones count only toward the size.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenvania.Controls
{
	public class ImageCheckBox : System.Windows.Forms.CheckBox
	{
        private Bitmap checkedBitmap    = null;
        private Bitmap uncheckedBitmap  = null;
        private Bitmap checkedHighlightedBitmap    = null;
        private Bitmap uncheckedHighlightedBitmap  = null;
 
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public ImageCheckBox()
		{
            // AutoSize is off so the size set from the bitmaps is kept rather than fitted to the
            // text.
            this.AutoSize = false;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        public Bitmap CheckedBitmap
        {
            get { return checkedBitmap; }
            set
            {
                checkedBitmap = value;
                // Each setter stores the value and resizes at once; a null bitmap is simply left
                // out of the size.
                OnBitmapsChanged();
            }
        }

        public Bitmap UncheckedBitmap
        {
            get { return uncheckedBitmap; }
            set
            {
                uncheckedBitmap = value;
                OnBitmapsChanged();
            }
        }

        public Bitmap CheckedHighlightedBitmap
        {
            get { return checkedHighlightedBitmap; }
            set
            {
                checkedHighlightedBitmap = value;
                OnBitmapsChanged();
            }
        }

        public Bitmap UncheckedHighlightedBitmap
        {
            get { return uncheckedHighlightedBitmap; }
            set
            {
                uncheckedHighlightedBitmap = value;
                OnBitmapsChanged();
            }
        }


        /// <summary>
        /// Takes the largest width and the largest height separately over the non-null bitmaps, so
        /// the result may match none of them: 16x20 and 24x12 give 24x20. With no bitmaps set, the
        /// control shrinks to 0x0.
        /// </summary>
        private void OnBitmapsChanged()
        {
            Size maxSize = new Size(0, 0);
            if (checkedBitmap != null)
            {
                if (checkedBitmap.Size.Width > maxSize.Width)
                    maxSize.Width = checkedBitmap.Size.Width;
                if (checkedBitmap.Size.Height > maxSize.Height)
                    maxSize.Height = checkedBitmap.Size.Height;
            }
            if (uncheckedBitmap != null)
            {
                if (uncheckedBitmap.Size.Width > maxSize.Width)
                    maxSize.Width = uncheckedBitmap.Size.Width;
                if (uncheckedBitmap.Size.Height > maxSize.Height)
                    maxSize.Height = uncheckedBitmap.Size.Height;
            }
            if (checkedHighlightedBitmap != null)
            {
                if (checkedHighlightedBitmap.Size.Width > maxSize.Width)
                    maxSize.Width = checkedHighlightedBitmap.Size.Width;
                if (checkedHighlightedBitmap.Size.Height > maxSize.Height)
                    maxSize.Height = checkedHighlightedBitmap.Size.Height;
            }
            if (uncheckedHighlightedBitmap != null)
            {
                if (uncheckedHighlightedBitmap.Size.Width > maxSize.Width)
                    maxSize.Width = uncheckedHighlightedBitmap.Size.Width;
                if (uncheckedHighlightedBitmap.Size.Height > maxSize.Height)
                    maxSize.Height = uncheckedHighlightedBitmap.Size.Height;
            }
            this.Size = maxSize;
        }
        
        
        /// <summary>
        /// Paints the parent into this control's surface to fake transparency. Shifting the origin
        /// by minus this control's location makes the parent draw at its own coordinates, and the
        /// clip limits it to the area this control covers.
        /// </summary>
        private void PaintParent(Graphics g)
        {
            if (Parent != null)
            {
                Rectangle r = new Rectangle(Left, Top, Width, Height);
                g.TranslateTransform(-r.X, -r.Y);
                PaintEventArgs e = new PaintEventArgs(g, r);
                // Exceptions from the parent's painting are swallowed so the bitmap is still
                // drawn, and the origin shift is undone afterwards either way.
                try
                {
                    g.SetClip(r);
                    InvokePaintBackground(Parent, e);
                    InvokePaint(Parent, e);
                }
                catch { ; }
                g.TranslateTransform(r.X, r.Y);
            }
        }


        protected override void OnPaint(PaintEventArgs pe)
        {

            // The parent goes first so the bitmap, drawn unscaled at 0,0, lands on top and its
            // transparent pixels show the parent.
            PaintParent(pe.Graphics);
            if (this.Checked) {
                if (checkedBitmap != null)
                    pe.Graphics.DrawImage(checkedBitmap, 0, 0);
            } else {
                if (uncheckedBitmap != null)
                    pe.Graphics.DrawImage(uncheckedBitmap, 0, 0);
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here, not the assigned bitmaps.
			if (disposing && components != null)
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
			this.components = new System.ComponentModel.Container();
            
        }
		#endregion
    }
}
