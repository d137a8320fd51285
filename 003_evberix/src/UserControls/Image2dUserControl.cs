/*
 * Shows a 2D image from the shared MainModel in a zoomed picture box, with a memory-address slider
 * in the top table row. A slider change first stores the new address in CurrentMemoryAddress, then
 * fetches either that address's image or the summed image. Each new image replaces and disposes
 * the one the box held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using evberix.file_format;
using evberix.model;
using evberix.util;

namespace evberix.UserControls
{
    public partial class Image2dUserControl : UserControl
    {
        public int CurrentMemoryAddress { get; private set; }
        /// <summary>
        /// True once the address reaches Params.MemoryAddressCount; with a count of 8, value 8 on
        /// the slider picks the sum.
        /// </summary>
        public bool IsMASum => CurrentMemoryAddress >= Params.MemoryAddressCount;

        public MainModel mainModel = Program.MainModelInstance;
        float DefaultTlpRowStyleHeight;

        public Image2dUserControl()
        {
            InitializeComponent();

            // pictureBox 初期化
            this.PictureInitialize();

            // メモリアドレス初期化
            this.CurrentMemoryAddress = this.mas.Value;
            // Must be read before EnableMemoryAddress, which can zero this row, or re-enabling
            // would restore 0.
            DefaultTlpRowStyleHeight = tlpMain.RowStyles[0].Height;
            this.EnableMemoryAddress(Params.EnableMemoryAddress);
        }

        public void PictureInitialize()
        {
            // 空画像を表示
            this.ShowBlankImage(this.pic2DImage, pic2DImage.Width, pic2DImage.Height);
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
                // A disabled slider gets no row space, and the address returns to 0.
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
        public void Set2dImage(Bitmap bmp)
        {
            // The clone keeps bmp the caller's to dispose; the previous image is swapped out
            // first, then disposed.
            Bitmap bitmapClone = (Bitmap)bmp.Clone();

            Image oldImg = this.pic2DImage.Image;
            this.pic2DImage.Image = bitmapClone;
            if (oldImg != null) oldImg.Dispose();
        }

        public void Set2dImage(int memoryAddress)
        {
            Bitmap bmp;
            // The choice rests on CurrentMemoryAddress, not memoryAddress, so the property has to
            // be set before this call.
            if (IsMASum)
            {
                bmp = this.mainModel.Get2DImageMASum();
            }
            else
            {
                bmp = this.mainModel.Get2DImage(memoryAddress);
            }

            // No image from the model means a blank image is shown.
            if (bmp == null)
            {
                PictureInitialize();
                return;
            }

            this.Set2dImage(bmp);
        }

        public Size GetPictureBoxActualSize()
        {
            return this.pic2DImage.ClientSize;
        }


        private void mas_ValueChanged(object sender, EventArgs e)
        {
            int newVal = this.mas.Value;
            this.CurrentMemoryAddress = newVal;

            this.Set2dImage(newVal);
        }
    }
}
