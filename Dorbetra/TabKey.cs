namespace Dorbetra
{
    class TabKey : TextKey
    {
        public TabKey()
        {
            // Set once in the constructor, so the label is split into words before any paint.
            Text = "Tab";
        }
    }
}
