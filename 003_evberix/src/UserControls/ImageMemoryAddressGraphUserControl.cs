/*
 * Shows a memory-address graph in a zoomed picture box. It starts with a blank image sized to the
 * box and then shows a private copy of each bitmap passed in. Each swap assigns the new image
 * before disposing the old one.
 */
using evberix.model;
using System.Drawing;
using System.Windows.Forms;

namespace evberix.UserControls
{
    public partial class ImageMemoryAddressGraphUserControl : UserControl
    {
        public MainModel mainModel = Program.MainModelInstance;

        public ImageMemoryAddressGraphUserControl()
        {
            InitializeComponent();
            PictureInitialize();
        }   

        public void PictureInitialize()
        {
            ShowBlankImage(picMemoryAddressGraphImage, picMemoryAddressGraphImage.Width, picMemoryAddressGraphImage.Height);
        }

        private void ShowBlankImage(PictureBox pic, int width, int height)
        {
            Bitmap bmp = mainModel.GetBlankImage(width, height);
            Image oldImage = pic.Image;
            pic.Image = bmp;
            oldImage?.Dispose();
        }

        public void SetMemoryAddressGraphImage(Bitmap bmp)
        {
            // The copy is owned and later disposed by this control, so the caller may dispose its
            // own bitmap.
            Bitmap cloned = (Bitmap)bmp.Clone();
            Image oldImage = picMemoryAddressGraphImage.Image;
            picMemoryAddressGraphImage.Image = cloned;
            oldImage?.Dispose();
        }

        public Size GetPictureBoxActualSize()
        {
            // Under Dock Fill this follows the control's current size, not the designer's
            // 1024x1024.
            return picMemoryAddressGraphImage.ClientSize;
        }
    }
}
