using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Dorbetra.Tests
{
    public class KeyboardTests
    {
        [Fact]
        public void StartLaysOutTheStandardKeysScaledToTheWindowInTheKeyboardColour()
        {
            Ui.WithNewKeyboard(main =>
            {
                Control q = Ui.Key(main, 0x10), w = Ui.Key(main, 0x11), enter = Ui.Key(main, 0x1C);
                Assert.True(w.Visible && w.Parent.Visible);
                Assert.Equal("w", w.Text);
                // W stands one key pitch right of Q, and the block fills the window's width.
                Assert.Equal(q.Top, w.Top);
                // The pitch lies between one and 1.2 key widths, which allows a gap of up to a
                // fifth of a key.
                Assert.InRange(w.Left - q.Left, q.Width, q.Width * 1.2);
                Assert.InRange(w.Parent.Width, main.Width * 0.9, main.Width);
                Assert.True(enter.Height > q.Height * 2);
                // One key from each of the functional, navigation and numeric panels; by default
                // only the standard panel shows.
                Assert.False(Ui.Key(main, 0x58).Parent.Visible);
                Assert.False(Ui.Key(main, 0xE048).Parent.Visible);
                Assert.False(Ui.Key(main, 0x47).Parent.Visible);
                Assert.Equal(Color.FromArgb(127, 127, 127).ToArgb(), w.Parent.BackColor.ToArgb());
                // The brush the key paints with must follow the colour too, not just BackColor.
                Assert.Equal(Color.FromArgb(127, 127, 127).ToArgb(), Ui.Field<SolidBrush>(w, "backBrush").Color.ToArgb());

                // A backspace key twice as wide as it is tall keeps its arrow at half its height.
                KeyBase backspace = Ui.Key(main, 0x0E);
                backspace.Width *= 2;
                // UpdateLayout rebuilds ShapePath for the new size; the arrow's centre may be off
                // by up to 2 pixels.
                backspace.UpdateLayout();
                RectangleF arrow = ((RectangularKeyWithGraphics)backspace).ShapePath.GetBounds();
                Assert.InRange(arrow.Top + arrow.Height / 2, ((Control)backspace).Height / 2 - 2, ((Control)backspace).Height / 2 + 2);
            });
        }

        [Fact]
        public void WithoutAConfigFileTheDefaultsAreWrittenAndSavedOnClose()
        {
            Ui.WithNewKeyboard(main =>
            {
                // Integer maths with the multiply first: a 1366-pixel working area gives 2732 / 3
                // = 910.
                Assert.Equal(SystemInformation.WorkingArea.Width * 2 / 3, main.Width);
                Assert.Equal(0.6, main.Opacity, 2);
            });
            XmlConfig.XmlConfigFile cfg = new XmlConfig.XmlConfigFile();
            cfg.Load("Dorbetra");
            XmlConfig.XmlConfigSection sec = cfg.GetRootSection().FindSection("Common Properties");
            // The value is written with the current culture, so the expected text is
            // 0.6.ToString() rather than a literal.
            Assert.Equal(0.6.ToString(), sec.GetParam("Opacity"));
            // Stored as the signed ARGB int: opaque 127, 127, 127 is 0xFF7F7F7F, or -8421505.
            Assert.Equal(Color.FromArgb(127, 127, 127).ToArgb().ToString(), sec.GetParam("BackgroundColor"));
            Assert.Equal("False", sec.GetParam("FunctionalKeys"));
            Assert.Equal("True", sec.GetParam("StandardKeys"));
            Assert.Equal((SystemInformation.WorkingArea.Width * 2 / 3).ToString(), sec.GetParam("Width"));
            // This flag sits in the root section, not in Common Properties.
            Assert.Equal("False", cfg.GetRootSection().GetParam("VirtualKeyboardMode"));
        }

        [Fact]
        public void ASavedConfigIsRestored()
        {
            XmlConfig.XmlConfigFile cfg = new XmlConfig.XmlConfigFile();
            cfg.Create("Dorbetra");
            XmlConfig.XmlConfigSection sec = cfg.GetRootSection().CreateSection("Common Properties");
            sec.SetParam("Opacity", 0.8.ToString());
            sec.SetParam("BackgroundColor", Color.FromArgb(40, 60, 120).ToArgb().ToString());
            sec.SetParam("FunctionalKeys", "True");
            sec.SetParam("StandardKeys", "True");
            sec.SetParam("NavigationKeys", "False");
            sec.SetParam("NumpadKeys", "True");
            sec.SetParam("Width", "900");
            sec.SetParam("Height", "400");
            sec.SetParam("LocationX", "50");
            sec.SetParam("LocationY", "70");
            cfg.Save();

            Ui.Run(() =>
            {
                DorbetraMain main = Ui.Start();
                // Location and size come from LocationX, LocationY, Width and Height.
                Assert.Equal(new Rectangle(50, 70, 900, 400), main.Bounds);
                Assert.Equal(0.8, main.Opacity, 2);
                Assert.True(Ui.Key(main, 0x58).Parent.Visible);
                Assert.False(Ui.Key(main, 0xE048).Parent.Visible);
                Assert.True(Ui.Key(main, 0x47).Parent.Visible);
                Assert.Equal(Color.FromArgb(40, 60, 120).ToArgb(), Ui.Field<SolidBrush>(Ui.Key(main, 0x11), "backBrush").Color.ToArgb());
                Zenvania.Settings.Settings settings = Ui.Field<Zenvania.Settings.Settings>(main, "settingsForm");
                Assert.True(settings.FunctionalOn && settings.NumericOn && !settings.NavigationOn);
                Assert.Equal(0.8, settings.FormOpacity, 2);
                main.Close();
            });
        }

        [Fact]
        public void TheLayoutParserSkipsUnknownKeyTypesAndSections()
        {
            // The parser reads Dorbetra's manifest resources; this one is lent from the tests.
            ResolveEventHandler lend = (sender, e) => typeof(KeyboardTests).Assembly;
            AppDomain.CurrentDomain.ResourceResolve += lend;
            try
            {
                Ui.WithNewKeyboard(main =>
                {
                    KeyPanel numeric = Ui.Field<KeyPanel>(main, "numericPanel");
                    KeyBase oldS = Ui.Key(main, 0x1F);
                    int count = numeric.Controls.Count;
                    Ui.Call(main, "InitializeLayout", "Dorbetra.Tests.Layout.txt", 0);

                    // Three keys are new; a key whose code already exists keeps its old object.
                    Assert.Equal(count + 3, numeric.Controls.Count);
                    Assert.Same(oldS, Ui.Key(main, 0x1F));
                    Assert.Equal(50.0, numeric.Width);
                    KeyBase a = Ui.Key(main, 0x1E), pageUp = Ui.Key(main, 0xE049), f = Ui.Key(main, 0x21);
                    Assert.Equal(new[] { 3.0, 4.0, 10.0, 12.0 }, new[] { a.Left, a.Top, a.Width, a.Height });
                    Assert.True((bool)a.Tag);
                    // The skipped key takes no room.
                    Assert.Equal(new[] { 20.0, 5.0 }, new[] { pageUp.Left, pageUp.Top });
                    Assert.Equal("Page Up", pageUp.Text);
                    Assert.False((bool)pageUp.Tag);
                    Assert.Same(numeric, f.Parent);
                    Assert.Equal(32.0, f.Left);
                });
            }
            finally
            {
                // Removed so that later tests resolve resources normally.
                AppDomain.CurrentDomain.ResourceResolve -= lend;
            }
        }
    }
}
