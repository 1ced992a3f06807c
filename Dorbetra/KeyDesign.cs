using System;
using System.Drawing;

namespace Dorbetra
{
    /// <summary>
    /// Shared look of a key: border pens and shape brushes indexed per border layer, plus font,
    /// curve radius and highlight colour.
    /// </summary>
    class KeyDesign
    {
        public int BorderWidth;
        public Pen[] borderPens;

        public SolidBrush[] shapeBrushes;
        public SolidBrush HighlightBrush;

        protected Color _BackColor;
        protected double _curveRadius;
        protected Font _Font;
        protected ContentAlignment _contentAligment;

        public KeyDesign()
        {
        }

        /// <summary>
        /// The font is first sized to dScale pixels, then rescaled so the text's measured width
        /// equals size.Width.
        /// </summary>
        public virtual void RecalcLayout(double dScale, string text, Size size, Graphics gr)
        {
            if (_Font != null)
                _Font.Dispose();
            _Font = new Font("Tahoma", (float)dScale, FontStyle.Bold, GraphicsUnit.Pixel);

            // A zero width or height skips the fit, leaving the font at dScale pixels and the
            // curve radius unchanged.
            if ( (size.Width!= 0) && (size.Height != 0))
            {
                SizeF sizeText = gr.MeasureString(text, _Font);
                double dWidth = sizeText.Width;
                // Ratio of measured text width to target width, e.g. 120 px text in a 60 px key
                // gives 2, so the font height halves.
                float fCoefficient = (float)(dWidth / size.Width);

                _Font.Dispose();
                _Font = new Font("Tahoma", (float)(dScale / fCoefficient), FontStyle.Bold, GraphicsUnit.Pixel);
                // Corner radius grows with scale: dScale 10 gives a radius of 15.
                _curveRadius = dScale * 1.5;
            }
        }

        public ContentAlignment ContentAligment
        {
            get { return _contentAligment; }
            set { _contentAligment = value; }
        }

        public Font Font
        {
            get { return _Font; }
            set { _Font = value; }
        }

        public double CurveRadius
        {
            get { return _curveRadius; }
            set { _curveRadius = value; }
        }
        public Color HighlightColor
        {
            get { return HighlightBrush.Color; }
            // Setting replaces the brush, so readers must fetch HighlightBrush again rather than
            // keep the old instance.
            set { HighlightBrush = new SolidBrush(value); }
        }

        /// <summary>
        /// Setting the colour also makes one border pen and one shape brush per border layer, as
        /// shades of it that go from the colour towards white on a dark colour and towards black
        /// on a light one, layer 0 nearest the colour.
        /// </summary>
        public Color BackColor
        {
            get { return _BackColor; }
            set
            {
                _BackColor = value;
                double h, s, l;
                RGB2HSL(value.R, value.G, value.B, out h, out s, out l);
                Color target = (l > 0.5) ? Color.Black : Color.White;

                borderPens = new Pen[BorderWidth];
                shapeBrushes = new SolidBrush[BorderWidth];
                for (int i = 0; i < BorderWidth; ++i)
                {
                    // With BorderWidth 2 the layers lie 40% and 80% of the way to the target.
                    double f = 0.8 * (i + 1) / BorderWidth;
                    Color shade = Color.FromArgb(
                        (int)(value.R + (target.R - value.R) * f),
                        (int)(value.G + (target.G - value.G) * f),
                        (int)(value.B + (target.B - value.B) * f));
                    borderPens[i] = new Pen(shade);
                    shapeBrushes[i] = new SolidBrush(shade);
                }
            }
        }

        /// <summary>
        /// Converts 0-255 RGB to hue in degrees (0 to under 360) and saturation and lightness in
        /// 0-1.
        /// </summary>
        void RGB2HSL(int R, int G, int B, out double h, out double s, out double l)
        {
            h = 0.0;
            s = 0;
            l = 0;

            double r = R / 255.0;
            double g = G / 255.0;
            double b = B / 255.0;

            double cmax;
            double cmin;
            double delta;

            cmax = Math.Max(r, Math.Max(g, b));
            cmin = Math.Min(r, Math.Min(g, b));

            if (cmax == cmin)
            {
                h = 0;
            }else
            {
                if (cmax == r)
                {
                    

                    if (g >= b)
                    {
                        h = (g - b) * 60.0 / (cmax - cmin);
                    }
                    else if (g < b)
                    {
                        // Adding 360 keeps the hue non-negative when the red-max case gives a
                        // negative angle.
                        h = (g - b) * 60.0 / (cmax - cmin) + 360.0;
                    }
                }
                else if (cmax == g)
                {
                    h = (b - r) * 60.0 / (cmax - cmin) + 120.0;
                }
                else if (cmax == b)
                {
                    h = (r - g) * 60.0 / (cmax - cmin) + 240.0;
                }
            }

            delta = cmin + cmax;
            double ll = delta * 0.5;

            l = ll;
            
            // Grey and black have no saturation, and this also avoids dividing by a zero sum.
            if (ll == 0.0 || cmax == cmin)
            {
                s = 0;
            }else
            {
                if (ll > 0.0 && ll <= 0.5)
                {
                    s = (cmax - cmin) / delta;
                }else if (ll > 0.5)
                {
                    s = (cmax - cmin) / (2.0 - delta);
                }
            }
        }

    }
}
