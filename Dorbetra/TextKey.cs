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
                Words = value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);

                // A label of only spaces (or empty) still gets one line holding the original text.
                if (Words.Length == 0)
                {
                    Words = new string[] {value};
                }
            }
            get {return base.Text; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;

            float textX;
            // Every line uses the first word's measured size for both centring and line height.
            SizeF wordSize = graphics.MeasureString(Words[0], keyDesign.Font);

            int lineCount = Words.Length;

            // Left, right or other non-centred alignments get a fixed indent of one eighteenth of
            // the width.
            if ((keyDesign.ContentAligment != ContentAlignment.MiddleCenter) && (keyDesign.ContentAligment != ContentAlignment.TopCenter) && (keyDesign.ContentAligment != ContentAlignment.BottomCenter))
            {
                textX = ((Control)this).Width / 18;
            }
            else
            {
                textX = ((Control)this).Width;
                double freeWidth = (textX - wordSize.Width);
                // Centred: half the free width after the border, e.g. (60 - 30 - 2) / 2 = 14.
                textX = (float)((freeWidth - keyDesign.BorderWidth) * 0.5);
            }

            int sizeChange = -1 - keyDesign.BorderWidth;
            float innerHeight = ((Control)this).Height + sizeChange;
            Padding padding = Padding;

            float freeHeight = innerHeight - (wordSize.Height * lineCount);
            
            // Centres the text block vertically, with Padding.Top added between lines.
            PointF point = new PointF(textX, (freeHeight - padding.Top * (lineCount - 1)) * 0.5f);

            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            graphics.TextContrast = 0;

            for (int line = 0; line < lineCount; line++)
            {
                // Brush 0 is drawn one pixel down and right as a shadow; brush 1 is then drawn
                // at the true position.
                point.X += 1f;
                point.Y += 1f;
                graphics.DrawString(Words[line], keyDesign.Font, keyDesign.shapeBrushes[0], point);
                point.X -= 1f;
                point.Y -= 1f;
                graphics.DrawString(Words[line], keyDesign.Font, keyDesign.shapeBrushes[1], point);
                point.Y += wordSize.Height + padding.Top;
            }
        }
        
    }
}
