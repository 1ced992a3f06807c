/*
 * Design-time helper for a list view control: left-button presses on the control's own window are
 * turned into HandleMouseClick calls on it, so clicks reach it in the designer. The finally block
 * hands every message to the base designer.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenvania.Controls.Design {
    internal class ListViewDesigner : ControlDesigner {

        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        private ListView _lv;


        public override void Initialize(System.ComponentModel.IComponent component)
        {
            _lv = component as ListView;
            // A component of any other type is reported through DisplayError, and the base
            // designer is never initialized.
            if (_lv == null)
            {
                this.DisplayError(new ArgumentException("Tried to use the ListViewDesigner with a class that does not inherit from ListView.", "component"));
                return;
            }
            base.Initialize(component);
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                int x = 0;
                int y = 0;

                if (!_lv.Created) return;

                /* ignore if we don't match our handle. */
                if (m.HWnd != _lv.Handle) return;

                switch (m.Msg)
                {
                    case WM_LBUTTONDOWN:
                        // Shifting left then right by 16 sign-extends the low word, so x can be
                        // negative. For example, LParam 0x00140032 gives x 50 and y 20.
                        x = m.LParam.ToInt32() << 16 >> 16;
                        y = m.LParam.ToInt32() >> 16;
                        MouseEventArgs mea = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                        _lv.HandleMouseClick(mea);
                        break;
                    case WM_LBUTTONDBLCLK:
                        // Returning here still runs the finally block, so the double-click also
                        // reaches the base designer.
                        return;
                }
            }
            finally
            {
                base.WndProc(ref m);
            }
        }
    }
}
