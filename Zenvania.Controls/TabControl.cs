/*
 * Draws a tab strip whose pages are the control's own children: TabPages wraps Controls, so a
 * page's index and its child index are the same. Adding through the collection adds a child and
 * selects it, and OnControlAdded sizes it below the header row. Each SelectedIndex assignment
 * raises a private event whose handler shows the selected page, hides the rest and invalidates.
 * OnPaint draws the parent behind the control, then the header strip, the selected header
 * background, dividers and captions. Header rectangles are recomputed from measured caption widths
 * on every call, left to right from x=0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using Zenvania.Controls.Design;

namespace Zenvania.Controls
{
    /// <summary>
    /// Design-time handling is given to TabControlDesigner through this attribute.
    /// </summary>
    [Designer(typeof(TabControlDesigner))]
    public class TabControl : System.Windows.Forms.Control
    {
        #region Components
        /// <summary>
        /// InitializeComponent never creates this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private delegate void SelectedIndexChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised by the SelectedIndex setter. The constructor attaches OnSelectedIndexChanged, and
        /// nothing else can subscribe, since the event is private.
        /// </summary>
        private event SelectedIndexChangedHandler SelectedIndexChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The pens and brush made in the constructor belong to this control and are released
            // only on an explicit dispose.
            if (disposing)
            {
                borderPen.Dispose();
                titlePen.Dispose();
                titleBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.ResumeLayout(false);

        }
        #endregion
        public TabControl() : base()
        {
            // With Opaque and UserPaint, no background is erased, so OnPaint supplies the
            // background itself through PaintParent. Double buffering hides the several drawing
            // passes.
            this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.Opaque |
				ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer,
				true);
            // -1 means nothing is selected; the paint and visibility code handle it as the case
            // with no selected page.
            selectedIndex = -1;
            borderWidth = 2;
            curveRadius = 7;
			itemPadding = new Padding(14, 5, 14, 5);
            itemForeColor = Color.White;
            itemBackColor = Color.Black;
            borderPen = new Pen(Color.White);
            borderPen.Width = borderWidth;
            // The item back colour serves both for the fill and for the outline of the header
            // strip.
            titleBrush = new SolidBrush(itemBackColor);
            titlePen = new Pen(itemBackColor);
            _TabPages = new TabPageCollection(this);
            InitializeComponent();
            // The setter raises the event directly, so this subscription has to exist before
            // anything assigns SelectedIndex, including AddTab.
            SelectedIndexChanged += new SelectedIndexChangedHandler(OnSelectedIndexChanged);
        }

        /// <summary>
        /// Gets or sets the size of the control
        /// </summary>
        [Browsable(true)]
        public System.Drawing.Size TabPageSize
        {
            get
            {
                // Both parts come from the control's own size, so this returns the same value as
                // Size.
                System.Drawing.Size s = base.Size;
                return new System.Drawing.Size(s.Width, Size.Height);
            }
            set
            {
                base.Size = new System.Drawing.Size(value.Width, value.Height);
            }
        }

        /// <summary>
        /// Holds no pages itself; every member forwards to this control's Controls.
        /// </summary>
        TabPageCollection _TabPages;
        public TabPageCollection TabPages { get { return _TabPages; } }

        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // The event is raised on every assignment, even one that repeats the current
                // value, so visibility is reapplied and the control repaints each time.
                selectedIndex = value;
                SelectedIndexChanged(this, new EventArgs());
            }
        }

        private int borderWidth;
        /// <summary>
        /// Corner radius of the header arcs. The paths also use it as an absolute y coordinate,
        /// which lines up with the headers because CalcTabRect always puts them at y=0.
        /// </summary>
        private int curveRadius;
        private Padding itemPadding;

        /// <summary>
        /// Gets tab size
        /// </summary>
        private Size CalcTabSize(TabPage pg)
        {
            // A temporary Graphics is made for each measurement. CalcTabRect calls this for every
            // earlier tab, so laying out n headers measures on the order of n² captions.
            Graphics g = this.CreateGraphics();
            SizeF s = g.MeasureString(pg.Text, Font);
            g.Dispose();
            // Text size truncated to integers plus padding; e.g. a 40.7×15.2 caption with the
            // default padding gives 40+28=68 by 15+10=25.
            return new Size((int)s.Width + itemPadding.Horizontal, (int)s.Height + itemPadding.Vertical);
        }

        /// <summary>
        /// Gets tab size
        /// </summary>
        private Size CalcTabSize(int index)
        {
            TabPage tp = Controls[index] as TabPage;
            return CalcTabSize(tp);
        }

        /// <summary>
        /// Returns Tab Rectangle
        /// </summary>
        private Rectangle CalcTabRect(int index)
        {
            // Tabs sit side by side from the origin, and x is the sum of the earlier widths; e.g.
            // widths 68 and 80 put index 2 at x=148.
            Point p = new Point(0, 0);
            for (int i = 0; i < index; i++)
            {
                p.X += CalcTabSize(i).Width;
            }
            return new Rectangle(p, CalcTabSize(index));
        }

        /// <summary>
        /// Paints the parent's background and contents into this control's Graphics, so the area
        /// the strip does not cover shows the parent.
        /// </summary>
        private void PaintParent(Graphics g)
        {
            //if parent is not null, paint transparently
            if (this.Parent != null)
            {
                // This is the control's bounds in parent coordinates. Translating by the negative
                // offset makes the parent's drawing line up with this control's origin.
                Rectangle r = new Rectangle(Left, Top, Width, Height);
                g.TranslateTransform(-r.X, -r.Y);
                PaintEventArgs p = new PaintEventArgs(g, r);
                // Any exception from the parent's painting is swallowed so that this control's own
                // passes still run.
                try
                {
                    g.SetClip(r);
                    InvokePaintBackground(Parent, p);
                    InvokePaint(Parent, p);
                }
                catch{}
                // Undoing the translation returns later drawing to this control's coordinates.
                g.TranslateTransform(r.X, r.Y);
            }
        }

        private Pen borderPen;
        private Pen titlePen;
        private Brush titleBrush;
        private Color itemForeColor;
        private Color itemBackColor;

        /// <summary>
        /// Draws only the caption, at the padding offset inside the tab rectangle. Backgrounds and
        /// dividers come from the earlier passes in OnPaint.
        /// </summary>
        private void DrawTabItem(int index, Graphics g)
        {
            TabPage tp = Controls[index] as TabPage;
            Rectangle r = CalcTabRect(index);

            Brush b = new SolidBrush(itemForeColor);

            g.DrawString(tp.Text, Font, b, r.Left + itemPadding.Left, r.Top + itemPadding.Top);
            b.Dispose();
        }

        /// <summary>
        /// Fills one shape with a rounded top that spans every header, from x=0 to the right edge
        /// of the last tab, then outlines it in the same colour.
        /// </summary>
        private void DrawItemArea(Graphics g)
        {
            int tabCount = this.TabPages.Count;
            if (tabCount == 0)
            {
                return;
            }
            Rectangle r = CalcTabRect(tabCount - 1);
            // Widens the last tab's rectangle to cover all tabs, ending one pixel short of its
            // right edge; e.g. a last tab at x=148, 70 wide, gives width 217.
            r.Width = r.Width + r.X - 1;
            r.X = 0;
            int left = r.Left;
            int top = r.Top, right = r.Right, bottom = r.Bottom;
            int diameter = curveRadius * 2;
            GraphicsPath p = new GraphicsPath();
            // The path goes up the left side, round the top-left arc, across the top, round the
            // top-right arc and down the right side; CloseFigure joins the bottom.
            p.AddLine(left, bottom, left, curveRadius);
            p.AddArc(left, top, diameter, diameter, -180, 90);
            p.AddLine(curveRadius, top, right - curveRadius, top);
            p.AddArc(right - diameter, top, diameter, diameter, -90, 90);
            p.AddLine(right, curveRadius, right, bottom);
            p.CloseFigure();
            g.FillPath(titleBrush, p);
            g.DrawPath(titlePen, p);           
            p.Dispose();
        }

        /// <summary>
        /// Fills the selected header with its page's BackColor under the same rounded top. The
        /// shape reaches borderWidth below the header so it merges with the page.
        /// </summary>
        private void DrawSelectedItemBackground(Graphics g)
        {
            if (selectedIndex < 0)
            {
                return;
            }
            TabPage tp = Controls[selectedIndex] as TabPage;

            //Get rect for selected item
            Rectangle r = CalcTabRect(selectedIndex);
            // draw path
            GraphicsPath p = new GraphicsPath();
            int t = curveRadius * 2;
            p.AddLine(r.Left, r.Bottom + borderWidth, r.Left, curveRadius);
            p.AddArc(r.Left, r.Top, t, t, -180, 90);
            p.AddLine(curveRadius, r.Top, r.Right - curveRadius, r.Top);
            p.AddArc(r.Right - t, r.Top, t, t, -90, 90);
            p.AddLine(r.Right, curveRadius, r.Right, r.Bottom + borderWidth);
            p.CloseFigure();
            //fill path
            using (Brush brush = new SolidBrush(tp.BackColor))
                g.FillPath(brush, p);
            p.Dispose();
        }

        /// <summary>
        /// Draws border lines so the selected header opens into its page. Tabs left of it get a
        /// left divider, except the first, and a bottom line. The selected tab gets a divider on
        /// each side that has a neighbour. Tabs to its right get a right divider, except the last,
        /// and a bottom line.
        /// </summary>
        private void DrawDividers(Graphics g)
        {
            if (TabPages.Count == 0)
            {
                return;
            }
            // Antialiasing stays set on this Graphics for the caption pass that follows.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r;
            //if grabbing left of selected tab item, left divider will not
            //get drawn for selected tab
            for (int i = 0; i < selectedIndex; i++)
            {
                r = CalcTabRect(i);
                //do not draw left divider
                if (i != 0)
                {
                    DrawLeftDivider(g, r);
                }
                // The bottom line lies borderWidth-1 below the header, on the seam with the page;
                // the selected tab gets none, so it stays open.
                g.DrawLine(borderPen, r.Left, r.Bottom + borderWidth - 1, r.Right, r.Bottom + borderWidth - 1);
            }
            //dividers for selected page; with none selected (-1) every tab is drawn as unselected
            if (selectedIndex > 0)
            {
                r = CalcTabRect(selectedIndex);
                DrawLeftDivider(g, r);
            }
            // A selected last tab gets no right divider, as the last tab never has one.
            if (selectedIndex >= 0 && selectedIndex != TabPages.Count - 1)
            {
                r = CalcTabRect(selectedIndex);
                DrawRightDivider(g, r);
            }
            for (int i = selectedIndex + 1; i < _TabPages.Count; i++)
            {
                r = CalcTabRect(i);
                //do not draw right divider
                if (i != (_TabPages.Count - 1))
                {
                    DrawRightDivider(g, r);
                }
                g.DrawLine(borderPen, r.Left, r.Bottom + borderWidth - 1, r.Right, r.Bottom + borderWidth - 1);
            }
        }

        /// <summary>
        /// Draws a header's left edge from the bottom line up, then its top-left arc, lifted by one
        /// pixel.
        /// </summary>
        private void DrawLeftDivider(Graphics g, Rectangle r)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddLine(r.Left, r.Bottom + borderWidth - 1, r.Left, curveRadius);
            int t = curveRadius * 2;
            p.AddArc(r.Left, r.Top - 1, t, t, -180, 90);
            g.DrawPath(borderPen, p);
            p.Dispose();
        }

        /// <summary>
        /// Mirrors DrawLeftDivider: draws the top-right arc, then the right edge down to the bottom
        /// line.
        /// </summary>
        private void DrawRightDivider(Graphics g, Rectangle r)
        {
            GraphicsPath p = new GraphicsPath();
            int t = curveRadius * 2;
            p.AddArc(r.Right - t, r.Top - 1, t, t, -90, 90);
            p.AddLine(r.Right, curveRadius, r.Right, r.Bottom + borderWidth - 1);
            g.DrawPath(borderPen, p);
            p.Dispose();
        }

        /// <summary>
        /// Finds out which item is at the point x, y and returns it's index
        /// </summary>
        internal int GetClickedItemIndex(System.Drawing.Point pt)
        {
            // Headers do not overlap, so at most one contains the point. -1 means no header was
            // hit, and OnMouseClick ignores it.
            for (int i = 0; i < _TabPages.Count; i++)
            {
                if (CalcTabRect(i).Contains(pt))
                {
                    return i;
                }
            }
            return -1;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Places each page below its header height plus borderWidth, at full width and with
            // the remaining height; e.g. header height 25, border 2 and control height 300 give
            // y=27 and height 273.
            for (int i = 0; i < _TabPages.Count; i++)
            {
                TabPage tp = _TabPages[i];
                Size tpSize = CalcTabSize(tp);
                tpSize.Height += borderWidth;
                tp.Bounds = new Rectangle(new Point(0, tpSize.Height), new Size(Width, Height - tpSize.Height));
            }
            base.OnSizeChanged(e);
        }

        private void AddTab(TabPage pg)
        {
            // An empty caption falls back to the page's Name.
            if (string.IsNullOrEmpty(pg.Text))
            {
                pg.Text = pg.Name;
            }
            // Adding the child runs OnControlAdded, which sizes the page; Count is then read after
            // the add, so the new page is selected.
            this.Controls.Add(pg);
            SelectedIndex = TabPages.Count - 1;
        }

        protected virtual void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows only the child at selectedIndex; with -1 every page is hidden.
            // Invalidate(false) repaints this control without invalidating its children.
            for (int i = 0; i < _TabPages.Count; i++)
            {
                if (i == selectedIndex)
                {
                    Controls[i].Visible = true;
                }
                else
                {
                    Controls[i].Visible = false;
                }
            }
            Invalidate(false);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The order matters, since each pass draws over the one before: parent, strip,
            // selected background, dividers, then captions.
            PaintParent(e.Graphics);
            DrawItemArea(e.Graphics);
            DrawSelectedItemBackground(e.Graphics);
            DrawDividers(e.Graphics);
            for (int i = 0; i < TabPages.Count; i++)
            {
                DrawTabItem(i, e.Graphics);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Every added child is handled as a TabPage. Its bounds start below the header, and
            // anchoring on all four sides keeps it sized with the control.
            TabPage tp = e.Control as TabPage;
            Size tpSize = CalcTabSize(tp);
            tpSize.Height += borderWidth;
            tp.Bounds = new Rectangle(new Point(0, tpSize.Height), new Size(Width, Height - tpSize.Height));
            tp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            // The selection is set again after any removal, so the page now at SelectedIndex is
            // shown and the headers repaint. After the last page is removed while selected, the
            // selection moves to the new last page. When no pages remain, this becomes -1.
            SelectedIndex = Math.Min(SelectedIndex, _TabPages.Count - 1);
        }

        /// <summary>
        /// A click outside every header leaves the selection unchanged. A header click selects that
        /// tab, even when it is already selected.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int i = GetClickedItemIndex(e.Location);
            if (i == -1)
            {
                return;
            }
            SelectedIndex = i;
        }

        /// <summary>
        /// Panel resolves to Zenvania.Controls.Panel, since the enclosing namespace is searched
        /// before using directives.
        /// </summary>
        public class TabPage : Panel
        {
            /// <summary>
            /// Gray is the default page colour and also the selected header colour drawn by
            /// DrawSelectedItemBackground.
            /// </summary>
            public TabPage()
                : base()
            {
                this.BackColor = Color.Gray;
            }

            /// <summary>
            /// Text is shown in the property grid and supplies the header caption.
            /// </summary>
            [Browsable(true)]
            public override string Text
            {
                get { return base.Text; }
                set { base.Text = value; }
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
            }
        }

        /// <summary>
        /// A view over the owner's Controls rather than a separate list, so Count and the indices
        /// include every child. Typed Add goes through AddTab, and the IList members forward to
        /// Controls.
        /// </summary>
        public class TabPageCollection : IList, ICollection, IEnumerable
        {
            TabControl _Parent;
            public TabPageCollection(TabControl parent)
            {
                this._Parent = parent;
            }

            public virtual TabPage this[int index]
            {
                // Casts the owner's child at the index to TabPage.
                get { return (TabPage)_Parent.Controls[index]; }
                set { }
            }

            public virtual int Add(TabPage p)
            {
                _Parent.AddTab(p);
                // After AddTab the new page is last, so Count-1 is its index.
                return this.Count - 1;
            }

            public virtual IEnumerator GetEnumerator()
            {
                return _Parent.Controls.GetEnumerator();
            }

            public virtual int Count
            {
                get { return _Parent.Controls.Count; }
            }

            public virtual object SyncRoot
            {
                // The collection serves as its own sync root and reports that it is not
                // synchronized.
                get { return this; }
            }

            public virtual bool IsSynchronized
            {
                get { return false; }
            }

            public virtual void CopyTo(Array arr, int index)
            {
                // Nothing is copied when the owner has no children.
                if (this.Count > 0)
                {
                    this._Parent.Controls.CopyTo(arr, index);
                }
            }

            public virtual bool IsReadOnly
            {
                get { return false; }
            }

            public virtual bool IsFixedSize
            {
                get { return false; }
            }

            #region IList Members

            object IList.this[int index]
            {
                get { return this[index]; }
                set
                {
                    // A value that is not a page is rejected before it reaches the typed indexer.
                    if (!(value is TabControl.TabPage))
                    {
                        throw new ArgumentException("value");
                    }
                    this[index] = (TabControl.TabPage)value;
                }
            }

            int IList.Add(object obj)
            {
                if (!(obj is TabControl.TabPage))
                {
                    // The message names the rejected object's actual type.
                    throw new ArgumentException(
                        "Can not add object of type " + obj.GetType().ToString() +
                        " to BririLio.TabControl." +
                        "\nOnly objects of type BririLio.TabControl+TabPage allowed."
                        );
                }
                // Valid pages go through the typed Add, so they are also selected.
                return this.Add(obj as TabControl.TabPage);
            }

            bool IList.Contains(object obj)
            {
                // The `as` cast turns any object that is not a page into null before the lookup.
                return _Parent.Controls.Contains(obj as TabControl.TabPage);
            }

            void IList.Clear()
            {
                // Removes every child of the owner.
                _Parent.Controls.Clear();
            }

            int IList.IndexOf(object obj)
            {
                // An object that is not a page is looked up as null.
                return _Parent.Controls.IndexOf(obj as TabControl.TabPage);
            }

            void IList.Insert(int index, object obj)
            {
            }

            void IList.Remove(object obj)
            {
                // Forwards to the owner's Controls.Remove after casting to TabPage.
                _Parent.Controls.Remove(obj as TabControl.TabPage);
            }

            void IList.RemoveAt(int index)
            {
                // Removes the owner's child at the index; OnControlRemoved then clamps the
                // selection.
                _Parent.Controls.RemoveAt(index);
            }

            /// <summary>
            /// Builds a page with the given caption and adds it through the typed Add, which also
            /// selects it.
            /// </summary>
            private void Add(string Name)
            {
                TabControl.TabPage p = new TabControl.TabPage();
                p.Text = Name;
                this.Add(p);
            }
            #endregion
        }
    }
}
