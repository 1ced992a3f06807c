using System;
using System.Drawing;
using System.Windows.Forms;
using XmlConfig;
using Zenvania.Controls;
using Zenvania.UtilityClasses;

namespace ZenvaniaExample
{
    /// <summary>
    /// Shows each Zenvania control on one form; on the console, a param written to an XmlConfig
    /// file and read back, and BlowFish.Hex2Char of "1F".
    /// </summary>
    static class Program
    {
        [STAThread]
        static unsafe void Main()
        {
            // A second instance reloads the file, so the printed value comes from disk, not
            // memory.
            XmlConfigFile cfg = new XmlConfigFile();
            cfg.Create("Example");
            cfg.GetRootSection().CreateSection("Window").CreateSection("Colours").SetParam("Background", "Black");
            cfg.Save();
            XmlConfigFile loaded = new XmlConfigFile();
            loaded.Load("Example");
            // Colours sits inside Window, yet it is looked up from the root by name alone.
            Console.WriteLine("Background: " + loaded.GetRootSection().FindSection("Colours").GetParam("Background"));

            // stackalloc memory never moves, so neither this buffer nor &value needs fixed. The 0
            // ends the string.
            sbyte* hex = stackalloc sbyte[] { (sbyte)'1', (sbyte)'F', 0 };
            byte value;
            using (BlowFish blowFish = new BlowFish())
            {
                blowFish.Hex2Char(hex, &value);
            }
            // "1F" reads as 1 × 16 + 15 = 31.
            Console.WriteLine("Hex2Char(\"1F\"): " + value);

            // Runs only after the console output, and blocks until the form closes.
            Application.Run(CreateForm());
        }

        // A placeholder image of one colour.
        static Bitmap Placeholder(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        static Form CreateForm()
        {
            Form form = new Form();
            form.Text = "Zenvania.Controls";
            form.BackColor = Color.FromArgb(25, 25, 25);
            form.ForeColor = Color.White;
            form.ClientSize = new Size(580, 380);

            Zenvania.Controls.TabControl tabControl = new Zenvania.Controls.TabControl();
            tabControl.Bounds = new Rectangle(10, 10, 320, 180);
            form.Controls.Add(tabControl);
            // Pages go through TabPages; pages added straight to Controls leave no page selected.
            foreach (string name in new[] { "First", "Second" })
            {
                Zenvania.Controls.TabControl.TabPage page = new Zenvania.Controls.TabControl.TabPage();
                page.Text = name;
                Label label = new Label();
                label.Text = name + " page";
                label.Location = new Point(10, 10);
                page.Controls.Add(label);
                tabControl.TabPages.Add(page);
            }

            Zenvania.Controls.ListView listView = new Zenvania.Controls.ListView();
            listView.Bounds = new Rectangle(350, 10, 220, 180);
            listView.Columns.Add("Row", 150);
            for (int i = 1; i <= 40; ++i)
            {
                // "00" pads to two digits, so rows run from Row 01 to Row 40; forty rows give the
                // list room to scroll.
                listView.Items.Add("Row " + i.ToString("00"));
            }
            form.Controls.Add(listView);

            Slider slider = new Slider();
            slider.Bounds = new Rectangle(10, 210, 200, 20);
            form.Controls.Add(slider);

            ImageCheckBox checkBox = new ImageCheckBox();
            // No Size is set; the check box takes the size of its largest bitmap, here 24 by 24.
            checkBox.Location = new Point(230, 208);
            checkBox.CheckedBitmap = Placeholder(24, 24, Color.White);
            checkBox.UncheckedBitmap = Placeholder(24, 24, Color.DimGray);
            form.Controls.Add(checkBox);

            ColorButton colorButton = new ColorButton();
            colorButton.Bounds = new Rectangle(270, 208, 60, 24);
            colorButton.ForeColor = Color.Orange;
            colorButton.BorderColor = Color.White;
            colorButton.BorderWidth = 1;
            form.Controls.Add(colorButton);

            Zenvania.Controls.GroupBox groupBox = new Zenvania.Controls.GroupBox();
            groupBox.Bounds = new Rectangle(10, 250, 200, 110);
            groupBox.Text = "GroupBox";
            groupBox.LineColor = Color.White;
            groupBox.LineWidth = 1;
            groupBox.LeftIndent = 10;
            groupBox.TextMargin = 3;
            form.Controls.Add(groupBox);
            for (int i = 0; i < 2; ++i)
            {
                Zenvania.Controls.RadioButton radioButton = new Zenvania.Controls.RadioButton();
                radioButton.Text = "RadioButton " + (i + 1);
                // Rows sit 35 pixels apart, at y 30 and 65; only the first starts checked.
                radioButton.Bounds = new Rectangle(15, 30 + 35 * i, 150, 20);
                radioButton.Checked = i == 0;
                groupBox.Controls.Add(radioButton);
            }

            Zenvania.Controls.Panel panel = new Zenvania.Controls.Panel();
            panel.Bounds = new Rectangle(230, 250, 120, 110);
            panel.BorderColor = Color.White;
            panel.BorderWidth = 2;
            form.Controls.Add(panel);

            ImageList images = new ImageList();
            // ImageList resizes every image to ImageSize, which is 16 by 16 unless set; 32 matches
            // the button.
            images.ImageSize = new Size(32, 32);
            // The images go in the order normal, hovered, pressed.
            images.Images.Add(Placeholder(32, 32, Color.DimGray));
            images.Images.Add(Placeholder(32, 32, Color.Silver));
            images.Images.Add(Placeholder(32, 32, Color.White));
            ImageButton imageButton = new ImageButton();
            imageButton.Bounds = new Rectangle(370, 250, 32, 32);
            imageButton.Images = images;
            imageButton.Click += (sender, e) => Console.WriteLine("ImageButton clicked");
            form.Controls.Add(imageButton);

            return form;
        }
    }
}
