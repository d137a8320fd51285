/*
 * Shows X and Y projection images stacked under a memory-address slider and reloads both from the
 * model whenever the slider value changes. Values below Params.MemoryAddressCount select one
 * address, and values at or above it select the summed images. EnableMemoryAddress collapses the
 * slider row and uses address 0 when the feature is off. Shown bitmaps are clones; the replaced
 * image is disposed, and a null model image falls back to a blank picture.
 */
using evberix.model;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace evberix.UserControls
{
    public partial class ProjectionProfileImageUserControl : UserControl
    {
        public int CurrentMemoryAddress { get; private set; }
        public bool IsMASum
        {
            // This decides between single-address and summed images for both projection loaders.
            get { return CurrentMemoryAddress >= Params.MemoryAddressCount; }
        }

        public MainModel mainModel = Program.MainModelInstance;

        /// <summary>
        /// Holds the designer's slider row height so the row can be restored after being collapsed
        /// to zero.
        /// </summary>
        private readonly float DefaultTlpRowStyleHeight;

        public ProjectionProfileImageUserControl()
        {
            InitializeComponent();
            PictureInitializeX();
            PictureInitializeY();
            CurrentMemoryAddress = mas.Value;
            // This must be read before EnableMemoryAddress can set the row to zero; otherwise
            // re-enabling would restore a height of 0.
            DefaultTlpRowStyleHeight = tlpProjProf.RowStyles[0].Height;
            EnableMemoryAddress(Params.EnableMemoryAddress);
        }

        public void PictureInitializeX()
        {
            ShowBlankImage(picProjX, picProjX.Width, picProjX.Height);
        }

        public void PictureInitializeY()
        {
            ShowBlankImage(picProjY, picProjY.Width, picProjY.Height);
        }

        public void EnableMemoryAddress(bool enable)
        {
            if (enable)
            {
                tlpProjProf.RowStyles[0].Height = DefaultTlpRowStyleHeight;
                mas.Enabled = true;
                mas.Visible = true;
                CurrentMemoryAddress = mas.Value;
            }
            else
            {
                // A zero absolute row hides the slider, and the two 50% rows share all the
                // remaining height.
                tlpProjProf.RowStyles[0].Height = 0;
                mas.Enabled = false;
                mas.Visible = false;
                // With the slider hidden, the images are looked up for address 0.
                CurrentMemoryAddress = 0;
            }
        }

        private void ShowBlankImage(PictureBox pic, int width, int height)
        {
            Bitmap bmp = mainModel.GetBlankImage(width, height);
            Image oldImage = pic.Image;
            pic.Image = bmp;
            oldImage?.Dispose();
        }

        public void SetProjXImage(Bitmap bmp)
        {
            Bitmap cloned = (Bitmap)bmp.Clone();
            Image oldImage = picProjX.Image;
            picProjX.Image = cloned;
            oldImage?.Dispose();
        }

        public void SetProjXImage(int memoryAddress)
        {
            Bitmap? bmp = null;
            // IsMASum reads CurrentMemoryAddress, not the memoryAddress argument, so the current
            // slider state decides the sum case.
            if (IsMASum)
            {
                bmp = mainModel.GetProjXImageMASum();
            }
            else
            {
                bmp = mainModel.GetProjXImage(memoryAddress);
            }

            // If the model returns no image, the box shows a blank picture sized to it instead.
            if (bmp == null)
            {
                PictureInitializeX();
                return;
            }
            SetProjXImage(bmp);
        }

        public void SetProjYImage(Bitmap bmp)
        {
            Bitmap cloned = (Bitmap)bmp.Clone();
            Image oldImage = picProjY.Image;
            picProjY.Image = cloned;
            oldImage?.Dispose();
        }

        public void SetProjYImage(int memoryAddress)
        {
            Bitmap? bmp = null;
            if (IsMASum)
            {
                bmp = mainModel.GetProjYImageMASum();
            }
            else
            {
                bmp = mainModel.GetProjYImage(memoryAddress);
            }

            // This handles a missing Y image the same way as the X case.
            if (bmp == null)
            {
                PictureInitializeY();
                return;
            }
            SetProjYImage(bmp);
        }

        public Size GetPictureBoxProjXActualSize()
        {
            return picProjX.ClientSize;
        }

        public Size GetPictureBoxProjYActualSize()
        {
            return picProjY.ClientSize;
        }

        #region イベントハンドラ

        private void mas_ValueChanged(object sender, EventArgs e)
        {
            int memoryAddress = mas.Value;
            // This is updated before the loads below because IsMASum reads it.
            CurrentMemoryAddress = memoryAddress;

            SetProjXImage(memoryAddress);
            SetProjYImage(memoryAddress);
        }

        #endregion イベントハンドラ
    }
}
