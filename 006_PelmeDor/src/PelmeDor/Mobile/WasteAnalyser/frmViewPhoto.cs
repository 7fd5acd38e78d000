using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Shows one photo of the ticket. The caller owns the image and disposes it.
    /// </summary>
    public class frmViewPhoto : Form
    {
        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components = null;
        private PictureBox pbPhoto;

        /// <summary>
        /// Close the photo.
        /// </summary>
        private Button btnClose;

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
            pbPhoto = new PictureBox();
            btnClose = new Button();
            SuspendLayout();

            //
            // pbPhoto
            //
            pbPhoto.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            pbPhoto.Location = new Point(3, 3);
            pbPhoto.Name = "pbPhoto";
            pbPhoto.Size = new Size(232, 251);
            pbPhoto.SizeMode = PictureBoxSizeMode.StretchImage;
            //
            // btnClose
            //
            btnClose.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnClose.Location = new Point(3, 260);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(232, 30);
            btnClose.TabIndex = 0;
            btnClose.Text = "Close";
            //
            // frmViewPhoto
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(btnClose);
            Controls.Add(pbPhoto);
            Name = "frmViewPhoto";
            Text = "Photo";
            Load += frmViewPhoto_Load;
            ResumeLayout(false);
        }

        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmViewPhoto"/> class.
        /// </summary>
        /// <param name="photo">The photo to show.</param>
        public frmViewPhoto(Image photo)
        {
            InitializeComponent();
            pbPhoto.Image = photo;
        }

        #endregion "Constructors"

        #region "Form Events"

        private void frmViewPhoto_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);
        }

        #endregion "Form Events"
    }
}
