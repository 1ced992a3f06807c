/*
 * Holds a group of keys and places them from unscaled geometry. UpdateLayout multiplies the double
 * Left, Top, Width and Height by Scale, then pushes the scale into every child key and lays each
 * one out.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dorbetra
{
    class KeyPanel : Panel
    {
        protected double _Left, _Top, _Width, _Height, _Scale;
        protected bool _On;

        public KeyPanel()
        {
            DoubleBuffered = true;
        }

        #region Properties
        public bool On
        {
            get { return _On; }
            set { _On = value; }
        }

        /// <summary>
        /// These hide Control's integer Left, Top, Width and Height, so code holding a KeyPanel
        /// reference sets unscaled units, not pixels.
        /// </summary>
        public virtual double Left
        {
            get { return _Left; }
            set { _Left = value; }
        }

        public virtual double Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        public virtual double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        public virtual double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        public virtual double Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }
        #endregion  // Properties

        public void UpdateLayout()
        {
            Point loc = new Point((int)(_Left * _Scale), (int)(_Scale * _Top));
            Location = loc;

            // Adding 1 before truncating leaves a pixel of slack: width 100 at scale 1.5 becomes
            // 151.
            Size = new Size((int)(_Width * _Scale + 1.0), (int)(_Height * _Scale + 1.0));

            foreach (KeyBase k in Controls)
            {
                k.Scale = _Scale;

                k.UpdateLayout();
            }
        }
    }
}
