using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbetra
{
    /// <summary>
    /// Draws an up arrow and places the "Shift" label just to its right.
    /// </summary>
    class ShiftKey : RectangularKeyWithGraphics
    {
        public ShiftKey()
        {
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            Text = "Shift";
            double halfWidth1;
            double halfWidth;
            float num;
            float num2;
            float num3;
            float num4;
            float num5;
            float num6;
            double num8;
            float num9;
            float num10;
            double num12 = ((Control)this).Width;
            num10 = (float)(num12 - (keyDesign.BorderWidth << 1));
            double num11 = ((Control)this).Height;
            num4 = (float)(num11 - (keyDesign.BorderWidth << 1));
            num3 = (float)(num4 / 2.5);
            num2 = num4 / 6f;
            num = (float)(num4 / 2.7);
            num6 = num * 0.5f;
            // Keeps the stem at least one pixel wide on small keys.
            if (num2 < 1f)
            {
                num2 = 1f;
            }
            num5 = num10 / 12f;
            halfWidth = num * 0.5;
            num9 = (float)(num5 + halfWidth);
            // Centres the arrow vertically: its total height num3 sits in the middle of the inner
            // height, plus one pixel.
            num8 = (num4 - num3) * 0.5 + 1;
            GraphicsPath graphicsPath = new GraphicsPath();
            float num13 = (float)(num8 + num6);
            GraphicsPath graphicsPath2 = graphicsPath;
            halfWidth1 = num2 * 0.5;
            float num14 = (float)(num9 + halfWidth);
            graphicsPath2.AddLine(num9, (float)num8, num14, num13);
            float num15 = (float) (num9 + halfWidth1);
            graphicsPath2.AddLine(num14, num13, num15, num13);
            float num16 = (float)(num8 + num3);
            float num17 = (float) (num9 + halfWidth1);
            graphicsPath2.AddLine(num17, num13, num17, num16);
            float num18 = (float) (num9 - halfWidth1);
            graphicsPath2.AddLine(num17, num16, num18, num16);
            graphicsPath2.AddLine(num18, num16, num18, num13);
            float num19 = (float) (num9 - halfWidth);
            graphicsPath2.AddLine(num18, num13, num19, num13);        
            graphicsPath2.AddLine(num19, num13, num9, (float)num8);
            ShapePath = graphicsPath2;
            graphicsPath2.Dispose();
            // Text starts half a margin past the arrow's right side.
            TextPosition.X = (int)((double)(num5 + num) + num5 * 0.5);
        }
    }
}
