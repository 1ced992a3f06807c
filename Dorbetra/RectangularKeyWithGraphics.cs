using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbetra
{
    /// <summary>
    /// Key drawing a vector symbol and optional text, each in BorderWidth layers offset by one
    /// pixel.
    /// </summary>
    class RectangularKeyWithGraphics : RectangularKey
    {
        public Point TextPosition;
        protected GraphicsPath[] ShapePaths;

        /// <summary>
        /// Layers the shape the same way BorderPath layers the outline: layer i is shifted by
        /// BorderWidth-1-i pixels.
        /// </summary>
        public GraphicsPath ShapePath
        {
            set
            {
                int j;
                int left = keyDesign.BorderWidth;

                if (ShapePaths != null)
                    foreach (GraphicsPath old in ShapePaths)
                        old.Dispose();
                ShapePaths = new GraphicsPath[left];
                
                GraphicsPath selfObj;
                int i = 0;
                
                int last = left - 1;
                if (1 <= last)
                {
                    j = left - 1;
                    do
                    {
                        ShapePaths[i] = (GraphicsPath)value.Clone();
                        Matrix matrix = new Matrix();
                        float xOffset = j;
                        matrix.Translate(xOffset, xOffset);
                        selfObj = ShapePaths[i];
                        selfObj.Transform(matrix);
                        matrix.Dispose();
                        i += 1;
                        j -= 1;
                    }
                    while (i < last);
                }

                ShapePaths[left - 1] = (GraphicsPath)value.Clone();
                
            }
            get
            {
                return ShapePaths[keyDesign.BorderWidth - 1];
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            uint border;
            int borderWidth;
            int Sub;
            Point point;
            int top;
            // The text is centred vertically; TextPosition sets only X.
            SizeF size = graphics.MeasureString(Text, keyDesign.Font);
            point = TextPosition;
            borderWidth = (int)((double)(size.Height));
            top = (((Control)this).Height - borderWidth) / 2 + 1;
            point.Y = (int)top;

            point.X += keyDesign.BorderWidth;
            point.Y += keyDesign.BorderWidth;

            border = 0;
            if (0 < keyDesign.BorderWidth)
            {
                do
                {
                    // Each later layer moves one pixel up and left, giving a stacked shadow built
                    // from the shape brushes in order.
                    graphics.FillPath(keyDesign.shapeBrushes[border], ShapePaths[border]);
                    graphics.DrawString(Text, keyDesign.Font, keyDesign.shapeBrushes[border], point.X, point.Y);

                    Sub = point.X - 1;
                    point.X = Sub;
                    Sub = point.Y - 1;
                    point.Y = (int)Sub;
                    border += 1;
                }
                while (border < keyDesign.BorderWidth);
            }

           
        }
    }
}
