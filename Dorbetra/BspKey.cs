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
            GraphicsPath graphicsPath = new GraphicsPath();

            float innerWidth = ((Control)this).Width - (keyDesign.BorderWidth << 1);
            float innerHeight = ((Control)this).Height - (keyDesign.BorderWidth << 1);
            float headSize = (float) (innerHeight / 3.5);
            float thickness = innerHeight / 12f;
            float margin = innerWidth / 6f;
            float shaftLength = innerWidth - margin * 2;

            // Keeps the shaft at least one pixel thick on small keys.
            if (thickness < 1f)
            {
                thickness = 1f;
            }
            float startX = margin - 1f;
            // The arrow's centre line lies at half the inner height.
            float yMid = (float) (keyDesign.BorderWidth + innerHeight * 0.5 - 1);

            double halfHead = headSize * 0.5;
            float headTopY = (float) (yMid - halfHead);
            
            float headX = startX + headSize;
            
            graphicsPath.AddLine(startX, yMid, headX, headTopY);

            double halfThickness = thickness * 0.5;
            float shaftTopY = (float) (yMid - halfThickness);
            graphicsPath.AddLine(headX, headTopY, headX, shaftTopY);

            float endX = startX + shaftLength;
            graphicsPath.AddLine(headX, shaftTopY, endX, shaftTopY);
            // This segment has zero length.
            graphicsPath.AddLine(endX, shaftTopY, endX, shaftTopY);
            float shaftBottomY = (float) (yMid + halfThickness);
            graphicsPath.AddLine(endX, shaftBottomY, headX, shaftBottomY);

            float headBottomY = (float) (yMid + halfHead);

            graphicsPath.AddLine(headX, shaftBottomY, headX, headBottomY);
            graphicsPath.AddLine(headX, headBottomY, startX, yMid);

            ShapePath = graphicsPath;
            graphicsPath.Dispose();

           

        }
    }
}
