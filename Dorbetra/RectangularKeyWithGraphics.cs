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
                int layers = keyDesign.BorderWidth;

                if (ShapePaths != null)
                    foreach (GraphicsPath old in ShapePaths)
                        old.Dispose();
                ShapePaths = new GraphicsPath[layers];
                
                int last = layers - 1;
                for (int i = 0, j = last; i < last; i++, j--)
                {
                    ShapePaths[i] = (GraphicsPath)value.Clone();
                    Matrix matrix = new Matrix();
                    matrix.Translate(j, j);
                    ShapePaths[i].Transform(matrix);
                    matrix.Dispose();
                }

                ShapePaths[last] = (GraphicsPath)value.Clone();
                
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
            // The text is centred vertically; TextPosition sets only X.
            SizeF size = graphics.MeasureString(Text, keyDesign.Font);
            Point point = TextPosition;
            int textHeight = (int)size.Height;
            point.Y = (((Control)this).Height - textHeight) / 2 + 1;

            point.X += keyDesign.BorderWidth;
            point.Y += keyDesign.BorderWidth;

            for (int layer = 0; layer < keyDesign.BorderWidth; layer++)
            {
                // Each later layer moves one pixel up and left, giving a stacked shadow built
                // from the shape brushes in order.
                graphics.FillPath(keyDesign.shapeBrushes[layer], ShapePaths[layer]);
                graphics.DrawString(Text, keyDesign.Font, keyDesign.shapeBrushes[layer], point.X, point.Y);

                point.X -= 1;
                point.Y -= 1;
            }
        }
    }
}
