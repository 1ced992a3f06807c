using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbetra
{
    class BspKey : RectangularKeyWithGraphics
    {
        public BspKey()
        {
            
        }

        /// <summary>
        /// Draws a left arrow whose head is about 1/3.5 of the inner height and whose shaft spans
        /// two thirds of the inner width.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            // An empty label means only the arrow is drawn.
            Text = "";
            double halfHeight2;
            GraphicsPath graphicsPath = new GraphicsPath();

            float num;
            float num2;
            float num3;
            float num4;
            float num5;
            float num6;

            double num7;
            double num11 = ((Control)this).Width;
            
            num6 = (float) (num11 - (keyDesign.BorderWidth << 1));
            double num10 = ((Control)this).Height;
            num5 = (float) (num10 - (keyDesign.BorderWidth << 1));
            num4 = (float) (num5 / 3.5);
            num3 = num5 / 12f;
            num2 = num6 / 6f;
            num = (float) (num6 - num2 * 2);

            // Keeps the shaft at least one pixel thick on small keys.
            if (num3 < 1f)
            {
                num3 = 1f;
            }
            float num12 = num2 - 1f;
            // The arrow's centre line lies at half the inner height.
            float num13 = (float) (keyDesign.BorderWidth + num5 * 0.5 - 1);

            halfHeight2 = num4 * 0.5;
            float num14 = (float) (num13 - halfHeight2);
            
            float num17 = (float)(num12 + num4);
            
            graphicsPath.AddLine(num12, num13, num17, num14);

            double halfHeight = num3 * 0.5;
            float num15 = (float) (num13 - halfHeight);
            graphicsPath.AddLine(num17, num14, num17, num15);

            float num16 = (float) (num12 + num);
            graphicsPath.AddLine(num17, num15, num16, num15);
            // This segment has zero length.
            graphicsPath.AddLine(num16, num15, num16, num15);
            float num18 = (float) (num13 + halfHeight);
            graphicsPath.AddLine(num16, num18, num17, num18);

            num7 = num13 + halfHeight2;

            graphicsPath.AddLine(num17, num18, num17, (float)num7);
            graphicsPath.AddLine(num17, (float)num7, num12, num13);

            ShapePath = graphicsPath;
            graphicsPath.Dispose();

           

        }
    }
}
