/*
 * A panel that paints one image centred horizontally, with a fixed margin above it; its height is
 * fixed once in the constructor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorveRix.ZaldaTor.View
{
    public class CenteredImagePanel :
        Panel
    {
        private Image _image;
        private int _verticalMargin;

        public CenteredImagePanel(Image imageToDraw, int verticalMargin)
            : base()
        {
            _image = imageToDraw;
            _verticalMargin = verticalMargin;

            // Example: an image 20 pixels high with a margin of 5 gives a height of 30.
            Height = _image.Height + 2 * verticalMargin;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Example: a width of 100 and an image width of 40 give x = 30.
            e.Graphics.DrawImage(_image, 
                new Point((Width - _image.Width) / 2, _verticalMargin));
        }
    }
}
