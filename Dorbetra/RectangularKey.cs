using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dorbetra
{
    class RectangularKey : KeyBase
    {
        protected GraphicsPath[] borderPaths;

        public RectangularKey()
        {
        }

        /// <summary>
        /// Assigning a design makes one empty path per border layer and copies the back colour to
        /// the control.
        /// </summary>
        public override KeyDesign keyDesign
        {
            set
            {
                base.keyDesign = value;

                uint i = 0;
                int j = keyDesign.BorderWidth;
                if (borderPaths != null)
                    foreach (GraphicsPath old in borderPaths)
                        old.Dispose();
                borderPaths = new GraphicsPath[j];

                if (0 < j)
                {
                    do
                    {
                        borderPaths[(int) i] = new GraphicsPath(FillMode.Winding);
                        i += 1;
                    }
                    while ((int) i < j);
                }

                Color backColor = keyDesign.BackColor;
                BackColor = backColor;
            }
            get { return base.keyDesign;}
        }

        /// <summary>
        /// Builds the rounded-rectangle outline inside the pixel bounds, leaving room for the
        /// layered border offsets.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            int width = ((Control)this).Width;
            int height = ((Control)this).Height;
            double d;
            double d2;
            int borderWidth = keyDesign.BorderWidth;
            float num2 = (float)(width - borderWidth - 1);
            float num3 = (float)(height - borderWidth - 1);

            // Keeps a positive height for very small keys so the arcs stay valid.
            if (num3 <= 0f)
            {
                num3 = 10f;
            }
            // Arcs use a square of twice the radius; e.g. radius 15 uses a 30×30 box in each
            // corner.
            float num5 = (float)keyDesign.CurveRadius;
            float num4 = num5 * 2f;
            float num6 = num2 - 1f;
            float num7 = num3 - 1f;

            GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
            RectangleF rect = new RectangleF(0f, 0f, num4, num4);
            // Corners go clockwise from the top-left, each joined to the next by a straight edge.
            graphicsPath.AddArc(rect, 180f, 90f);
            double num9 = num6 - num5;
            d2 = num5 + 0f;
            graphicsPath.AddLine((float)d2, 0f, (float)num9, 0f);
            d = num6 - num4;
            RectangleF rectangleF2 = new RectangleF((float)d, 0f, num4, num4);
            graphicsPath.AddArc(rectangleF2, 270f, 90f);
            double num11 = num7 - num5;
            graphicsPath.AddLine(num6, (float)d2, num6, (float)num11);
            double num13 = num7 - num4;
            RectangleF rectangleF = new RectangleF((float)d, (float)num13, num4, num4);
            graphicsPath.AddArc(rectangleF, 0f, 90f);
            graphicsPath.AddLine((float)num9, (float)num7, (float)d2, (float)num7);
            RectangleF rectangleF3 = new RectangleF(0f, (float)num13, num4, num4);
            graphicsPath.AddArc(rectangleF3, 90f, 90f);
            graphicsPath.AddLine(0f, (float)num11, 0f, (float)d2);
            BorderPath = graphicsPath;
            graphicsPath.Dispose();
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && borderPaths != null)
                foreach (GraphicsPath old in borderPaths)
                    old.Dispose();
            base.Dispose(disposing);
        }
    }
}
