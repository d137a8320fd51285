/*
 * Shows the 2D sum image from the shared MainModel in a zoomed picture box, with a memory-address
 * slider in the top table row. A slider change updates CurrentMemoryAddress and then reloads
 * either one address's image or the image summed over addresses. The picture box owns whatever it
 * shows, so each replacement disposes the old image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using evberix.file_format;
using evberix.model;
using evberix.util;

namespace evberix.UserControls
{
    public partial class Image2dSumUserControl : UserControl
    {
        public int CurrentMemoryAddress { get; private set; }
        /// <summary>
        /// Values at or above Params.MemoryAddressCount select the sum; with a count of 8, the
        /// slider's last value 8 is the sum and 0 to 7 are addresses.
        /// </summary>
        public bool IsMASum => CurrentMemoryAddress >= Params.MemoryAddressCount;

        public MainModel mainModel = Program.MainModelInstance;
        float DefaultTlpRowStyleHeight;
        public Image2dSumUserControl()
        {
            InitializeComponent();

            // pictureBox 初期化
            this.PictureInitialize();

            // メモリアドレス初期化
            this.CurrentMemoryAddress = this.mas.Value;
            // Taken before EnableMemoryAddress may zero the row, so enabling again can restore the
            // original height.
            DefaultTlpRowStyleHeight = tlpMain.RowStyles[0].Height;
            this.EnableMemoryAddress(Params.EnableMemoryAddress);
        }

        public void PictureInitialize()
        {
            // 空画像を表示
            this.ShowBlankImage(this.pic2DSumImage, pic2DSumImage.Width, pic2DSumImage.Height);
        }

        public void EnableMemoryAddress(bool enable)
        {
            if (enable)
            {
                this.tlpMain.RowStyles[0].Height = DefaultTlpRowStyleHeight;
                this.mas.Enabled = true;
                this.mas.Visible = true;
                this.CurrentMemoryAddress = this.mas.Value;
            }
            else
            {
                // Hiding sets the row height to 0 and resets the address to 0.
                this.tlpMain.RowStyles[0].Height = 0f;
                this.mas.Enabled = false;
                this.mas.Visible = false;
                this.CurrentMemoryAddress = 0;
            }
        }


        private void ShowBlankImage(PictureBox pic, int width, int height)
        {
            Bitmap bmp = this.mainModel.GetBlankImage(width, height);
            Image oldImg = pic.Image;
            pic.Image = bmp;
            if (oldImg != null) oldImg.Dispose();
        }
        public void Set2dSumImage(Bitmap bmp)
        {
            // Cloning leaves bmp owned by the caller; the old image is detached before it is
            // disposed.
            Bitmap bitmapClone = (Bitmap)bmp.Clone();

            Image oldImg = this.pic2DSumImage.Image;
            this.pic2DSumImage.Image = bitmapClone;
            if (oldImg != null) oldImg.Dispose();
        }

        public void Set2dSumImage(int memoryAddress)
        {
            Bitmap bmp;
            // Sum or single image is decided by CurrentMemoryAddress rather than the parameter, so
            // the property must already hold the wanted address.
            if (IsMASum)
            {
                bmp = this.mainModel.Get2DSumImageMASum();
            }
            else
            {
                bmp = this.mainModel.Get2DSumImage(memoryAddress);
            }

            // When the model has no image, a blank one is shown.
            if (bmp == null)
            {
                PictureInitialize();
                return;
            }

            this.Set2dSumImage(bmp);
        }

        public Size GetPictureBoxActualSize()
        {
            return this.pic2DSumImage.ClientSize;
        }


        private void mas_ValueChanged(object sender, EventArgs e)
        {
            int newVal = this.mas.Value;
            this.CurrentMemoryAddress = newVal;

            this.Set2dSumImage(newVal);
        }
    }
}
