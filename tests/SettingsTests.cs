/*
 * Drives the running keyboard's settings window, opened through the main form's menu item, and
 * checks what its controls change on the main form. It covers the window opacity set by a slider,
 * the keyboard colour picked in a colour dialog, and the numeric panel with the width and config
 * values it saves. Each test starts from a deleted config file, so the values it first reads are
 * the keyboard's defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenvania.Settings;

namespace Dorbetra.Tests
{
    public class SettingsTests
    {
        private static Settings OpenSettings(DorbetraMain main)
        {
            // Clicking the menu item opens the window; the pump lets it show before it is fetched
            // from the main form's settingsForm field.
            Ui.Field<ToolStripMenuItem>(main, "propertiesToolStripMenuItem").PerformClick();
            Ui.Pump(100);
            Settings settings = Ui.Field<Settings>(main, "settingsForm");
            Assert.True(settings.Visible);
            return settings;
        }

        private static void Click(Control control, int x)
        {
            // Clicks at the vertical middle of the control at the given x, which may fall outside
            // it.
            Ui.Call(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, control.Height / 2, 0));
        }

        [Fact]
        public void TheOpacitySliderSetsTheWindowsOpacityAndTheWindowHidesOnClose()
        {
            Ui.WithNewKeyboard(main =>
            {
                Settings settings = OpenSettings(main);
                // A new keyboard starts at an opacity of 0.6, compared to two decimal places.
                Assert.Equal(0.6, settings.FormOpacity, 2);
                Control slider = Ui.Field<Control>(settings, "opacitySlider");
                // Dragged past either end, the slider stops at its maximum or minimum.
                Click(slider, slider.Width * 2);
                Assert.Equal(0.99, main.Opacity, 2);
                Click(slider, -slider.Width);
                Assert.Equal(0.1, main.Opacity, 2);
                settings.Close();
                // Closing only hides the window; reopening hands back the same instance, still
                // holding the opacity last set.
                Assert.False(settings.Visible || settings.IsDisposed);
                Assert.Same(settings, OpenSettings(main));
                Assert.Equal(0.1, settings.FormOpacity, 2);
            });
        }

        [Fact]
        public void APickedColourRepaintsTheKeyboardAndACancelledPickChangesNothing()
        {
            Ui.WithNewKeyboard(main =>
            {
                Settings settings = OpenSettings(main);
                ColorDialog dialog = Ui.Field<ColorDialog>(settings, "colorDialog");
                Control colorButton = Ui.Field<Control>(settings, "colorButton");
                Control w = Ui.Key(main, 0x11);
                foreach (string answer in new[] { "OK", "Cancel" })
                {
                    // Answers the dialog once it is open.
                    Timer timer = new Timer();
                    timer.Interval = 200;
                    timer.Tick += (sender, e) =>
                    {
                        timer.Stop();
                        // The Cancel round sets a different colour before pressing Cancel, so the
                        // asserts that follow show that colour was dropped.
                        dialog.Color = answer == "OK" ? Color.FromArgb(200, 30, 30) : Color.FromArgb(0, 90, 0);
                        Form form = Application.OpenForms.Cast<Form>().Last();
                        form.Controls.OfType<Button>().First(b => b.Text == answer).PerformClick();
                    };
                    timer.Start();
                    Ui.Call(colorButton, "OnClick", EventArgs.Empty);
                    Ui.Pump(100);
                    // Both rounds expect the OK round's colour on the settings, on the key's
                    // parent panel and on the brush the key paints with.
                    Assert.Equal(Color.FromArgb(200, 30, 30).ToArgb(), settings.KeyboardBackground.ToArgb());
                    Assert.Equal(Color.FromArgb(200, 30, 30).ToArgb(), w.Parent.BackColor.ToArgb());
                    Assert.Equal(Color.FromArgb(200, 30, 30).ToArgb(), Ui.Shown((KeyBase)w).ToArgb());
                }
            });
        }

        [Fact]
        public void TheNumericPanelIsShownAndSavedWhenTicked()
        {
            // The file is deleted before the run so the first start uses defaults; Ui.Run is
            // called directly because the keyboard starts twice.
            File.Delete(Ui.ConfigPath);
            Ui.Run(() =>
            {
                DorbetraMain main = Ui.Start();
                Settings settings = OpenSettings(main);
                CheckBox numeric = Ui.Field<CheckBox>(settings, "numericCheckBox");
                Control num7 = Ui.Key(main, 0x47);
                int width = main.Width;
                // Ticking shows the panel holding key 0x47 and widens the main form; unticking
                // hides it and brings the width back to within 2 px.
                Ui.Call(numeric, "OnClick", EventArgs.Empty);
                Assert.True(num7.Parent.Visible);
                Assert.True(main.Width > width);
                Ui.Call(numeric, "OnClick", EventArgs.Empty);
                Assert.False(num7.Parent.Visible);
                Assert.InRange(main.Width, width - 2, width + 2);
                Ui.Call(numeric, "OnClick", EventArgs.Empty);
                width = main.Width;
                // Closing the main form writes the config, which is read back here for the tick
                // and the width.
                main.Close();
                XmlConfig.XmlConfigFile cfg = new XmlConfig.XmlConfigFile();
                cfg.Load("Dorbetra");
                Assert.Equal("True", cfg.GetRootSection().GetParam("NumpadKeys"));
                Assert.Equal(width.ToString(), cfg.GetRootSection().GetParam("Width"));

                // A second start from the saved file is expected to restore the panel, the tick
                // and the width.
                main = Ui.Start();
                Assert.True(Ui.Key(main, 0x47).Parent.Visible);
                Assert.True(Ui.Field<Settings>(main, "settingsForm").NumericOn);
                Assert.Equal(width, main.Width);
                main.Close();
            });
        }
    }
}
