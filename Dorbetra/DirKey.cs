/*
 * Draws a key face that shows only an arrow. After the base layout runs, UpdateLayout traces a
 * left-pointing arrow inside the border as a closed path. It then turns the arrow in quarter turns
 * about the key's middle to match the chosen direction and hands it to ShapePath.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbetra
{
    class DirKey : RectangularKeyWithGraphics
    {
        /// <summary>
        /// Direction codes for the constructor; each step turns the arrow a further 90 degrees
        /// clockwise on screen, starting from left.
        /// </summary>
        public struct ARROW
        {
            public readonly static int
                LEFT = 0,
                UP = 1,
                RIGHT = 2,
                DOWN = 3;
        };

        protected int direction;    // 0,1,2,3 = <,^,>,V
        public DirKey(int dir)
        {
            direction = dir;
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();

            // Set text
            Text = "";  // No text

            // Graphics, draw arrow
            // Right and bottom within border
            float right, bottom, yMid;
            // Inner extent with the border taken off both sides. For a 60x40 key with a 2 px
            // border, right is 55 and bottom is 35, so H is 10, W is about 2.9 and B is 13.75. The
            // shaft then runs from x 12.75 to 40.25 at yMid 17.5.
            right = (float)(((Control)this).Width - (keyDesign.BorderWidth << 1) - 1.0);
            bottom = (float)(((Control)this).Height - (keyDesign.BorderWidth << 1) - 1.0);
            float H = (float)(bottom / 3.5);    // arrow head size
            float W = bottom / 12;              // shaft thickness
            float B = right * 0.25f;
            float rightX = (float)(right - B * 2.0);

            if (W < 1.0f)
            {
                W = 1.0f;
            }

            float startX = B - 1.0f;
            yMid = bottom * 0.5f;
            GraphicsPath path = new GraphicsPath();

            // Arrow head
            double halfHead = H * 0.5;
            float headTopY = (float)(yMid - halfHead);
            float headX = startX + H;
            path.AddLine(startX, yMid, headX, headTopY);

            // Shaft
            double halfThickness = W * 0.5;
            float shaftTopY = (float)(yMid - halfThickness);
            path.AddLine(headX, headTopY, headX, shaftTopY);
            float endX = startX + rightX;
            path.AddLine(headX, shaftTopY, endX, shaftTopY);
            path.AddLine(endX, shaftTopY, endX, shaftTopY);
            float shaftBottomY = (float)(yMid + halfThickness);
            path.AddLine(endX, shaftBottomY, headX, shaftBottomY);

            float headBottomY = (float)(yMid + halfHead);
            path.AddLine(headX, shaftBottomY, headX, headBottomY);
            path.AddLine(headX, headBottomY, startX, yMid);

            if (direction != 0)
            {
                Matrix rotMatrix = new Matrix();
                PointF pt = new Point((int)(right * 0.5), (int)(bottom * 0.5));
                // The GDI+ y axis points down, so a positive angle turns clockwise: 1 makes the
                // arrow point up, 2 right and 3 down.
                rotMatrix.RotateAt((float)(direction * 90.0), pt);
                path.Transform(rotMatrix);
                rotMatrix.Dispose();
            }

            ShapePath = path;
            path.Dispose();
        }
    }
}
