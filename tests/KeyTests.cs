using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Dorbetra.Tests
{
    public class KeyTests
    {
        /// <summary>
        /// Keys are named by scan code; an 0xE0 high byte marks the extended twin, such as 0xE01D
        /// for the right Ctrl.
        /// </summary>
        private const int A = 0x1E, One = 0x02, Z = 0x2C, LShift = 0x2A, LCtrl = 0x1D, LAlt = 0x38, CapsLock = 0x3A;
        /// <summary>
        /// 0xFFFFFFEC is -20 as a 32-bit int, the index GetWindowLong takes for extended styles.
        /// </summary>
        private const uint GWL_EXSTYLE = 0xFFFFFFEC, WS_EX_TRANSPARENT = 0x20;
        /// <summary>
        /// Colours are compared through ToArgb because Color equality also weighs the name:
        /// Color.Black differs from FromArgb(0, 0, 0).
        /// </summary>
        private static readonly int KeyColour = Color.FromArgb(127, 127, 127).ToArgb();

        [Fact]
        public void APressedKeyIsHighlightedAndFadesBackOnRelease()
        {
            // Declared outside the callback so the key can still be reached after the window has
            // closed.
            KeyBase a = null;
            Ui.WithNewKeyboard(main =>
            {
                a = Ui.Key(main, A);
                Ui.SendKey(A, true);
                Ui.Pump(300);
                Assert.Equal(Color.Black.ToArgb(), Ui.Shown(a).ToArgb());
                Ui.SendKey(A, false);
                // 100 ms after release the fade is partway; by 1000 ms it has reached the key
                // colour.
                Ui.Pump(100);
                Assert.NotEqual(Color.Black.ToArgb(), Ui.Shown(a).ToArgb());
                Assert.NotEqual(KeyColour, Ui.Shown(a).ToArgb());
                Ui.Pump(900);
                Assert.Equal(KeyColour, Ui.Shown(a).ToArgb());

                // Pressed again while a fade step waits for the window, the key stays highlighted,
                // and the next release fades it back.
                Ui.SendKey(A, true);
                Ui.SendKey(A, false);
                // Sleeping without pumping leaves the next fade step queued when the key goes down
                // again.
                System.Threading.Thread.Sleep(50);
                Ui.SendKey(A, true);
                Ui.Pump(100);
                Assert.Equal(Color.Black.ToArgb(), Ui.Shown(a).ToArgb());
                Ui.SendKey(A, false);
                Ui.Pump(1000);
                Assert.Equal(KeyColour, Ui.Shown(a).ToArgb());
            });
            // A fade still running when the window has closed ends without an error.
            Exception error = null;
            System.Threading.Thread fade = new System.Threading.Thread(() =>
            {
                try { Ui.Call(a, "SetBackground", Color.Gray); }
                catch (Exception e) { error = e; }
            });
            fade.Start();
            fade.Join();
            // The exception is kept and asserted here; left unhandled on a worker thread, it would
            // end the whole test process.
            Assert.Null(error);
        }

        [Fact]
        public void ShiftAndCapsLockRelabelTheLayoutKeysOnly()
        {
            Ui.WithNewKeyboard(main =>
            {
                // F1 shows that Shift leaves function key labels alone.
                KeyBase a = Ui.Key(main, A), one = Ui.Key(main, One), f1 = Ui.Key(main, 0x3B);
                Ui.SendKey(LShift, true);
                Assert.Equal(new[] { "A", "!", "F1" }, new[] { a.Text, one.Text, f1.Text });
                Ui.SendKey(LShift, false);
                Assert.Equal(new[] { "a", "1" }, new[] { a.Text, one.Text });
                // Caps Lock state outlives the test, so finally presses it again to restore it.
                Ui.PressKeys(CapsLock);
                try
                {
                    Assert.Equal(new[] { "A", "1" }, new[] { a.Text, one.Text });
                    Ui.SendKey(LShift, true);
                    // With Caps Lock on, Shift lowers the letters but still gives the digits their
                    // symbols.
                    Assert.Equal(new[] { "a", "!" }, new[] { a.Text, one.Text });
                    Ui.SendKey(LShift, false);
                }
                finally
                {
                    Ui.PressKeys(CapsLock);
                }
                Assert.Equal("a", a.Text);
            });
        }

        [Fact]
        public void CtrlAltShiftZTogglesClickThroughAndTheTitleBar()
        {
            Ui.WithNewKeyboard(main =>
            {
                Control titlePanel = Ui.Field<Control>(main, "titlePanel");
                Assert.True(main.Transparent);
                Ui.PressKeys(LCtrl, LAlt, LShift, Z);
                Assert.False(main.Transparent);
                Assert.True(titlePanel.Visible);
                // Leaving click-through clears WS_EX_TRANSPARENT, so the mouse reaches the window
                // again.
                Assert.Equal(0u, NativeMethods.GetWindowLong(main.Handle, GWL_EXSTYLE) & WS_EX_TRANSPARENT);
                Ui.PressKeys(LCtrl, LAlt, LShift, Z);
                Assert.True(main.Transparent);
                Assert.False(titlePanel.Visible);
                Assert.Equal(WS_EX_TRANSPARENT, NativeMethods.GetWindowLong(main.Handle, GWL_EXSTYLE) & WS_EX_TRANSPARENT);
                // Z with two of the three modifiers does not toggle.
                Ui.PressKeys(LCtrl, LAlt, Z);
                Ui.PressKeys(LShift, LAlt, Z);
                Assert.True(main.Transparent);
                // The right Ctrl and Alt count as well.
                Ui.PressKeys(0xE01D, 0xE038, LShift, Z);
                Assert.False(main.Transparent);
            });
        }

        [Fact]
        public void VirtualKeyboardModeIsToggledFromTheTraySavedAndSendsClickedKeys()
        {
            Ui.WithNewKeyboard(main =>
            {
                ToolStripMenuItem item = Ui.Field<ToolStripMenuItem>(main, "showTitlebarToolStripMenuItem");
                item.PerformClick();
                Assert.True(main.VirtualKeyboardMode);
                Assert.True(Ui.Field<Control>(main, "titlePanel").Visible);
                ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(main, "notifyMenu");
                // The check mark is read once the menu has opened.
                menu.Show(0, 0);
                Assert.True(item.Checked);
                menu.Close();
            });
            Ui.Run(() =>
            {
                DorbetraMain main = Ui.Start();
                Assert.True(main.VirtualKeyboardMode);
                Assert.False(main.Transparent);
                // 0x11 is the W key; a left click highlights it and fades it back like a key
                // press.
                KeyBase w = Ui.Key(main, 0x11);
                Ui.Call(w, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(Color.Black.ToArgb(), Ui.Shown(w).ToArgb());
                Ui.Pump(1000);
                Assert.Equal(KeyColour, Ui.Shown(w).ToArgb());
                main.Close();
            });
        }

        [Fact]
        public void AnExtendedKeyReachesItsOwnKeyAndAKeyOutsideTheLayoutChangesNothing()
        {
            Ui.WithNewKeyboard(main =>
            {
                Ui.SendKey(0xE048, true);
                Assert.Equal(Color.Black.ToArgb(), Ui.Shown(Ui.Key(main, 0xE048)).ToArgb());
                // 0x48 shares its low byte with 0xE048 and must stay unlit.
                Assert.Equal(KeyColour, Ui.Shown(Ui.Key(main, 0x48)).ToArgb());
                Ui.SendKey(0xE048, false);
                Ui.Pump(1000);
                // 0x56 is the key that ISO keyboards have beside the left Shift.
                Ui.SendKey(0x56, true);
                // Slots without a key are null.
                foreach (KeyBase key in Ui.Field<KeyBase[]>(main, "keyControls"))
                {
                    if (key != null)
                        Assert.Equal(KeyColour, Ui.Shown(key).ToArgb());
                }
                Ui.SendKey(0x56, false);
            });
        }
    }
}
