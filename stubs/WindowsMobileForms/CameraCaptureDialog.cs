// Stand-in for Windows Mobile's camera dialog (Microsoft.WindowsMobile.Forms.CameraCaptureDialog).
// This machine has no camera: a capture writes a blank placeholder JPEG and answers OK.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class CameraCaptureDialog
    {
        /// <summary>
        /// The file of the photo taken.
        /// </summary>
        public string FileName { get; set; }

        public DialogResult ShowDialog()
        {
            FileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
            using (Bitmap photo = new Bitmap(320, 240))
            {
                using (Graphics g = Graphics.FromImage(photo))
                {
                    g.Clear(Color.White);
                }
                photo.Save(FileName, ImageFormat.Jpeg);
            }
            return DialogResult.OK;
        }
    }
}
