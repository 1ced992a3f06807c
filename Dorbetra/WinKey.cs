using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dorbetra
{
    class WinKey : RectangularKeyWithGraphics
    {
        public WinKey()
        {
        }

        /// <summary>
        /// Builds the symbol from one Bézier curve that is copied, moved and turned 180°, with
        /// every position set as a fraction of the key size.
        /// </summary>
        public override void UpdateLayout()
        {
            // The label is cleared before the base layout, unlike the other symbol keys.
            Text = "";
            base.UpdateLayout();
            Matrix mtx;
            float Width = ((Control)this).Width;
            float Height = ((Control)this).Height;

            mtx = new Matrix();
           
            GraphicsPath copy;
            double originX;
            GraphicsPath backCurve;

            GraphicsPath curve = new GraphicsPath();
            
            GraphicsPath symbol;
            
            float endY = (float)(Height / 3.0200002193450928);

            float endX = (float)(Width / 1.9199999570846558);

            PointF end;
            PointF control2;
            PointF lineEnd;
            double originY = Height / 3.2100000381469727;
            float startY = (float)originY;
            float startX = (float)(Width / 2.4300000667572021);

            PointF start = new PointF(startX, startY);
            control2 = new PointF(Width * 0.5f, (float)(Height / 3.190000057220459));
            PointF control1 = new PointF(Width / 2.05f, (float)(Height / 3.3599998950958252));
            end = new PointF(endX, endY);
            curve.AddBezier(start, control1, control2, end);

            symbol = new GraphicsPath();
            symbol.StartFigure();
            symbol.AddPath(curve, false);
            lineEnd = new PointF(Width / 2.03f, Height / 2.25f);
            symbol.AddLine(end, lineEnd);


            backCurve = (GraphicsPath)curve.Clone();
            // The curve starts at Width/2.43 and Height/3.21, so the copies subtract that start to
            // move to absolute targets.
            originX = Width / 2.4300000667572021;
            mtx.Translate((float)(Width / 2.6099998950958252 - originX), (float)(Height / 2.3499999046325684 - originY));
            backCurve.Transform(mtx);
            // The copy is reversed so its curve runs back along the opposite edge, closing the
            // figure.
            backCurve.Reverse();
            symbol.AddPath(backCurve, true);
            symbol.CloseFigure();

            copy = (GraphicsPath)symbol.Clone();
            mtx.Reset();
            mtx.Translate((float)(Width / 2.6700000762939453 - originX), (float)(Height / 2.0999999046325684 - originY));

            copy.Transform(mtx);

            symbol.AddPath(copy, false);

            GraphicsPath mirrored;
            mirrored = (GraphicsPath)symbol.Clone();
            mtx.Reset();

            // Rotation about the curve's start point gives the mirrored half.
            mtx.RotateAt(180.0f, start);
            mirrored.Transform(mtx);

            mtx.Reset();
            mtx.Translate((float)(Width / 1.6799999475479126 - originX), (float)(Height / 1.6299999952316284 - originY));

            mirrored.Transform(mtx);

            symbol.AddPath(mirrored, false);

            mtx.Reset();
            // The whole symbol is moved left by a fifteenth of the width.
            mtx.Translate((float)(-Width / 15.0), 0f);

            symbol.Transform(mtx);
            ShapePath = symbol;
            symbol.Dispose();
        }
    }
}
