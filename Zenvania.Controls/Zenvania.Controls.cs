/*
 * Provides two owner-drawn WinForms controls: a list that hides the native list view's scroll bars
 * and draws its own, and a rounded horizontal slider. The list hosts a
 * System.Windows.Forms.ListView inside a panel sized so that the native bars fall outside it.
 * OnLayout measures how many rows fit below the top item and sets the nested ScrollBar's range and
 * page size from that count. The ScrollBar turns clicks and drags into a clamped value and invokes
 * onScroll, and the list answers by making the item at that index the top item. The Slider paints
 * its parent behind its rounded outline, maps the pointer's X onto its range on press, drag,
 * release and click, and raises Scroll on drag and click. Both controls rebuild their geometry on
 * layout or size change and read it back when painting, so the shape follows the last size seen.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Zenvania.Controls.Design;

namespace Zenvania.Controls
{
    /// <summary>
    /// Composite list: a native list clipped by lvPanel, plus a custom ScrollBar in a strip
    /// ScrollBarWidth pixels wide at the right. Items, Columns and SelectedItems are handed
    /// straight through from the inner list.
    /// </summary>
    [Designer(typeof(ListViewDesigner))]
    public class ListView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Win32 scroll-bar calls made on the inner list's handle; OnLayout passes 3, the SB_BOTH
        /// code, to hide both native bars, and ListView_Load passes SB_VERT.
        /// </summary>
        [DllImport("user32.dll")] private static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow); 
        const uint SB_VERT              = 0x1; 
        const uint ESB_DISABLE_BOTH     = 0x3; 
        const uint ESB_ENABLE_BOTH      = 0x0;
        [DllImport("user32.dll")] public static extern bool EnableScrollBar(IntPtr hWnd, uint wSBflags, uint wArrows);
        [DllImport("user32.dll")] private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, UIntPtr wParam, IntPtr lParam); 
        [DllImport("user32.dll")] private static extern int SetScrollPos(IntPtr hWnd, uint nBar, int nPos, bool bRedraw); 
        const int WM_VSCROLL = 0x115; 

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The native list that holds the rows; it sits inside lvPanel, which clips it so its own
        /// scroll bars stay out of sight.
        /// </summary>
        private System.Windows.Forms.ListView contListView;
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.contListView = new System.Windows.Forms.ListView();
            this.lvPanel = new System.Windows.Forms.Panel();
            this.lvPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contListView
            // 
            this.contListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.contListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.contListView.ForeColor = System.Drawing.Color.White;
            this.contListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.contListView.Location = new System.Drawing.Point(52, 43);
            this.contListView.Name = "contListView";
            this.contListView.Size = new System.Drawing.Size(50, 55);
            this.contListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.contListView.TabIndex = 0;
            this.contListView.UseCompatibleStateImageBehavior = false;
            this.contListView.View = System.Windows.Forms.View.Details;
            // 
            // lvPanel
            // 
            this.lvPanel.Controls.Add(this.contListView);
            this.lvPanel.Location = new System.Drawing.Point(35, 37);
            this.lvPanel.Name = "lvPanel";
            this.lvPanel.Size = new System.Drawing.Size(200, 183);
            this.lvPanel.TabIndex = 1;
            // 
            // ListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.Controls.Add(this.lvPanel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ListView";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(260, 286);
            this.Load += new System.EventHandler(this.ListView_Load);
            this.lvPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Scroll Bar Class
        /// <summary>
        /// Vertical scroll bar drawn by hand: an up arrow at the top, a down arrow at the bottom
        /// and a track with a thumb between them. The setter keeps Value within Minimum..Maximum,
        /// and user input ends by invoking onScroll so the owner can follow it.
        /// </summary>
        public class ScrollBar : System.Windows.Forms.Control
        {
            public delegate void ScrollHandler();
            /// <summary>
            /// Backing delegate of the OnScroll event; OnMouseClick and OnMouseMove invoke it
            /// directly.
            /// </summary>
            ScrollHandler onScroll;
            /// <summary>
            /// Colour and width of the frame; the same colour also fills the arrows and the thumb.
            /// </summary>
            private ListView.Border border;
            private int minimum;
            private int maximum;
            private int value;
            /// <summary>
            /// Gap in pixels between the frame and the arrows, and between the arrows and the
            /// track.
            /// </summary>
            private int padding;
            private System.Drawing.Drawing2D.GraphicsPath upArrowPath;
            private System.Drawing.Drawing2D.GraphicsPath downArrowPath;
            private System.Drawing.Rectangle upArrowRect;
            private System.Drawing.Rectangle downArrowRect;
            private System.Drawing.Rectangle barRect;
            /// <summary>
            /// Drawn thumb height after the 5 px floor and the width cap; virtualButtonHeight keeps
            /// the share before those limits.
            /// </summary>
            private int buttonHeight;
            private int virtualButtonHeight;
            /// <summary>
            /// Highest and lowest Y the thumb's top may take, so the whole thumb stays inside
            /// barRect.
            /// </summary>
            private int minButtonPos;
            private int maxButtonPos;
            private int smallChange;
            private int largeChange;
            /// <summary>
            /// Thumb top as last computed in OnPaint; OnMouseClick compares the click's Y with it
            /// to choose between paging up and paging down.
            /// </summary>
            private int buttonPos;
            /// <summary>
            /// Starts with range 0..1 and value 1; the owning ListView sets Value to 0, and
            /// UpdateScrollBar later replaces the range.
            /// </summary>
            public ScrollBar() : base()
            {
                border = new ListView.Border();
                minimum = 0;
                maximum = 1;
                value = 1;
                padding = 2;
                upArrowPath = new System.Drawing.Drawing2D.GraphicsPath();
                downArrowPath = new System.Drawing.Drawing2D.GraphicsPath();
            }
            public ListView.Border Border
            {
                get { return border; }
            }
            public int Minimum
            {
                get { return minimum; }
                set { minimum = value; }
            }
            public int Maximum
            {
                get { return maximum; }
                set { maximum = value; }
            }
            public int SmallChange
            {
                get { return smallChange; }
                set { smallChange = value; }
            }
            public int LargeChange
            {
                get { return largeChange; }
                set { largeChange = value; }
            }
            /// <summary>
            /// Values outside Minimum..Maximum are clamped, then Invalidate and Update repaint at
            /// once so the thumb moves before the setter returns. Minimum and Maximum themselves
            /// neither re-clamp the current value nor repaint.
            /// </summary>
            public int Value
            {
                get { return this.value; }
                set 
                {
                    if (value < minimum)
                        this.value = minimum;
                    else if (value > maximum)
                        this.value = maximum;
                    else
                        this.value = value;

                    Invalidate();
                    Update();
                }
            }
            /// <summary>
            /// Synchronized add and remove lock on this instance while the delegate is combined or
            /// removed.
            /// </summary>
            public event ScrollHandler OnScroll
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    onScroll += value;
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    onScroll -= value;
                }
            }
            /// <summary>
            /// Capturing the mouse keeps moves arriving while the button is held, which OnMouseMove
            /// needs for dragging; OnMouseUp releases the capture.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                Capture = true;
            }
            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                Capture = false;
            }
            /// <summary>
            /// Tests the track first, then the up arrow, then the down arrow. Example with value 5,
            /// largeChange 12 and minimum 0: a click above the thumb finds that 5 - 12 is not above
            /// 0, so it sets Value to Minimum, 0.
            /// </summary>
            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);

                if (barRect.Contains(e.Location))
                {
                    System.Drawing.Point pt = e.Location;
                    if (pt.Y < buttonPos)
                    {
                        if (this.value - largeChange > minimum)
                        {
                            this.Value -= largeChange;
                        }
                        else
                        {
                            Value = Minimum;
                        }
                    }
                    else if (e.Location.Y > buttonPos + buttonHeight) 
                    {
                        if (this.value + largeChange < maximum)
                        {
                            this.Value += largeChange;
                        }
                        else
                        {
                            Value = Maximum;
                        }
                    }
                    // Invoked for every track click, including a click on the thumb that changed
                    // nothing.
                    onScroll();
                }
                else if (upArrowRect.Contains(e.Location))
                {
                    // Arrow clicks step by smallChange, which UpdateScrollBar sets to 1, and land
                    // exactly on the limit when a step would pass it.
                    if (this.value - smallChange > minimum)
                    {
                        this.Value -= smallChange;
                    }
                    else
                    {
                        Value = Minimum;
                    }
                    onScroll();
                }
                else if (downArrowRect.Contains(e.Location))
                {
                    if (this.value + smallChange < maximum)
                    {
                        this.Value += smallChange;
                    }
                    else
                    {
                        Value = Maximum;
                    }
                    onScroll();
                }
            }
            /// <summary>
            /// Entry point for ListView.HandleMouseClick, which passes coordinates already
            /// converted to this control's client area.
            /// </summary>
            internal void HandleMouseClick(MouseEventArgs e)
            {
                OnMouseClick(e);
            }
            /// <summary>
            /// While captured, the pointer's Y is clamped to the thumb's travel and mapped linearly
            /// onto the range. Example: minButtonPos 22, maxButtonPos 265, range 0..20 and Y 144
            /// give 122 * 20 / 243 + 0 = 10. The field is written without the setter, so the
            /// repaint is done here; moves outside barRect are ignored even while captured.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (Capture && barRect.Contains(e.Location))
                {
                    System.Drawing.Point pt = e.Location;
                    if (pt.Y < minButtonPos)
                        pt.Y = minButtonPos;
                    if (pt.Y > maxButtonPos)
                        pt.Y = maxButtonPos;
                    this.value = (pt.Y - minButtonPos) * (maximum - minimum) / (maxButtonPos - minButtonPos) + minimum;
                    Invalidate();
                    Update();
                    onScroll();
                }
            }
            /// <summary>
            /// Layout rebuilds the arrow, track and thumb geometry, so the thumb height reflects
            /// the range only as of the last layout.
            /// </summary>
            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
                CalcLayout();
            }
            /// <summary>
            /// Draws the frame once per pixel of border width, then outlines and fills both arrows,
            /// then draws the thumb at its computed position; the pen and brush are disposed at the
            /// end.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Pen p = new Pen(border.Color);
                p.Width = border.Width;
                Rectangle r = new Rectangle(0, 0, Size.Width - 1, Size.Height - 1);
                for (int i = 0; i < border.Width; i++)
                {
                    e.Graphics.DrawRectangle(p, r);
                    r.Inflate(1, 1);
                }

                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                System.Drawing.Brush b = new System.Drawing.SolidBrush(border.Color);
                e.Graphics.DrawPath(p, upArrowPath);
                e.Graphics.FillPath(b, upArrowPath);

                e.Graphics.DrawPath(p, downArrowPath);
                e.Graphics.FillPath(b, downArrowPath);

                // Places the thumb in proportion to value. Example: minButtonPos 22, maxButtonPos
                // 265, range 0..20 and value 10 give 22 + 243 * 10 / 20 = 143. When maximum equals
                // minimum the integer division throws, and the catch parks the thumb at the top.
                try
                {
                    buttonPos = minButtonPos + (maxButtonPos - minButtonPos) * (value - minimum) / (maximum - minimum);
                }
                catch
                {
                    buttonPos = minButtonPos;
                }

                e.Graphics.FillRectangle(b, this.barRect.Left, buttonPos, barRect.Width, buttonHeight);
                b.Dispose();
                p.Dispose();
            }
            /// <summary>
            /// Derives every hit area and path from Width and Height. Example with Width 38, Height
            /// 300, border 1 and padding 2: w is 32 and the up arrow spans x 3..34, with its tip at
            /// y 3 and its base at y 19. The down arrow's wide edge is at y 280 and its tip at y
            /// 296, and barRect becomes (0, 22, 38, 255).
            /// </summary>
            private void CalcLayout()
            {
                int w = Width - border.Width * 2 - padding * 2;
                int h = w;
                int lx, rx;
                int ty, by;

                lx = padding + 1;
                rx = lx + w - 1;
                ty = padding + 1;
                by = ty + h / 2;

                // The up arrow's hit area runs across the full width, from the top down to the
                // arrow's base.
                upArrowRect = new Rectangle(0, 0, Width, by);
                
                upArrowPath.Reset();
                upArrowPath.AddLine(lx, by, (lx + rx) / 2, ty);
                upArrowPath.AddLine((lx + rx) / 2, ty, rx, by);
                upArrowPath.CloseFigure();

                downArrowPath.Reset();
                by = Height - border.Width - padding - 1;
                ty = by - h / 2;

                // The down arrow's hit area starts at its wide top edge and reuses the up arrow's
                // height.
                downArrowRect = new Rectangle(0, ty, Width, upArrowRect.Height);
                downArrowPath.AddLine(lx, ty, rx, ty);
                downArrowPath.AddLine(rx, ty, (lx + rx) / 2, by);
                downArrowPath.CloseFigure();

                // The track fills the space between the two arrow areas, less the padding and one
                // pixel at each end.
                barRect = new Rectangle(0, upArrowRect.Bottom + padding + 1, Width, downArrowRect.Top - upArrowRect.Bottom - padding * 2 - 2);

                // The thumb height is the bar height split over the range, held between 5 px and
                // Width / 2.2. Example: a 233 px bar over a range of 17 gives 13; a 38 px wide bar
                // caps it at 17.
                // A range of none, when every row fits, counts as one.
                buttonHeight = virtualButtonHeight = barRect.Height / Math.Max(maximum - minimum, 1);
                if (buttonHeight < 5)
                    buttonHeight = 5;
                if (buttonHeight > barRect.Width / 2.2)
                    buttonHeight = (int) (barRect.Width / 2.2);

                // With the Height 300 example and a range of 20, buttonHeight is 255 / 20 = 12, so
                // the thumb's top travels from 22 to 265.
                minButtonPos = barRect.Top;
                maxButtonPos = barRect.Bottom - buttonHeight;
            }
        }
        #endregion

        /// <summary>
        /// Frame settings shared by ListView and ScrollBar; the constructor defaults to 2 px white,
        /// and both owners change the width to 1 px.
        /// </summary>
        public class Border
        {
            private Color color;
            private int width;
            public Border()
            {
                width = 2;
                Color = Color.White;
            }
            [Browsable(true)]
            public Color Color
            {
                get { return color; }
                set { color = value; }
            }
            [Browsable(true)]
            public int Width
            {
                get { return width; }
                set { width = value; }
            }
        }
        
        /// <summary>
        /// Panel that clips contListView to the area left of the scroll bar strip.
        /// </summary>
        private System.Windows.Forms.Panel lvPanel;
        private ListView.Border border;
        /// <summary>
        /// Pixels reserved at the right edge for scrollBar; OnSizeChanged and DisplayRectangle read
        /// it.
        /// </summary>
        private int scrollBarWidth;
        private ListView.ScrollBar scrollBar;

        /// <summary>
        /// Area inside the frame, less the scroll bar strip. Example: size 260 x 286, border 1 and
        /// ScrollBarWidth 38 give (2, 2, 220, 284).
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(border.Width + 1, border.Width + 1, Size.Width - border.Width * 2 - scrollBarWidth, Size.Height - border.Width * 2); }
        }
        /// <summary>
        /// Border and ScrollBarWidth are set before InitializeComponent because setting the size
        /// there runs OnSizeChanged, which reads both. The scroll bar is added after the panel, and
        /// OnLayout brings it to the front.
        /// </summary>
        public ListView() : base()
        {
            border = new ListView.Border();
            border.Width = 1;
            border.Color = Color.White;

            ScrollBarWidth = 38;

            // Build scroll bar
            scrollBar = new ScrollBar();
            scrollBar.Border.Width = 1;
            scrollBar.Border.Color = Color.White;
            scrollBar.Value = 0;

            InitializeComponent();

            Controls.Add(scrollBar);

            scrollBar.OnScroll += new ScrollBar.ScrollHandler(scrollBar_OnScroll);
        }
        /// <summary>
        /// Keeps the inner list's background matching this control's background.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set 
            { 
                base.BackColor = value;
                contListView.BackColor = value;
            }
        }
        /// <summary>
        /// Client width of the inner list itself, not of the panel that clips it.
        /// </summary>
        public int ListWidth
        {
            get { return contListView.ClientSize.Width; }
        }
        public ImageList SmallImageList
        {
            get { return contListView.SmallImageList; }
            set { contListView.SmallImageList = value; }
        }
        public void Sort()
        {
            contListView.Sort();
        }
        public void Clear()
        {
            contListView.Clear();
        }
        /// <summary>
        /// Items, SelectedItems and Columns return the inner list's own collections. Changing them
        /// does not update the custom scroll bar directly; its range is recomputed in OnLayout.
        /// </summary>
        [Browsable(true)]
        public System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems
        {
            get
            {
                return contListView.SelectedItems;
            }
        }
        [Browsable(true)]
        public System.Windows.Forms.ListView.ListViewItemCollection Items
        {
            get
            {
                return contListView.Items;
            }
        }
        [Browsable(true)]
        public System.Windows.Forms.ListView.ColumnHeaderCollection Columns
        {
            get
            {
                return contListView.Columns;
            }
        }
        /// <summary>
        /// The setter does not re-lay out the control; the new width takes effect on the next
        /// OnSizeChanged.
        /// </summary>
        [Browsable(true)]
        public int ScrollBarWidth
        {
            get { return scrollBarWidth; }
            set { scrollBarWidth = value; }
        }
        /// <summary>
        /// Draws the frame in border.Color with a pen border.Width wide; the rest of the surface is
        /// left to the child controls.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Pen p = new Pen(border.Color);
            p.Width = border.Width;
            Rectangle r = new Rectangle(0, 0, Size.Width - 1, Size.Height - 1);
            for (int i = 0; i < border.Width; i++)
            {
                e.Graphics.DrawRectangle(p, r);
                Rectangle.Inflate(r, 1, 1);
            }
            p.Dispose();
        }
        /// <summary>
        /// The null checks let this run before construction has created the child controls.
        /// Example: size 260 x 286, border 1, padding 2 and ScrollBarWidth 38 put lvPanel at (3, 3,
        /// 214, 280) and scrollBar at (219, 3, 38, 280).
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (contListView != null)
            {
                int w = SystemInformation.VerticalScrollBarWidth;
                int h = SystemInformation.HorizontalScrollBarHeight;
                lvPanel.Bounds = new Rectangle(border.Width + this.Padding.Left, border.Width + this.Padding.Top, Size.Width - (border.Width * 2 + scrollBarWidth + this.Padding.Horizontal + this.Padding.Left), Size.Height - (border.Width * 2 + this.Padding.Vertical));
                // The inner list is made larger than the panel by the system scroll bar width and
                // height, so its native bars lie outside the panel's clip.
                contListView.Bounds = new Rectangle(lvPanel.Location, new Size(lvPanel.Width + w, lvPanel.Height + h));
                contListView.Invalidate();
            }
            if (scrollBar != null)
            {
                scrollBar.Bounds = new Rectangle(Size.Width - (border.Width + this.Padding.Right + scrollBarWidth), border.Width + this.Padding.Top, scrollBarWidth, Size.Height - (border.Width * 2 + this.Padding.Vertical));
                scrollBar.Invalidate();
            }
        }
        /// <summary>
        /// Recomputes the scroll range, hides both native bars again and moves the custom bar to
        /// the front of the z-order. It was added after the panel, so it would otherwise sit behind
        /// it.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            UpdateScrollBar();
            ShowScrollBar(contListView.Handle, 3, false); 
            scrollBar.BringToFront();
        }
        /// <summary>
        /// Uses the scroll value as the index of the row to show at the top. An index past the last
        /// row throws, and the catch leaves the view where it was; layout is suspended around the
        /// change.
        /// </summary>
        protected void scrollBar_OnScroll()
        {
            this.contListView.SuspendLayout();
            try
            {
                contListView.TopItem = contListView.Items[scrollBar.Value];
            }
            catch { }
            this.contListView.ResumeLayout();
        }
        /// <summary>
        /// Skipped until the control sits on a form that is not being disposed. Counts rows from
        /// the current top item until their heights fill the panel; j is the number of rows before
        /// the one that filled it. Setting Maximum to count - j stops the top index where the last
        /// page is shown, and a page step is j rows.
        /// </summary>
        protected void UpdateScrollBar()
        {
            if (ParentForm == null)
                return;
            
            if (ParentForm.Disposing)
                return;

            // Any exception while measuring leaves the range as it was.
            try
            {
                int height = 0;
                // With no top item, as in an empty list, the range keeps its last values.
                if (contListView.TopItem != null)
                {
                    int topIndex = contListView.TopItem.Index;
                    int count = contListView.Items.Count;
                    int j = 0;
                    // Example: 30 rows of 17 px in a 183 px panel with top item 0. The eleventh
                    // row brings the sum to 187, so j is 10, Maximum is 20 and LargeChange is 10.
                    // If all remaining rows fit, j ends as count - topIndex.
                    for (int i = topIndex; i < count; i++)
                    {
                        Rectangle r = contListView.GetItemRect(topIndex + j);
                        height += r.Height;
                        if (height >= lvPanel.Height)
                            break;
                        j++;
                    }
                    scrollBar.Minimum = 0;
                    scrollBar.Maximum = count - j;
                    scrollBar.SmallChange = 1;
                    scrollBar.LargeChange = j;
                    scrollBar.Visible = true;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Forwards a click given in this control's coordinates to the scroll bar when it lands
        /// inside it, converting through screen coordinates to the bar's client area. Example: a
        /// click at (230, 50) with the bar at (219, 3) reaches it as (11, 47).
        /// </summary>
        internal void HandleMouseClick(MouseEventArgs e)
        {
            if (scrollBar.Bounds.Contains(e.Location))
            {
                Point pt = PointToScreen(e.Location);
                pt = scrollBar.PointToClient(pt);
                MouseEventArgs newE = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
                scrollBar.HandleMouseClick(newE);
            }
        }

        /// <summary>
        /// Turns Scrollable on for the inner list, then disables and hides its native vertical bar
        /// through Win32 calls on the list's handle.
        /// </summary>
        private void ListView_Load(object sender, EventArgs e)
        {
            contListView.Scrollable = true;
            EnableScrollBar(contListView.Handle, SB_VERT, ESB_DISABLE_BOTH); 
            ShowScrollBar(contListView.Handle, (int)SB_VERT, false);
        }
    }
}

namespace Zenvania.Controls
{
	/// <summary>
	/// Horizontal pill-shaped slider: the outline has round ends, and the part left of the value is
	/// filled with ForeColor over a BackColor body.
	/// </summary>
	public class Slider : System.Windows.Forms.Control
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public delegate void ScrollHandler();
        /// <summary>
        /// Starts out holding the virtual OnScroll, so the delegate is set before any handler is
        /// added; handlers added through Scroll run after it.
        /// </summary>
        ScrollHandler onScroll;
        #region Properties
        private int minimum;
        private int maximum;
        private int value;
        private Color borderColor;
        private int borderWidth;
        #endregion
        #region Attributes
        /// <summary>
        /// Paths built in OnSizeChanged: the outline and the left and right end caps. barRect is
        /// the straight part between the caps, which the value fills.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath borderPath;
        private System.Drawing.Drawing2D.GraphicsPath leftPath;
        private System.Drawing.Drawing2D.GraphicsPath rightPath;
        private System.Drawing.Rectangle barRect;
        #endregion
        #region Constructors
        /// <summary>
        /// Defaults to range 0..99 with value 33 and a 1 px white border.
        /// </summary>
        public Slider() : base()
        {
            borderPath = new System.Drawing.Drawing2D.GraphicsPath();
            leftPath = new System.Drawing.Drawing2D.GraphicsPath();
            rightPath = new System.Drawing.Drawing2D.GraphicsPath();

            minimum = 0;
            maximum = 99;
            value = 33;
            borderWidth = 1;
            borderColor = Color.White;
            onScroll = new ScrollHandler(OnScroll);

            InitializeComponent();
        }
        #endregion
        #region Properties
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }
        public int BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Sets the value without clamping and without raising Scroll; only mouse input raises
        /// Scroll.
        /// </summary>
        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Invalidate();
            }
        }
        public int Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                Invalidate();
            }
        }
        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                Invalidate();
            }
        }
        public event ScrollHandler Scroll
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                onScroll += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                onScroll -= value;
            }
        }
        protected virtual void OnScroll()
        {
        }
        #endregion
        #region User Experience
        /// <summary>
        /// Pressing captures the mouse and jumps the value to the pointer; Scroll is raised by the
        /// moves and the click that follow, not here.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Capture = true;
            CalcValue(new Point(e.X, e.Y));
            Invalidate();
            Update();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Capture = false;
            CalcValue(new Point(e.X, e.Y));
            Invalidate();
            Update();
        }
        /// <summary>
        /// While captured, each move updates the value and raises Scroll; a pointer outside the
        /// control still clamps to the ends of the range in CalcValue.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Capture)
            {
                CalcValue(new Point(e.X, e.Y));
                Invalidate();
                Update();
                onScroll();
            }
        }
        /// <summary>
        /// A click raises Scroll once more, after the press and release have already set the value.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            CalcValue(new Point(e.X, e.Y));
            Invalidate();
            Update();
            onScroll();
        }
        private void CalcValue(Point pt)
        {
            Rectangle rect = barRect;
            // The bar is widened by half its height on each side so a click at the far edge of a
            // rounded end reaches minimum or maximum. Example: a 200 x 20 slider has barRect (9,
            // 0, 182, 20); inflated by 10 it starts at -1 with width 202, and X = 100 gives 101 /
            // 202 of 0..99, truncated to 49.
            rect.Inflate(barRect.Height / 2, 0);
            float valueFrac = (float)(pt.X - rect.Left) / rect.Width;
            value = (int)(minimum + valueFrac * (maximum - minimum));
            // A pointer left of the widened bar gives a negative fraction and one right of it
            // gives a fraction above 1; both clamp to the ends of the range.
            if (value < minimum)
                value = minimum;
            if (value > maximum)
                value = maximum;
        }
        #endregion
        #region Layout and Rendering
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        /// <summary>
        /// Rebuilds the outline from the client size, using the height less one as the diameter of
        /// both end arcs. Example for 200 x 20: the diameter is 19 and the radius 9, the left arc
        /// sits in (0, 0, 19, 19) and the right arc starts at x 180.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            borderPath.Reset();
            leftPath.Reset();
            rightPath.Reset();
            int lx, rx;
            int ty, by;
            int radius;

            lx = 0;
            ty = 0;

            Rectangle r = this.ClientRectangle;
            rx = r.Right;
            by = ClientRectangle.Bottom;

            ty = by - ty - 1;
            radius = ty / 2;

            borderPath.AddArc(lx, 0, ty, ty, 90.0f, 180.0f);
            borderPath.AddLine(lx + radius, 0, rx - radius, 0);
            borderPath.AddArc(rx - ty - 1, 0, ty, ty, -90.0f, 180.0f);
            borderPath.AddLine(rx - radius, by - 1, lx + radius, by - 1);

            leftPath.AddArc(lx, 0, ty, ty, 90.0f, 180.0f);
            rightPath.AddArc(rx - ty - 1, 0, ty, ty, -90.0f, 180.0f);

            this.barRect = new Rectangle(lx + radius, 0, rx - radius - (lx + radius), by);
        }
        /// <summary>
        /// Paints the parent's background and content into this control's area, so the corners
        /// outside the rounded outline show what lies behind it. The graphics are shifted by the
        /// control's location into the parent's coordinates, clipped to the control's rectangle
        /// there, then shifted back; errors from the parent's painting are ignored.
        /// </summary>
        private void PaintParent(Graphics g)
        {
            if (Parent != null)
            {
                Rectangle r = new Rectangle(Left, Top, Width, Height);
                g.TranslateTransform(-r.X, -r.Y);
                PaintEventArgs pe = new PaintEventArgs(g, r);
                try
                {
                    g.SetClip(r);
                    InvokePaintBackground(Parent, pe);
                    InvokePaint(Parent, pe);
                }
                catch
                {
                }
                g.TranslateTransform(r.X, r.Y);
            }
        }
        /// <summary>
        /// Paint order: the parent behind, then the body fill and outline, the left cap once the
        /// value passes minimum, the right cap only at maximum, and last the straight part filled
        /// up to barCenter.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
	        PaintParent(pe.Graphics);
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			Pen framePen = new Pen( this.borderColor );
			Brush bodyBrush = new SolidBrush( this.ForeColor );
			Brush bgBrush = new SolidBrush( this.BackColor );
			framePen.Width = this.borderWidth;
			pe.Graphics.FillPath( bgBrush, this.borderPath );
			pe.Graphics.DrawPath( framePen, this.borderPath );
			if (value > minimum)
				pe.Graphics.FillPath( bodyBrush, this.leftPath );
			if (value == maximum)
				pe.Graphics.FillPath( bodyBrush, this.rightPath );

			int barCenter;
			
			// Maps value over minimum + 1 .. maximum - 1 onto barRect with integer math. Example:
			// barRect left 9, width 182, range 0..99 and value 33 give 9 + 182 * 32 / 97 = 69.
			barCenter = this.barRect.Left + (this.barRect.Right - this.barRect.Left) * (this.value - (this.minimum + 1)) / (this.maximum - 1 - (this.minimum + 1));

			Rectangle r = new Rectangle(barRect.Left, barRect.Top, barCenter - barRect.Left, barRect.Height);
			pe.Graphics.FillRectangle( bodyBrush, r );
			bgBrush.Dispose();
			bodyBrush.Dispose();
			framePen.Dispose();
        }
        #endregion

    }
}
