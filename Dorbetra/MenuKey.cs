using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbetra
{
    class MenuKey : RectangularKeyWithGraphics
    {
        public MenuKey()
        {
        }


        /// <summary>
        /// Draws a symbol from nine rectangles. The unit num is 1/32 of the inner width, and the
        /// full height of 9 units is centred vertically.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            Text = "";
            double num2;
            double num3;
            GraphicsPath path = new GraphicsPath();
            float num;
            float num4;
            float num5;
            float num7;
            float num8;
            float num10;
            float num11;
            float num12;
            float num14;
            float num16;
            int num13;
            int border = keyDesign.BorderWidth;
            // Inner size leaves one pixel plus the border on each side.
            num13 = -1 - (border <<1);
            num12 = ((Control)this).Width + num13;
            num4 = num12 * 0.25f;
            num = num4 * 0.125f;
            num11 = num * 9;
            num10 = (float)((num12 - num4) * 0.5);
            num16 = (float)(((float)(((Control)this).Height + num13) - num11) * 0.5);
            RectangleF rect;
            
            path.StartFigure();

            //1. Top rectangle
            rect = new RectangleF(num10, num16, num4, num);
            path.AddRectangle(rect);
            num16 = (float)(num16 + num);
            num14 = num * 2.0f;

            //2.
            rect = new RectangleF(num10, num16, num14, num);
            path.AddRectangle(rect);
            num2 = (double)num10 + (double)num4;
            num3 = (double)num * 2;

            //3.
            rect = new RectangleF((float)(num2 - num3), num16, num14, num);
            path.AddRectangle(rect);

            //4.
            num16 = num16 + num;
            rect = new RectangleF(num10, num16, num4,num);
            path.AddRectangle(rect);
            num16 = num16 + num;
            num7 = num * 6;

            //5.
            rect = new RectangleF(num10, num16, num, num7);
            // The side bars are 6 units tall.
            path.AddRectangle(rect);

            //6.
            rect = new RectangleF((float)(num2 - num), num16, num, num7);
            path.AddRectangle(rect);

            //7.
            num16 = num16 + num;
            num5 = (float)(num4 - num * 4.0);
            num8 = (float)(num10 + num3);
            rect = new RectangleF(num8, num16, num5, num);
            path.AddRectangle(rect);

            //8.
            num16 = (float)(num16 + num3);
            rect = new RectangleF(num8, num16, num5, num);
            path.AddRectangle(rect);

            //9.
            rect = new RectangleF((float)(num10 + num), (float)(num16 + num3), (float)(num4 - num3), num);
            path.AddRectangle(rect);
            // Every rectangle sits in one path with winding fill, so overlaps fill solidly.
            path.CloseFigure();
            ShapePath = path;
            path.Dispose();
        }
    }
}
