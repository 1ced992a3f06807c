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

                int j = keyDesign.BorderWidth;
                if (borderPaths != null)
                    foreach (GraphicsPath old in borderPaths)
                        old.Dispose();
                borderPaths = new GraphicsPath[j];

                for (int i = 0; i < j; i++)
                {
                    borderPaths[i] = new GraphicsPath(FillMode.Winding);
                }

                BackColor = keyDesign.BackColor;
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
            int borderWidth = keyDesign.BorderWidth;
            float innerRight = width - borderWidth - 1;
            float innerBottom = height - borderWidth - 1;

            // Keeps a positive height for very small keys so the arcs stay valid.
            if (innerBottom <= 0f)
            {
                innerBottom = 10f;
            }
            // Arcs use a square of twice the radius; e.g. radius 15 uses a 30×30 box in each
            // corner.
            float radius = (float)keyDesign.CurveRadius;
            float diameter = radius * 2f;
            float right = innerRight - 1f;
            float bottom = innerBottom - 1f;

            GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
            RectangleF topLeftArc = new RectangleF(0f, 0f, diameter, diameter);
            // Corners go clockwise from the top-left, each joined to the next by a straight edge.
            graphicsPath.AddArc(topLeftArc, 180f, 90f);
            float lineRight = right - radius;
            graphicsPath.AddLine(radius, 0f, lineRight, 0f);
            float arcLeft = right - diameter;
            RectangleF topRightArc = new RectangleF(arcLeft, 0f, diameter, diameter);
            graphicsPath.AddArc(topRightArc, 270f, 90f);
            float lineBottom = bottom - radius;
            graphicsPath.AddLine(right, radius, right, lineBottom);
            float arcTop = bottom - diameter;
            RectangleF bottomRightArc = new RectangleF(arcLeft, arcTop, diameter, diameter);
            graphicsPath.AddArc(bottomRightArc, 0f, 90f);
            graphicsPath.AddLine(lineRight, bottom, radius, bottom);
            RectangleF bottomLeftArc = new RectangleF(0f, arcTop, diameter, diameter);
            graphicsPath.AddArc(bottomLeftArc, 90f, 90f);
            graphicsPath.AddLine(0f, lineBottom, 0f, radius);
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
