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
            float innerWidth = ((Control)this).Width - (keyDesign.BorderWidth << 1);
            float innerHeight = ((Control)this).Height - (keyDesign.BorderWidth << 1);
            float arrowHeight = (float)(innerHeight / 2.5);
            float stemWidth = innerHeight / 6f;
            float headWidth = (float)(innerHeight / 2.7);
            float headHeight = headWidth * 0.5f;
            // Keeps the stem at least one pixel wide on small keys.
            if (stemWidth < 1f)
            {
                stemWidth = 1f;
            }
            float margin = innerWidth / 12f;
            double halfHeadWidth = headWidth * 0.5;
            float centerX = (float)(margin + halfHeadWidth);
            // Centres the arrow vertically: its total height arrowHeight sits in the middle of the
            // inner height, plus one pixel.
            double topY = (innerHeight - arrowHeight) * 0.5 + 1;
            GraphicsPath graphicsPath = new GraphicsPath();
            float headBaseY = (float)(topY + headHeight);
            double halfStemWidth = stemWidth * 0.5;
            float headRightX = (float)(centerX + halfHeadWidth);
            graphicsPath.AddLine(centerX, (float)topY, headRightX, headBaseY);
            float stemRightX = (float) (centerX + halfStemWidth);
            graphicsPath.AddLine(headRightX, headBaseY, stemRightX, headBaseY);
            float bottomY = (float)(topY + arrowHeight);
            graphicsPath.AddLine(stemRightX, headBaseY, stemRightX, bottomY);
            float stemLeftX = (float) (centerX - halfStemWidth);
            graphicsPath.AddLine(stemRightX, bottomY, stemLeftX, bottomY);
            graphicsPath.AddLine(stemLeftX, bottomY, stemLeftX, headBaseY);
            float headLeftX = (float) (centerX - halfHeadWidth);
            graphicsPath.AddLine(stemLeftX, headBaseY, headLeftX, headBaseY);
            graphicsPath.AddLine(headLeftX, headBaseY, centerX, (float)topY);
            ShapePath = graphicsPath;
            graphicsPath.Dispose();
            // Text starts half a margin past the arrow's right side.
            TextPosition.X = (int)(margin + headWidth + margin * 0.5);
        }
    }
}
