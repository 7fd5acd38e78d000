using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Forms;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Camera form: takes one photo with the device's camera and closes, OK with PhotoFilename
    /// set when a photo was taken, Cancel otherwise.
    /// </summary>
    public class frmCamera : Form
    {
        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components = null;
        private Label lblTakingPhoto;

        /// <summary>
        /// The file of the photo taken; the caller deletes it once read.
        /// </summary>
        public string PhotoFilename { get; private set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">A value indicating whether managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Draw the UI screen.
        /// </summary>
        private void InitializeComponent()
        {
            lblTakingPhoto = new Label();
            SuspendLayout();

            //
            // lblTakingPhoto
            //
            lblTakingPhoto.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            lblTakingPhoto.Location = new Point(3, 120);
            lblTakingPhoto.Name = "lblTakingPhoto";
            lblTakingPhoto.Size = new Size(232, 30);
            lblTakingPhoto.Text = "Taking photo...";
            lblTakingPhoto.TextAlign = ContentAlignment.TopCenter;
            //
            // frmCamera
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(lblTakingPhoto);
            Name = "frmCamera";
            Text = "Camera";
            Load += frmCamera_Load;
            ResumeLayout(false);
        }

        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmCamera"/> class.
        /// </summary>
        public frmCamera()
        {
            InitializeComponent();
        }

        #endregion "Constructors"

        #region "Form Events"

        private void frmCamera_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            CameraCaptureDialog cameraCapture = new CameraCaptureDialog();
            if (cameraCapture.ShowDialog() == DialogResult.OK)
            {
                PhotoFilename = cameraCapture.FileName;
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        #endregion "Form Events"
    }
}
