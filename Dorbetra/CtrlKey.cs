using System.Windows.Forms;

namespace Dorbetra
{
    class CtrlKey : TextKey
    {
        public CtrlKey()
        {
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            // The label is set after layout, so the first paint after UpdateLayout shows it.
            Text="Ctrl";
        }
    }
}
