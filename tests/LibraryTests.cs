/*
 * Exercises the Zenvania controls one at a time by calling their protected mouse handlers by name
 * and checking the state that follows. The slider, image check box and image button are built
 * bare. The scroll bar, tab control, list view and designers are placed on a shown form or design
 * surface inside Ui.Run, so they get window handles on an STA thread. The designer tests build
 * their tab control through DesignedTabs and drive it through its Verbs: index 0 adds a page and
 * index 1 removes the selected one. The last test feeds hex digits to BlowFish.Hex2Char through a
 * stack buffer.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zenvania.Controls;
using Zenvania.Controls.Design;
using Zenvania.UtilityClasses;

namespace Dorbetra.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Builds a single left-button click at the given client point, the argument each mouse
        /// handler below is handed.
        /// </summary>
        private static MouseEventArgs At(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        private static Bitmap Filled(int width, int height, Color color)
        {
            // Each bitmap is cleared to one colour, so reading a single pixel later tells which
            // image a control shows.
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        [Fact]
        public void ASliderClickSetsTheValueHeldToItsRange()
        {
            // The slider is never shown or given a handle; setting its width to 200 is all its
            // click handler needs here.
            Slider slider = new Slider();
            slider.Size = new Size(200, 20);
            // The clicks expect x 100 to give 49 and x 199 to give 98, and points left of 0 or
            // past the width to hold at the ends 0 and 99.
            Ui.Call(slider, "OnMouseClick", At(100, 10));
            Assert.Equal(49, slider.Value);
            Ui.Call(slider, "OnMouseClick", At(199, 10));
            Assert.Equal(98, slider.Value);
            Ui.Call(slider, "OnMouseClick", At(-40, 10));
            Assert.Equal(0, slider.Value);
            Ui.Call(slider, "OnMouseClick", At(400, 10));
            Assert.Equal(99, slider.Value);
        }

        [Fact]
        public void ListViewScrollBarClicksMoveBySmallOrLargeChangeWithinTheRange()
        {
            // The form must be shown on the STA thread so the bar can lay out its arrows and thumb
            // before the clicks read them.
            Ui.Run(() =>
            {
                Form form = new Form();
                Zenvania.Controls.ListView.ScrollBar bar = new Zenvania.Controls.ListView.ScrollBar();
                bar.Bounds = new Rectangle(0, 0, 38, 300);
                bar.Minimum = 0;
                bar.Maximum = 20;
                bar.SmallChange = 1;
                bar.LargeChange = 5;
                int scrolls = 0;
                bar.OnScroll += () => ++scrolls;
                form.Controls.Add(bar);
                form.Show();
                bar.PerformLayout();
                bar.Value = 10;
                // Layout and the pump let the bar place its parts, and the value start at 10,
                // before any click.
                Ui.Pump(50);

                // A click 5 px from the top moves the value down by SmallChange to 9, and one 5 px
                // from the bottom moves it back to 10. Clicks at 260 and 40, on the track below
                // and above the thumb, move it by LargeChange to 15 and back to 10.
                Ui.Call(bar, "OnMouseClick", At(19, 5));
                Assert.Equal(9, bar.Value);
                Ui.Call(bar, "OnMouseClick", At(19, 295));
                Assert.Equal(10, bar.Value);
                Ui.Call(bar, "OnMouseClick", At(19, 260));
                Assert.Equal(15, bar.Value);
                Ui.Call(bar, "OnMouseClick", At(19, 40));
                Assert.Equal(10, bar.Value);
                bar.Value = 18;
                // From 18, a large step of 5 would pass Maximum, so the value stops at 20.
                Ui.Call(bar, "OnMouseClick", At(19, 260));
                Assert.Equal(20, bar.Value);
                bar.Value = 0;
                // From 0, a small step down stops at Minimum and leaves the value unchanged.
                Ui.Call(bar, "OnMouseClick", At(19, 5));
                Assert.Equal(0, bar.Value);
                // Six clicks were made above, and the count expects one event for each of them.
                Assert.Equal(6, scrolls);
                form.Close();
                // A range of none, as when every row of a list fits, still lays out.
                bar = new Zenvania.Controls.ListView.ScrollBar();
                // Maximum is set before Bounds, so the layout runs on the empty range; nothing is
                // asserted, and the test only needs no exception here.
                bar.Maximum = 0;
                bar.Bounds = new Rectangle(0, 0, 38, 300);
            });
        }

        [Fact]
        public void TabControlSelectsAClickedHeaderAndMovesOffARemovedLastPage()
        {
            Ui.Run(() =>
            {
                Form form = new Form();
                Zenvania.Controls.TabControl tabs = new Zenvania.Controls.TabControl();
                tabs.Bounds = new Rectangle(0, 0, 300, 200);
                form.Controls.Add(tabs);
                Zenvania.Controls.TabControl.TabPage first = new Zenvania.Controls.TabControl.TabPage();
                Zenvania.Controls.TabControl.TabPage second = new Zenvania.Controls.TabControl.TabPage();
                first.Text = "First";
                second.Text = "Second";
                tabs.TabPages.Add(first);
                tabs.TabPages.Add(second);
                form.Show();
                // Adding pages through TabPages leaves the last one added selected.
                Assert.Equal(1, tabs.SelectedIndex);

                // The point (5, 5) lands on the first header; (290, 5) lies past both headers, so
                // the selection stays where it is.
                Ui.Call(tabs, "OnMouseClick", At(5, 5));
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.True(first.Visible);
                Assert.False(second.Visible);
                Ui.Call(tabs, "OnMouseClick", At(290, 5));
                Assert.Equal(0, tabs.SelectedIndex);

                // Removing the selected first page through Controls moves the selection to the
                // page now at index 0 and shows it.
                tabs.Controls.Remove(first);
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.True(second.Visible);
                tabs.TabPages.Add(first);
                // Removing the re-added first page, which is not selected, leaves the selection
                // and the visible page alone.
                tabs.Controls.Remove(first);
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.True(second.Visible);
                form.Close();

                // Pages added straight to Controls, as designer code does, leave no selection;
                // the control still paints, and its pages copy into any array that holds them.
                tabs = new Zenvania.Controls.TabControl();
                tabs.Bounds = new Rectangle(0, 0, 300, 200);
                first = new Zenvania.Controls.TabControl.TabPage();
                second = new Zenvania.Controls.TabControl.TabPage();
                tabs.Controls.Add(first);
                tabs.Controls.Add(second);
                Assert.Equal(-1, tabs.SelectedIndex);
                using (Bitmap bitmap = new Bitmap(tabs.Width, tabs.Height))
                    tabs.DrawToBitmap(bitmap, new Rectangle(Point.Empty, tabs.Size));
                object[] pages = new object[2];
                tabs.TabPages.CopyTo(pages, 0);
                Assert.Equal(new object[] { first, second }, pages);
            });
        }

        [Fact]
        public void ImageCheckBoxTakesTheSizeOfItsLargestBitmaps()
        {
            // The two bitmaps differ in both sides; the expected size takes the width of one and
            // the height of the other.
            ImageCheckBox checkBox = new ImageCheckBox();
            checkBox.CheckedBitmap = new Bitmap(16, 32);
            checkBox.UncheckedHighlightedBitmap = new Bitmap(24, 20);
            Assert.Equal(new Size(24, 32), checkBox.Size);
        }

        [Fact]
        public void ImageButtonShowsAnImageForEachMouseState()
        {
            ImageList images = new ImageList();
            images.Images.Add(Filled(16, 16, Color.Red));
            images.Images.Add(Filled(16, 16, Color.Green));
            images.Images.Add(Filled(16, 16, Color.Blue));
            ImageButton button = new ImageButton();
            button.Size = new Size(16, 16);
            // Images are used by position: 0, red, for the resting state; 1, green, while the
            // pointer is over the button; 2, blue, while it is pressed.
            button.Images = images;
            // Reads the centre pixel of the current image, which is enough to tell the three solid
            // images apart.
            Func<int> shown = () => ((Bitmap)button.Image).GetPixel(8, 8).ToArgb();

            Assert.Equal(Color.Red.ToArgb(), shown());
            Ui.Call(button, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(Color.Green.ToArgb(), shown());
            Ui.Call(button, "OnMouseDown", At(8, 8));
            Assert.Equal(Color.Blue.ToArgb(), shown());
            Ui.Call(button, "OnMouseUp", At(8, 8));
            Assert.Equal(Color.Green.ToArgb(), shown());
            Ui.Call(button, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(Color.Red.ToArgb(), shown());
            Ui.Call(button, "OnMouseDown", At(8, 8));
            // A release at x 40, outside the 16 px button, ends the press with the resting image
            // rather than the hover one.
            Ui.Call(button, "OnMouseUp", At(40, 8));
            Assert.Equal(Color.Red.ToArgb(), shown());
        }

        /// <summary>A TabControl on a design surface, and its designer.</summary>
        private static TabControlDesigner DesignedTabs(DesignSurface surface, out Zenvania.Controls.TabControl tabs)
        {
            IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            // Creating the control through the host sites it and gives it its designer; adding it
            // to the root form places it on the surface.
            tabs = (Zenvania.Controls.TabControl)host.CreateComponent(typeof(Zenvania.Controls.TabControl));
            ((Form)host.RootComponent).Controls.Add(tabs);
            // The test fails here if the host hands back any other designer type.
            return Assert.IsType<TabControlDesigner>(host.GetDesigner(tabs));
        }

        [Fact]
        public void TheDesignersAddTabVerbAddsTabPage1AndTabPage2AndSelectsTheNewPage()
        {
            Ui.Run(() =>
            {
                DesignSurface surface = new DesignSurface(typeof(Form));
                Zenvania.Controls.TabControl tabs;
                TabControlDesigner designer = DesignedTabs(surface, out tabs);
                // Each Verbs[0] call adds a page, named by the host, which also takes that name as
                // its text. The new page becomes selected and the page before it is hidden.
                designer.Verbs[0].Invoke();
                designer.Verbs[0].Invoke();
                Assert.Equal(2, tabs.TabPages.Count);
                Assert.Equal("tabPage1", tabs.TabPages[0].Site.Name);
                Assert.Equal("tabPage2", tabs.TabPages[1].Site.Name);
                Assert.Equal("tabPage2", tabs.TabPages[1].Text);
                Assert.Equal(1, tabs.SelectedIndex);
                Assert.False(tabs.TabPages[0].Visible);
                // Another tab control's new page takes a name that no page of the design holds.
                Zenvania.Controls.TabControl other;
                DesignedTabs(surface, out other).Verbs[0].Invoke();
                Assert.Equal("tabPage3", other.TabPages[0].Site.Name);
                using (Bitmap bitmap = new Bitmap(tabs.Width, tabs.Height))
                    tabs.DrawToBitmap(bitmap, new Rectangle(Point.Empty, tabs.Size));
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // The list view is expected to get its own designer as well, checked here by type
                // name only.
                Assert.Equal("ListViewDesigner", host.GetDesigner(host.CreateComponent(typeof(Zenvania.Controls.ListView))).GetType().Name);
                surface.Dispose();
            });
        }

        [Fact]
        public void TheDesignersRemoveTabVerbRemovesTheSelectedPageAndDoesNothingWithoutOne()
        {
            Ui.Run(() =>
            {
                DesignSurface surface = new DesignSurface(typeof(Form));
                Zenvania.Controls.TabControl tabs;
                TabControlDesigner designer = DesignedTabs(surface, out tabs);
                // Verbs[1] on a control with no pages changes nothing and leaves no selection.
                designer.Verbs[1].Invoke();
                Assert.Equal(-1, tabs.SelectedIndex);
                designer.Verbs[0].Invoke();
                designer.Verbs[0].Invoke();
                // The second page added is the selected one, so it is the page removed. It leaves
                // both TabPages and the design container, and the selection falls to the remaining
                // page.
                designer.Verbs[1].Invoke();
                Assert.Equal(1, tabs.TabPages.Count);
                Assert.Equal("tabPage1", tabs.TabPages[0].Site.Name);
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.Null(surface.ComponentContainer.Components["tabPage2"]);
                // Removing the last page leaves the control empty with SelectedIndex back at -1.
                designer.Verbs[1].Invoke();
                Assert.Equal(0, tabs.TabPages.Count);
                Assert.Equal(-1, tabs.SelectedIndex);
                surface.Dispose();
            });
        }

        [Fact]
        public void TheListViewHandsAClickOnItsScrollBarsDownArrowToTheBar()
        {
            Ui.Run(() =>
            {
                Form form = new Form();
                Zenvania.Controls.ListView list = new Zenvania.Controls.ListView();
                list.Columns.Add("Row", 150);
                // Forty rows give the list's scroll bar a range to move in.
                for (int i = 1; i <= 40; ++i)
                    list.Items.Add("Row " + i.ToString("00"));
                form.Controls.Add(list);
                form.Show();
                Ui.Pump(50);
                // The bar and the inner System.Windows.Forms.ListView are private fields of the
                // control, read by name.
                Zenvania.Controls.ListView.ScrollBar bar = Ui.Field<Zenvania.Controls.ListView.ScrollBar>(list, "scrollBar");
                // The point lies in the bar's middle column, 5 px above its bottom, in the list's
                // own coordinates. Passed to the bar, it is expected to move both the bar's value
                // and the inner list's top row by one.
                Ui.Call(list, "HandleMouseClick", At(bar.Left + bar.Width / 2, bar.Bottom - 5));
                Assert.Equal(1, bar.Value);
                Assert.Equal(1, Ui.Field<System.Windows.Forms.ListView>(list, "contListView").TopItem.Index);
                form.Close();
            });
        }

        [Fact]
        public unsafe void Hex2CharReadsTwoUpperCaseHexDigits()
        {
            BlowFish blowFish = new BlowFish();
            byte value;
            // Three bytes hold two digits and a terminating zero, written afresh for each case.
            sbyte* hex = stackalloc sbyte[3];
            // Each case pairs a digit string with the byte expected: "1F" and "A0" read as 31 and
            // 160, while lower-case "1f" is expected to give 1.
            foreach (var test in new[] { Tuple.Create("1F", 31), Tuple.Create("A0", 160), Tuple.Create("1f", 1) })
            {
                hex[0] = (sbyte)test.Item1[0];
                hex[1] = (sbyte)test.Item1[1];
                hex[2] = 0;
                blowFish.Hex2Char(hex, &value);
                Assert.Equal(test.Item2, value);
            }
            blowFish.Dispose();
        }
    }
}
