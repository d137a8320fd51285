/*
 * Shows a one-dimensional histogram image from the shared MainModel in a zoomed picture box, with
 * a memory-address slider in the top table row. Moving the slider stores its value in
 * CurrentMemoryAddress and reloads either a single-address image or the summed one. The picture
 * box owns its image, and each replacement disposes the previous one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using evberix.file_format;
using evberix.model;
using evberix.util;

namespace evberix.UserControls
{
    public partial class Histogram1dImageUserControl : UserControl
    {
        public int CurrentMemoryAddress { get; private set; }
        /// <summary>
        /// Any address at or past Params.MemoryAddressCount counts as the sum; with a count of 8,
        /// slider value 8 gives true and 0 to 7 give single addresses.
        /// </summary>
        public bool IsMASum => CurrentMemoryAddress >= Params.MemoryAddressCount;

        public MainModel mainModel = Program.MainModelInstance;
        float DefaultTlpRowStyleHeight;
        public Histogram1dImageUserControl()
        {
            InitializeComponent();

            // pictureBox 初期化
            this.PictureInitialize();

            // メモリアドレス初期化
            this.CurrentMemoryAddress = this.mas.Value;
            // Read before EnableMemoryAddress, which can set this row to 0, so a later enable
            // restores the designer height.
            DefaultTlpRowStyleHeight = tlpMain.RowStyles[0].Height;
            this.EnableMemoryAddress(Params.EnableMemoryAddress);
        }

        public void PictureInitialize()
        {
            // 空画像を表示
            this.ShowBlankImage(this.picHistImage, picHistImage.Width, picHistImage.Height);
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
                // A zero-height row removes the slider's space, and the address falls back to 0.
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
        public void SetHistImage(Bitmap bmp)
        {
            // The clone lets the caller keep and dispose bmp; the old image is swapped out before
            // disposal so the box never shows a disposed image.
            Bitmap bitmapClone = (Bitmap)bmp.Clone();

            Image oldImg = this.picHistImage.Image;
            this.picHistImage.Image = bitmapClone;
            if (oldImg != null) oldImg.Dispose();
        }

        public void SetHistImage(int memoryAddress)
        {
            Bitmap bmp;
            // The branch follows CurrentMemoryAddress, not the argument, so callers set the
            // property first, as mas_ValueChanged does.
            if (IsMASum)
            {
                bmp = this.mainModel.Get1dHistogramImageMASum();
            }
            else
            {
                bmp = this.mainModel.Get1dHistogramImage(memoryAddress);
            }

            // A null result from the model leaves a blank image instead.
            if (bmp == null)
            {
                PictureInitialize();
                return;
            }

            this.SetHistImage(bmp);
        }

        public Size GetPictureBoxActualSize()
        {
            return this.picHistImage.ClientSize;
        }


        private void mas_ValueChanged(object sender, EventArgs e)
        {
            int newVal = this.mas.Value;
            this.CurrentMemoryAddress = newVal;

            this.SetHistImage(newVal);
        }
    }
}
