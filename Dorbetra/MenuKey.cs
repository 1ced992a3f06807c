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
        /// Draws a symbol from nine rectangles. The unit is 1/32 of the inner width, and the
        /// full height of 9 units is centred vertically.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            Text = "";
            GraphicsPath path = new GraphicsPath();
            int border = keyDesign.BorderWidth;
            // Inner size leaves one pixel plus the border on each side.
            int sizeChange = -1 - (border <<1);
            float innerWidth = ((Control)this).Width + sizeChange;
            float symbolWidth = innerWidth * 0.25f;
            float unit = symbolWidth * 0.125f;
            float symbolHeight = unit * 9;
            float left = (float)((innerWidth - symbolWidth) * 0.5);
            float top = (float)((((Control)this).Height + sizeChange - symbolHeight) * 0.5);
            RectangleF rect;
            
            path.StartFigure();

            //1. Top rectangle
            rect = new RectangleF(left, top, symbolWidth, unit);
            path.AddRectangle(rect);
            top = top + unit;
            float twoUnits = unit * 2.0f;

            //2.
            rect = new RectangleF(left, top, twoUnits, unit);
            path.AddRectangle(rect);
            double right = (double)left + symbolWidth;

            //3.
            rect = new RectangleF((float)(right - twoUnits), top, twoUnits, unit);
            path.AddRectangle(rect);

            //4.
            top = top + unit;
            rect = new RectangleF(left, top, symbolWidth, unit);
            path.AddRectangle(rect);
            top = top + unit;
            float sideHeight = unit * 6;

            //5.
            rect = new RectangleF(left, top, unit, sideHeight);
            // The side bars are 6 units tall.
            path.AddRectangle(rect);

            //6.
            rect = new RectangleF((float)(right - unit), top, unit, sideHeight);
            path.AddRectangle(rect);

            //7.
            top = top + unit;
            float barWidth = (float)(symbolWidth - unit * 4.0);
            float barLeft = left + twoUnits;
            rect = new RectangleF(barLeft, top, barWidth, unit);
            path.AddRectangle(rect);

            //8.
            top = top + twoUnits;
            rect = new RectangleF(barLeft, top, barWidth, unit);
            path.AddRectangle(rect);

            //9.
            rect = new RectangleF(left + unit, top + twoUnits, symbolWidth - twoUnits, unit);
            path.AddRectangle(rect);
            // Every rectangle sits in one path with winding fill, so overlaps fill solidly.
            path.CloseFigure();
            ShapePath = path;
            path.Dispose();
        }
    }
}
