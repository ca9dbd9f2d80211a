/*
 * Cross-fades between named images on a user control. AddImage registers images, and
 * InitialiseFade starts two timers. The slow timer picks the next name in insertion order every
 * FadeDelayTime milliseconds and calls FadeNow, which fixes the pair to blend and resets
 * FadeValue. The fast timer raises FadeValue and invalidates, so OnPaint draws the old image and
 * lays the new one over it with FadeValue as alpha. FadeNow can also be called directly after
 * setting NextImage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Brinetra.ThreeG.CommonControls
{
    public class FadePanel : UserControl
    {
        public string CurrentImage { get; set; }
        public string NextImage { get; set; }
        public FadingModeType FadingMode { get; set; }
        public Boolean IsInitialised { get; set; }

        [Browsable(true)]
        public Image InitialImage
        {
            // Paints the given image straight onto the control surface, stretched to the client
            // area; it is not stored, so OnPaint never redraws it.
            set { CreateGraphics().DrawImage(value, ClientRectangle, 0, 0, value.Width, value.Height, GraphicsUnit.Pixel); }
        }
        public int FadingTime { get; set; }
        public int FadeDelayTime { get; set; }
        /// <summary>
        /// Alpha step of the incoming image, from 1 to 255; OnPaint divides it by 255 to get the
        /// opacity.
        /// </summary>
        public int FadeValue { get; set; }

        /// <summary>
        /// Images keyed by name; _imageMnemonics keeps the same names in insertion order so the
        /// cycle index can address them.
        /// </summary>
        private Dictionary<string, Image> _imageList = new Dictionary<string, Image>();
        private List<string> _imageMnemonics = new List<string>();
        private int _imageCycleIndex;
        private System.Windows.Forms.Timer fadingTimer = new Timer();
        private System.Windows.Forms.Timer fadeTimer = new Timer();
        /// <summary>
        /// Snapshot of the pair being blended, taken by FadeNow, so later writes to CurrentImage
        /// and NextImage do not change a fade already running.
        /// </summary>
        private string _workingCurrentImage;
        private string _workingNextImage;

        public FadePanel()
        {
            // Double buffering lets each fading step repaint without flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            fadingTimer.Tick += new EventHandler(fadingTimer_Tick);
        }

        public void InitialiseFade(FadingModeType mode, int fadingTime, int fadeDelayTime)
        {
            FadingMode = mode;
            FadingTime = fadingTime;
            FadeDelayTime = fadeDelayTime;

            IsInitialised = true;

            // With FadingMode None the values are stored but no timer starts, so images change
            // only through explicit FadeNow calls.
            if (FadingMode != FadingModeType.None)
            {
                FadeValue = 1;
                fadeTimer.Interval = fadeDelayTime;
                // Removing before adding keeps a single subscription when InitialiseFade is called
                // more than once, since delegates to the same method on the same instance compare
                // equal.
                fadeTimer.Tick -= new EventHandler(fadeTimer_Tick);
                fadeTimer.Tick += new EventHandler(fadeTimer_Tick);
                fadeTimer.Start();
                fadingTimer.Start();
            }
        }

        public Boolean AddImage(string mnemonic, Image image)
        {
            if ((mnemonic == null) || (mnemonic == ""))
                return false;

            if (_imageList == null)
                _imageList = new Dictionary<string, Image>();

            // The first image is drawn at once so the panel is not blank, because OnPaint draws
            // nothing until two images exist.
            if (_imageList.Count == 0)
            {
                CreateGraphics().DrawImage(image, ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }

            // A duplicate name makes Dictionary.Add throw before the name list is touched, so both
            // collections stay in step.
            _imageList.Add(mnemonic, image);
            _imageMnemonics.Add(mnemonic);
            return true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_imageList.Count < 2)
                return;

            if ((_workingCurrentImage == null) || (_workingNextImage == null) || (_imageList[_workingCurrentImage] == null))
                return;

            e.Graphics.DrawImage(_imageList[_workingCurrentImage], ClientRectangle, 0, 0, _imageList[_workingCurrentImage].Width, _imageList[_workingCurrentImage].Height, GraphicsUnit.Pixel);

            if (_imageList[_workingNextImage] == null)
                return;

            ImageAttributes at = new ImageAttributes();
            ColorMatrix clrMatrix = new ColorMatrix();
            // Matrix33 scales the alpha channel: FadeValue 1 gives about 0.004, 129 about 0.5, and
            // 255 gives full opacity.
            clrMatrix.Matrix33 = (1 / (float)255) * FadeValue;
            at.SetColorMatrix(clrMatrix);

            e.Graphics.DrawImage(_imageList[_workingNextImage], ClientRectangle,
                0, 0,
                _imageList[_workingNextImage].Width,
                _imageList[_workingNextImage].Height,
                GraphicsUnit.Pixel,
                at);

            base.OnPaint(e);
        }

        public Boolean FadeNow()
        {
            // A request for the image already shown, or for an unknown name, is dropped and clears
            // NextImage.
            if ((NextImage == CurrentImage) || !(_imageMnemonics.Contains(NextImage)))
            {
                NextImage = null;
                return false;
            }
            _workingCurrentImage = CurrentImage;
            _workingNextImage = NextImage;
            // CurrentImage moves to the target at once, so the next request is compared with the
            // image being faded in.
            CurrentImage = NextImage;
            FadeValue = 1;
            // FadeValue climbs 1, 9, ... 249 and clamps at 255 on the 32nd tick, so dividing by 32
            // makes the fade last about FadingTime; 3200 ms gives a 100 ms interval.
            fadingTimer.Interval = FadingTime / 32;
            fadingTimer.Enabled = true;

            return true;
        }

        private void fadeTimer_Tick(object sender, EventArgs e)
        {
            // Takes names in insertion order and wraps, so with three images the picks run 0, 1,
            // 2, 0.
            NextImage = _imageMnemonics[_imageCycleIndex++];
            if (_imageCycleIndex >= _imageMnemonics.Count)
                _imageCycleIndex = 0;

            FadeNow();
        }

        private void fadingTimer_Tick(object sender, EventArgs e)
        {
            FadeValue += 8;

            // Clamping stops the timer at full opacity; the final Invalidate paints the new image
            // fully over the old one.
            if (FadeValue >= 255)
            {
                FadeValue = 255;
                fadingTimer.Enabled = false;
            }

            Invalidate();
        }
    }
}
