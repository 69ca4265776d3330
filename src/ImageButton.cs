/*
 * Draws a button entirely from images. Each paint stretches ParentBackground, then UpImage or
 * DownImage, over the whole client area. Mouse down and mouse up set or clear a pressed flag and
 * invalidate, so the next paint shows the other image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// A button drawn from images: UpImage at rest, DownImage while pressed, both over
    /// ParentBackground where one is set.
    /// </summary>
    public class ImageButton : Control
    {
        private bool pressed;

        public Image UpImage { get; set; }
        public Image DownImage { get; set; }
        public Image ParentBackground { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (ParentBackground != null)
                e.Graphics.DrawImage(ParentBackground, ClientRectangle);

            // While pressed with no DownImage, UpImage is shown instead. With neither image set,
            // only the background is drawn.
            Image image = (pressed && DownImage != null) ? DownImage : UpImage;
            if (image != null)
                e.Graphics.DrawImage(image, ClientRectangle);

            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }
    }
}
