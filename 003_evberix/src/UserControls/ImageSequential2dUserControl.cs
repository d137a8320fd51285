/*
 * Displays a sequential 2D image in a zoomed picture box. It begins blank and replaces the picture
 * with a clone of each bitmap supplied, disposing the previous picture only after the new one is
 * assigned.
 */
using evberix.model;
using System.Drawing;
using System.Windows.Forms;

namespace evberix.UserControls
{
    public partial class ImageSequential2dUserControl : UserControl
    {
        public MainModel mainModel = Program.MainModelInstance;

        public ImageSequential2dUserControl()
        {
            InitializeComponent();
            PictureInitialize();
        }   

        public void PictureInitialize()
        {
            ShowBlankImage(picSequential2dImage, picSequential2dImage.Width, picSequential2dImage.Height);
        }

        private void ShowBlankImage(PictureBox pic, int width, int height)
        {
            Bitmap bmp = mainModel.GetBlankImage(width, height);
            Image oldImage = pic.Image;
            pic.Image = bmp;
            oldImage?.Dispose();
        }

        public void SetSequential2dImage(Bitmap bmp)
        {
            // Cloning leaves the caller free to reuse or dispose the bitmap it passed.
            Bitmap cloned = (Bitmap)bmp.Clone();
            Image oldImage = picSequential2dImage.Image;
            picSequential2dImage.Image = cloned;
            oldImage?.Dispose();
        }

        public Size GetPictureBoxActualSize()
        {
            // Callers can size images to the area the box actually has after docking.
            return picSequential2dImage.ClientSize;
        }
    }
}
