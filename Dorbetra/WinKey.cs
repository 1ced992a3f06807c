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
           
            GraphicsPath graphicsPath3;
            double num5;
            GraphicsPath graphicsPath4;

            GraphicsPath path1 = new GraphicsPath();
            
            GraphicsPath path2;                      
            
            float num20 = (float)(Height / 3.0200002193450928);

            float num21 = (float)(Width / 1.9199999570846558);

            PointF point;
            PointF pointF2;
            PointF pointF3;
            PointF pt;
            double num3 = Height / 3.2100000381469727;
            float num19 = (float)num3;
            float num17 = (float)(Width / 2.4300000667572021);

            PointF pointF4 = new PointF(num17, num19);
            pointF3 = new PointF(Width * 0.5f, (float)(Height / 3.190000057220459));
            PointF pointF5 = new PointF(Width / 2.05f, (float)(Height / 3.3599998950958252));
            point = new PointF(num21, num20);
            path1.AddBezier(pointF4, pointF5, pointF3, point);

            path2 = new GraphicsPath();
            path2.StartFigure();
            path2.AddPath(path1, false);
            pointF2 = new PointF(Width / 2.03f, Height / 2.25f);
            pt = new PointF(num21, num20);
            path2.AddLine(pt, pointF2);


            graphicsPath4 = (GraphicsPath)path1.Clone();
            // The curve starts at Width/2.43 and Height/3.21, so the copies subtract that start to
            // move to absolute targets.
            num5 = Width / 2.4300000667572021;
            mtx.Translate((float)(Width / 2.6099998950958252 - num5), (float)(Height / 2.3499999046325684 - num3));
            graphicsPath4.Transform(mtx);
            // The copy is reversed so its curve runs back along the opposite edge, closing the
            // figure.
            graphicsPath4.Reverse();
            path2.AddPath(graphicsPath4, true);
            path2.CloseFigure();

            graphicsPath3 = (GraphicsPath)path2.Clone();
            mtx.Reset();
            mtx.Translate((float)(Width / 2.6700000762939453 - num5), (float)(Height / 2.0999999046325684 - num3));

            graphicsPath3.Transform(mtx);

            path2.AddPath(graphicsPath3, false);

            GraphicsPath path3;
            path3 = (GraphicsPath)path2.Clone();
            mtx.Reset();

            pointF2 = new PointF(num17, num19);
            // Rotation about the curve's start point gives the mirrored half.
            mtx.RotateAt(180.0f, pointF2);
            path3.Transform(mtx);

            mtx.Reset();
            mtx.Translate((float)(Width / 1.6799999475479126 - num5), (float)(Height / 1.6299999952316284 - num3));

            path3.Transform(mtx);

            path2.AddPath(path3, false);

            mtx.Reset();
            // The whole symbol is moved left by a fifteenth of the width.
            mtx.Translate((float)(-Width / 15.0), 0f);

            path2.Transform(mtx);
            ShapePath = path2;
            path2.Dispose();
        }
    }
}
