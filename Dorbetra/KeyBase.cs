using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace Dorbetra
{
    /// <summary>
    /// Base key control: owns the fill colour, the stacked border outlines and the fade-out thread.
    /// </summary>
    class KeyBase : PictureBox
    {
        protected double _Left;
        protected double _Top;
        protected double _Width;
        protected double _Height;
        protected double _Scale;
        protected uint scanCode;

        protected KeyDesign _KeyDesign;

        protected GraphicsPath[] BorderPaths;
        protected Boolean bHighlighted;
        protected Boolean bInitialized;
        protected SolidBrush backBrush;
        protected Globals globals;
        protected ThreadStart ts;
        protected Thread rht;
        protected EventWaitHandle startOverEvent;
        protected EventWaitHandle rhtStopEvent;

        public KeyBase()
        {
            bool flag = false;
            try
            {
                // User painting with double buffering avoids flicker while the key fades every 16
                // ms.
                this.DoubleBuffered = true;
                this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
                this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
                this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);

                bInitialized = false;
                backBrush = new SolidBrush(Color.FromArgb(255,0, 0,0));
                globals = new Globals();

                rht = null;
                
                startOverEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                rhtStopEvent = new EventWaitHandle(false, EventResetMode.AutoReset);

                flag = true;            
                return;
            }
            finally
            {
                // If any setup step threw, the partly built control is disposed before the
                // exception leaves the constructor.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// True shows the highlight at once; false starts a background thread that fades back to
        /// the normal colour.
        /// </summary>
        public void Highlight(Boolean bHighlight)
        {
            bHighlighted = bHighlight;
            if (bHighlight)
            {
                if (rht != null)
                {
                    if (rht.IsAlive)
                    {
                        // Asks a fade that is still running to stop; the short sleep gives it time
                        // to see the signal. A step it has already sent is dropped by
                        // SetBackground while the key is highlighted.
                        rhtStopEvent.Set();
                        Thread.Sleep(1);
                    }
                }

                // Only the brush colour changes; the brush object is kept.
                backBrush.Color = keyDesign.HighlightBrush.Color;
                Invalidate();
                Update();
            }
            else
            {
                // A stop signal that an ended fade never saw must not cut the new one short.
                rhtStopEvent.Reset();
                ts = new ThreadStart(RemoveHighlightThread);
                rht = new Thread(ts);
                // A background thread does not keep the process alive if the window closes
                // mid-fade.
                rht.IsBackground = true;
                rht.Start();
            }
        }
        
        // Properties

        public virtual KeyDesign keyDesign
        {
            get { return _KeyDesign;}
            set{ _KeyDesign = value; }
        }
        public virtual uint ScanCode
        {
            get { return scanCode; }
            set { scanCode = value; }
        }
        public virtual double Left
        {
            get { return _Left; }
            set { _Left = value; }
        }
        public virtual double Top
        {
            get { return _Top; }
            set { _Top = value; }
        }
        public virtual double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
        public virtual double Height
        {
            get { return _Height; }
            set { _Height=value;}
        }

        public virtual double Scale
        {
            get { return _Scale; }
            set { _Scale= value; }
        }

        /// <summary>
        /// Layout values are in keyboard units; multiplying by Scale gives pixels, e.g. Left 2 at
        /// Scale 40 is x = 80.
        /// </summary>
        public virtual void UpdateLayout()
        {
            Size size = new Size((int)(_Width * _Scale), (int)(_Scale * _Height));
            Point point = new Point((int)(_Left * _Scale), (int)(_Top * _Scale));
            base.Bounds = new Rectangle(point, size);
        }
        public virtual void UpdateDesign()
        {
            Color backColor = keyDesign.BackColor;
            BackColor = backColor;
            // UpdateDesign must run after keyDesign is assigned, because it reads the design's
            // colour.
            backBrush.Dispose();
            backBrush = new SolidBrush(backColor);
            this.bInitialized = true;
            Invalidate();
            this.Update();
        }
        /// <summary>
        /// Stores one copy of the outline per border layer. Layer i is shifted by (BorderWidth-1-i)
        /// pixels on both axes and the last layer is unshifted. BorderWidth must be at least 1.
        /// </summary>
        public GraphicsPath BorderPath
        {
            set
            {
                int layers = keyDesign.BorderWidth;

                if (BorderPaths != null)
                    foreach (GraphicsPath old in BorderPaths)
                        old.Dispose();
                BorderPaths = new GraphicsPath[layers];

                int last = layers - 1;

                // With BorderWidth 3, layer 0 shifts by 2 and layer 1 by 1.
                for (int i = 0, j = last; i < last; i++, j--)
                {
                    BorderPaths[i] = (GraphicsPath)value.Clone();
                    Matrix matrix = new Matrix();
                    matrix.Translate(j, j);
                    BorderPaths[i].Transform(matrix);
                    matrix.Dispose();
                }
                BorderPaths[last] = (GraphicsPath)value.Clone();
            }
            get
            {
                return BorderPaths[keyDesign.BorderWidth - 1];
            }
        }

        protected virtual void Invalidate()
        {
            base.Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // A click sends the key's scan code, cut to 16 bits.
            NativeMethods.SendKbdInput((UInt16)ScanCode);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // Layer 0 is the most shifted outline and is the one filled; every layer is then
            // stroked with its own pen.
            e.Graphics.FillPath(backBrush, BorderPaths[0]);
            for (int i = 0; i < keyDesign.BorderWidth; i++)
            {
                e.Graphics.DrawPath(keyDesign.borderPens[i], BorderPaths[i]);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It steps the colour from highlight to back colour over 29
        /// frames of about 16 ms each, roughly half a second.
        /// </summary>
        protected void RemoveHighlightThread()
        {
            
            if (keyDesign != null)
            {
                Color highlightColor;
                int highlightRed;
                int highlightGreen;
                int highlightBlue;
                
                Color backColor;
                int backRed;
                int backGreen;
                int backBlue;

                int deltaR, deltaG, deltaB;

                int i;
                
                highlightColor = keyDesign.HighlightBrush.Color;
                backColor = keyDesign.BackColor;

                highlightRed = highlightColor.R;
                highlightGreen = highlightColor.G;
                highlightBlue = highlightColor.B;

                backRed = backColor.R;
                backGreen = backColor.G;
                backBlue = backColor.B;

                // Integer division truncates each step, so the loop alone stops short of the back
                // colour; the final SetBackground lands on it exactly.
                deltaR = (backRed - highlightRed) / 30;
                deltaG = (backGreen - highlightGreen) / 30;
                deltaB = (backBlue - highlightBlue) / 30;

                
                for (i = 0; i < 29; i++)
                {
                    // Checks the stop signal without blocking, so a new press can cut the fade
                    // short; a fade that a newer one has replaced stops too.
                    if (rhtStopEvent.WaitOne(0, false) || rht != Thread.CurrentThread)
                    {
                        return;
                    }

                    highlightRed += deltaR;
                    highlightBlue += deltaB;
                    highlightGreen += deltaG;

                    highlightColor = Color.FromArgb(255, highlightRed,highlightGreen,highlightBlue);
                    SetBackground(highlightColor);
                    Thread.Sleep(16);
                }

                backColor = keyDesign.BackColor;

                SetBackground(backColor);
                
            }
            
        }
        protected void SetBackground(Color backColor)
        {
            // Called from the fade thread, so drawing is sent to the UI thread. Once the window
            // has closed, the key takes no more calls and the step is dropped.
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new SetBackgroundDelegate(this.SetBackground), new object[] {backColor});
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            // A key pressed again keeps its highlight.
            if (bHighlighted)
                return;
            backBrush.Color = backColor;
            Invalidate();
            Update();
        }

        protected delegate void SetBackgroundDelegate(Color backColor);


    }


}
