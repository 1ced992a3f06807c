using System;
using System.Windows.Forms;

namespace Zenvania.Controls
{
    /// <summary>
    /// Picture that works as a button: it shows Images[0], Images[1] while the mouse is over it
    /// and Images[2] while it is pressed.
    /// </summary>
    public class ImageButton : PictureBox
    {
        private ImageList images;

        public ImageList Images
        {
            get { return images; }
            set
            {
                images = value;
                ShowImage(0);
            }
        }

        private void ShowImage(int index)
        {
            // A click that closes the form disposes the list before the mouse-up comes.
            if (images != null && index < images.Images.Count)
                Image = images.Images[index];
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ShowImage(1);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ShowImage(0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ShowImage(2);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Released over the button it shows the hover image again, elsewhere the normal one.
            ShowImage(ClientRectangle.Contains(e.Location) ? 1 : 0);
        }
    }
}
