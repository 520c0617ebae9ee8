/*
 * Copies the pixels of the primary screen into a new bitmap of that screen's size and returns it
 * to the caller, who then owns it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyShots2
{
    public class ScreenCapture
    {
        /// <summary>
        /// Returns an image of the primary screen.
        /// </summary>
        public static Image CaptureScreen()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Bitmap bmp = new Bitmap( bounds.Width, bounds.Height );
            using ( Graphics g = Graphics.FromImage( bmp ) )
            {
                // The source point is the screen's own location, so the copy still works when the
                // primary screen does not sit at the origin.
                g.CopyFromScreen( bounds.Location, Point.Empty, bounds.Size );
            }
            return bmp;
        }
    }
}
