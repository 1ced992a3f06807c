/*
 * Lays out and paints an L-shaped Enter key whose top-left corner is cut away. UpdateLayout first
 * runs the base layout. It then clips the control's Region to the L, traces the rounded outline
 * into BorderPath and builds a return-arrow icon for ShapePath in the band below the notch. It
 * also records in TextPosition where the label goes, which OnPaint uses as the label's baseline.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dorbetra
{
    class EnterKey : RectangularKeyWithGraphics
    {
        public EnterKey()
        {
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();

            int W = keyDesign.BorderWidth;  // border width in px

            float right, bottom, r, d;      // right & bottom pos, radius, diameter
            float width = ((Control)this).Width - 1f;
            float height = ((Control)this).Height - 1f;

            // The height of the left part is '19.5/36' of the height,
            // and the width of the left part is '14.5/36' of the height.
            float enterLHeight = (float)(height * 19.5 / 36.0);
            // Both notch sizes scale with height only: a 36 px tall key gets a notch 14.5 wide and
            // 19.5 tall.
            float enterLWidth = (float)(height * 14.5 / 36.0);

            r = (float)keyDesign.CurveRadius;
            d = r * 2f;

            // right and bottom inside of the border
            right = (float)(width - 1.0 - W);
            bottom = (float)(height - 1.0 - W);

            Name = "Key_ENTER";
            int h = (int)height, w = (int)width;
            Size = new Size(w, h);

            Text = "";

            // Set the key's region
            Rectangle rect = new Rectangle(0, 0, w, h);
            Region region = new Region(rect);
            // The cut-away notch is excluded from the full rectangle, and the new region is set
            // before the previous one is disposed.
            Rectangle exRect = new Rectangle(0, 0, (int)enterLWidth - 1, (int)enterLHeight - 1);
            using (Region notch = new Region(exRect))
                region.Exclude(notch);
            Region oldRegion = this.Region;
            this.Region = region;
            if (oldRegion != null)
                oldRegion.Dispose();

            // Border path
            GraphicsPath path = new GraphicsPath();

            // Corners
            float x = enterLWidth;
            // The outline starts at the notch's top-right corner and runs clockwise along the top,
            // right and bottom edges.
            path.AddArc(x, 0, d, d, 180, 90);
            path.AddLine(r + x, 0, right - r, 0);
            path.AddArc(right - d, 0, d, d, 270, 90);
            float endY = bottom - r;
            float startY = r;
            path.AddLine(right, startY, right, endY);
            path.AddArc(right - d, bottom - d, d, d, 0, 90);
            path.AddLine(right - r, bottom, startY, bottom);
            path.AddArc(0, bottom - d, d, d, 90, 90);

            // The outline goes back up the left side to the notch floor at enterLHeight, along
            // that floor to x, then up the notch's right wall to meet the first arc.
            float y = enterLHeight;
            path.AddLine(0, endY, 0, r + y);
            path.AddArc(0, y, d, d, 180, 90);
            path.AddLine(r, y, x - r, y);
            path.AddArc(x - d, y - d, d, d, 0, 90);
            path.AddLine(x, y - r, x, startY);
            BorderPath = path;


            // Shape path (enter icon)
            path.Reset();
            float unit = width / 12f;

            // Bottom part, where the enter icon occurs
            double eLH = height - enterLHeight;
            // The icon sits in the band below the notch, with eLY as its vertical middle and eLW
            // as the head size. For height 36 the band is 16.5 tall, eLY is 27.75 and eLW is about
            // 4.7.
            float eLY = (float)(eLH * 0.5 + enterLHeight);
            float eLW = (float)(eLH / 3.5);

            float iconThickness;
            iconThickness = (float)(eLH / 12.0);
            if (iconThickness < 1)
                iconThickness = 1;

            double triHalfWidth = eLW * 0.5;
            float triangleLowY = (float)(eLY - triHalfWidth);
            float triangleX = eLW + unit;

            // Arrow head
            path.AddLine(unit, eLY, triangleX, triangleLowY);
            double triHalfThickness = iconThickness * 0.5;
            float thickTopY = (float)(eLY - triHalfThickness);
            path.AddLine(triangleX, triangleLowY, triangleX, thickTopY);

            double stemRight = unit + (double)enterLWidth;
            x = (float)(stemRight - iconThickness);
            path.AddLine(triangleX, thickTopY, x, thickTopY);
            // The stem rises from the shaft's right end to eLW above the centre line, forming the
            // return hook.
            float stemTopY = eLY - eLW;
            path.AddLine(x, thickTopY, x, stemTopY);
            float endX = (float)stemRight;
            path.AddLine(x, stemTopY, endX, stemTopY);

            double thickBottomY = eLY + triHalfThickness;
            y = (float)thickBottomY;
            path.AddLine(endX, stemTopY, endX, y);
            path.AddLine(endX, y, triangleX, y);

            float triangleHighY = (float)(eLY + triHalfWidth);
            path.AddLine(triangleX, y, triangleX, triangleHighY);
            path.AddLine(triangleX, triangleHighY, unit, eLY);

            ShapePath = path;
            path.Dispose();

            // The label starts one twelfth of the width past the stem, with the shaft's lower edge
            // as its baseline.
            TextPosition.X = (int)(width / 12.0 + stemRight);
            TextPosition.Y = (int)thickBottomY;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Font font = keyDesign.Font;
            e.Graphics.MeasureString("Enter", font);

            Point pt = TextPosition;
            // Cell ascent is in font design units. Scaling it by points per design unit gives
            // points, and DpiY/72 turns that into pixels, so lifting pt.Y by it puts the text
            // baseline on TextPosition.Y.
            double d = font.SizeInPoints / (double)(font.FontFamily.GetEmHeight(font.Style));
            float h = (float)(font.FontFamily.GetCellAscent(font.Style) * d);
            h = (float)(e.Graphics.DpiY / 72.0 * h);
            pt.Y = (int)(pt.Y - h);

            // One copy is drawn per border pixel, each shifted one pixel up and left with its own
            // brush, so shapeBrushes needs at least BorderWidth entries.
            for (int i = 0; i < keyDesign.BorderWidth; ++i)
            {
                e.Graphics.DrawString("Enter", keyDesign.Font, keyDesign.shapeBrushes[i], pt.X, pt.Y);
                pt.X -= 1;
                pt.Y -= 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
