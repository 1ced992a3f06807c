using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Dorbetra
{
    class TextKey : RectangularKey
    {
        protected int TextLeft;
        string[] Words;

        public TextKey()
        {
        }
        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        /// <summary>
        /// Splits the label at spaces so each word is drawn on its own line.
        /// </summary>
        public override string Text
        {
            set
            {
                base.Text = value;
                string[] Words1;
                string[] words;
                char[] separator = new char[] {' '};

                words = value.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                Words = words;

                // A label of only spaces (or empty) still gets one line holding the original text.
                if (words.Length == 0)
                {
                    Words1 = new string[] {value};
                    Words = Words1;
                }
            }
            get {return base.Text; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;

            int left;
            int i;
            float num6;
            float num7;
            PointF point;
            double num5;
            float num3;
            int stringFormat;
            double num9;
            Padding padding;
            // Every line uses the first word's measured size for both centring and line height.
            SizeF size2 = graphics.MeasureString(Words[0], keyDesign.Font);

            
            i = Words.Length;

            // Left, right or other non-centred alignments get a fixed indent of one eighteenth of
            // the width.
            if ((keyDesign.ContentAligment != ContentAlignment.MiddleCenter) && (keyDesign.ContentAligment != ContentAlignment.TopCenter) && (keyDesign.ContentAligment != ContentAlignment.BottomCenter))
            {
                num3 = ((Control)this).Width / 18;
            }
            else
            {
                num3 = ((Control)this).Width;
                num9 = (num3 - size2.Width);
                // Centred: half the free width after the border, e.g. (60 - 30 - 2) / 2 = 14.
                num3 = (float)((num9 - (float)keyDesign.BorderWidth) * 0.5);
            }

            stringFormat = -1 - keyDesign.BorderWidth;
            num7 = ((Control)this).Height + stringFormat;
            padding = Padding;

            float num10 = num7 - (size2.Height * i);
            
            // Centres the text block vertically, with Padding.Top added between lines.
            PointF point2 = new PointF(num3, (float)((num10 - ((float)(padding.Top * (i - 1))))) * 0.5f);

            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            graphics.TextContrast = 0;

            point = point2;
            left = 0;

            if (0 < i)
            {
                do
                {
                    float num8;
                    num6 = point.X;
                    // Brush 0 is drawn one pixel down and right as a shadow; brush 1 is then drawn
                    // at the true position.
                    num6 += 1f;
                    point.X = num6;
                    num8 = point.Y;
                    num8 += 1f;
                    point.Y = num8;
                    graphics.DrawString(Words[left], keyDesign.Font, keyDesign.shapeBrushes[0], point);
                    num6 = point.X;
                    num6 -= 1f;
                    point.X = num6;
                    num8 = point.Y;
                    num8 -= 1f;
                    point.Y = num8;
                    graphics.DrawString(Words[left], keyDesign.Font, keyDesign.shapeBrushes[1], point);
                    num5 = point.Y;
                    point.Y = (float)(size2.Height + padding.Top + num5);
                    left += 1;

                }
                while (left < i);
            }
        }
        
    }
}
