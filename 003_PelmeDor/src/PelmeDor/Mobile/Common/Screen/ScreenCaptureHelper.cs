using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PelmeDor.Mobile.Common.Screen
{
    public class ScreenCaptureHelper
    {
        [DllImport("coredll.dll")]
        private static extern bool BitBlt(
              IntPtr hdcDest, // handle to destination device context
              int nXDest,	  // x-coord of destination upper-left corner
              int nYDest,	  // y-coord of destination upper-left corner
              int nWidth,	  // width of destination rectangle
              int nHeight,	  // height of destination rectangle
              IntPtr hdcSrc,  // handle to source device context
              int nXSrc,	  // x-coordinate of source upper-left corner
              int nYSrc,	  // y-coordinate of source upper-left corner
              int dwRop  // raster operation code
              );

        [DllImport("coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("coredll.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Method for capturing the current screen display and saving it to a JPEG file.
        /// </summary>
        /// <param name="fileName">The path and filename of the location where the file should be written. Existing files will be overwritten</param>
        /// <param name="width">Width of the resulting Jpeg image</param>
        /// <param name="height">Height of the resulting Jpeg image</param>
        public static void CaptureScreen(string fileName, int width, int height)
        {
            IntPtr screenHDC = GetDC(IntPtr.Zero); //Retrieve handle to device context of screen

            //Create bitmap to draw screen to
            Bitmap capture = new Bitmap(width, height);

            //Use graphics object to draw screen onto bitmap
            Graphics graphics = Graphics.FromImage(capture);

            //Retrieve handle to device context of graphics object
            IntPtr captureHDC = graphics.GetHdc();

            //Copy screen device context to graphics device context
            BitBlt(captureHDC, 0, 0, capture.Width, capture.Height, screenHDC, 0, 0, 0xCC0020);

            // The screen DC must be released on every capture, or GDI handles leak. The bitmap HDC
            // must be released before the bitmap is saved.
            ReleaseDC(IntPtr.Zero, screenHDC); //Release screen device context
            graphics.ReleaseHdc(captureHDC); //Release bitmap device context
            graphics.Dispose(); //Dispose of screen capture graphics object

            //Save bitmap to file as JPEG
            capture.Save(fileName, ImageFormat.Jpeg);
            capture.Dispose();
        }
    }
}
