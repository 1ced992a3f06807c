using System.Windows.Forms;

namespace Dorbetra
{
    class AltKey : TextKey
    {
        public AltKey()
        {
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            // The label is set after layout, so the first paint after UpdateLayout shows it.
            Text="Alt";
        }
    }
}
