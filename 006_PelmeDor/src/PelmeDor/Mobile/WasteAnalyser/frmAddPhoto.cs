/*
 * Lets the user attach up to two photos to a waste analyser ticket, then saves the ticket,
 * synchronises and returns to ticket selection. TakePhoto opens the camera form modally, reads the
 * captured file into bytes and deletes the file. Those bytes go into the first empty slot of the
 * ticket's Photo1 or Photo2. After every add or delete, RefreshButtons rebuilds the links and the
 * add button from those two slots. Back hands the same ticket object to the bulky items form, so
 * the ticket's photo fields go with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Oxbow.Tools;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Add photo form.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Form classes are inherintly coupled heavily.")]
    public class frmAddPhoto : Form
    {
        /// <summary>
        /// Waste analyser ticket for the order details (passed in).
        /// </summary>
        private WasteAnalyserTicket ticket;

        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Move to the previous stage.
        /// </summary>
        private Button btnBack;

        /// <summary>
        /// Move to the next stage.
        /// </summary>
        private Button btnFinish;
        private Label label1;
        private Label label2;
        private Label label3;
        /// <summary>
        /// Each slot has a View link and a Delete link, and RefreshButtons shows them only while
        /// that slot holds data.
        /// </summary>
        private LinkLabel llPhoto1View;
        private LinkLabel llPhoto2View;
        private Button btnAddPhoto;
        private LinkLabel llPhoto2Delete;
        private LinkLabel llPhoto1Delete;
        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmAddPhoto"/> class.
        /// </summary>
        public frmAddPhoto()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="frmAddPhoto"/> class.
        /// </summary>
        /// <param name="ticket">The ticket to use.</param>
        public frmAddPhoto(WasteAnalyserTicket ticket)
        {
            // Every handler and RefreshButtons read ticket, so the form needs this constructor's
            // ticket before Load runs.
            this.ticket = ticket;
            this.InitializeComponent();
        }

        #endregion "Constructors"

        #region "Form Events"

        private void frmAddPhoto_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            this.RefreshButtons();
            // Pumps pending messages so the form paints straight away with the refreshed links.
            Application.DoEvents();
        }

        #endregion

        #region "Button Events"

        /// <summary>
        /// Move back to the last stage.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            Program.SwitchForm(new frmBulkyItems(ticket), true);
        }

        /// <summary>
        /// Go to the next stage.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            // Save ticket for processing.
            if (Program.CurrentWasteAnalyserUser != null)
            {
                // With no current user, the ticket keeps whatever Username it already had.
                ticket.Username = Program.CurrentWasteAnalyserUser.Username;
            }

            // Only whether each photo is present is logged, as true or false, never the bytes.
            TextLogger.Log(
                "Saving ticket - Id: {0}\tTicketNumber: {1}\tDate: {2}\tWasteAllocation: {3}\tBulkyItems: {4}\tUsername: {5}\tPhoto1: {6}\tPhoto2: {7}",
                ticket.Id, ticket.TicketNumber, ticket.Date, ticket.WasteAllocation, ticket.BulkyItems, ticket.Username, ticket.Photo1 != null, ticket.Photo2 != null);

            // The ticket is saved before synchronising so the sync can pick it up; only then does
            // the form switch away.
            WasteAnalyserTicketHelper.SaveTicket(ticket, true);

            PelmeDor.Mobile.Common.SyncHelper.Synchronise();

            Program.SwitchForm(new frmSelectTicket(), true);
        }

        #endregion

        #region Photos

        private void btnAddPhoto_Click(object sender, EventArgs e)
        {
            // Fills the first empty slot. With both full, nothing is taken. A cancelled camera
            // returns null, so the slot stays empty and the links stay hidden.
            if (ticket.Photo1 == null)
            {
                ticket.Photo1 = TakePhoto();
            }
            else if (ticket.Photo2 == null)
            {
                ticket.Photo2 = TakePhoto();
            }

            this.RefreshButtons();
        }

        private void llPhoto1View_Click(object sender, EventArgs e)
        {
            this.ShowViewPhoto(ticket.Photo1);
        }

        private void llPhoto1Delete_Click(object sender, EventArgs e)
        {
            // Clearing slot 1 leaves Photo2 in place, and the next add fills slot 1 again.
            ticket.Photo1 = null;
            this.RefreshButtons();
        }

        private void llPhoto2View_Click(object sender, EventArgs e)
        {
            this.ShowViewPhoto(ticket.Photo2);
        }

        private void llPhoto2Delete_Click(object sender, EventArgs e)
        {
            ticket.Photo2 = null;
            this.RefreshButtons();
        }

        /// <summary>
        /// Refreshes the buttons for the form.
        /// </summary>
        private void RefreshButtons()
        {
            llPhoto1View.Visible = ticket.Photo1 != null;
            llPhoto1Delete.Visible = ticket.Photo1 != null;
            llPhoto2View.Visible = ticket.Photo2 != null;
            llPhoto2Delete.Visible = ticket.Photo2 != null;
            try
            {
                // Enabled while either slot is empty, for example Photo1 set and Photo2 null gives
                // true. Any exception while setting it is ignored.
                btnAddPhoto.Enabled = ticket.Photo1 == null || ticket.Photo2 == null;
            }
            catch (Exception)
            {
                // Do nothing.
            }
        }

        private byte[] TakePhoto()
        {
            frmCamera cameraForm = new frmCamera();
            // Blocks until the camera form closes. Only an OK result leads to reading the file.
            DialogResult photoResult = cameraForm.ShowDialog();
            byte[] photoData = null;
            if (photoResult == DialogResult.OK)
            {
                try
                {
                    // Read and delete failures are both swallowed. If the read succeeds but the
                    // delete throws, photoData is already set, so the photo is kept and the file
                    // stays on disk.
                    photoData = ReadFile(cameraForm.PhotoFilename);
                    File.Delete(cameraForm.PhotoFilename);
                }
                catch (Exception)
                {
                    // Do nothing.
                }
            }
            // Disposed only after PhotoFilename has been used.
            cameraForm.Dispose();

            return photoData;
        }

        private void ShowViewPhoto(byte[] imageData)
        {
            if (imageData != null)
            {
                // The image must outlive the view dialog, so it is disposed only after the dialog
                // closes.
                Image photoImage = CreateImageFromByteArray(imageData);
                using (frmViewPhoto photoView = new frmViewPhoto(photoImage))
                {
                    photoView.ShowDialog();
                }

                photoImage.Dispose();
            }
        }

        private byte[] ReadFile(string fileName)
        {
            byte[] photo = null;
            using (FileStream fileStream = File.OpenRead(fileName))
            {
                using (BinaryReader photoReader = new BinaryReader(fileStream))
                {
                    // Reads the whole file in one call, with the stream length narrowed to int for
                    // ReadBytes.
                    photo = photoReader.ReadBytes((int)fileStream.Length);
                }
            }

            return photo;
        }

        private Image CreateImageFromByteArray(byte[] bytes)
        {
            // A bitmap reads from its stream for as long as it lives, so the stream is left open
            // and goes with the image.
            MemoryStream stream = new MemoryStream(bytes);
            return new Bitmap(stream);
        }

        #endregion Photos

        #region "KeyDown Event"

        private void frmAddPhoto_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                // This key adds a photo but, unlike the other two cases, leaves e.Handled unset.
                case 131: // Left soft key
                    // The handlers ignore their event arguments, so passing null is harmless here.
                    this.btnAddPhoto_Click(this, null);
                    break;
                case 132: // Function key Right
                    this.btnFinish_Click(this, null);
                    e.Handled = true;
                    break;
                case 135: // Function key Left
                    this.btnBack_Click(this, null);
                    e.Handled = true;
                    break;
            }
        }

        #endregion "KeyDown Event"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">A value indicating whether managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only on an explicit dispose, then lets the base
            // form release its own resources.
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
            btnBack = new Button();
            btnFinish = new Button();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            llPhoto1View = new LinkLabel();
            llPhoto2View = new LinkLabel();
            btnAddPhoto = new Button();
            llPhoto2Delete = new LinkLabel();
            llPhoto1Delete = new LinkLabel();

            SuspendLayout();

            //
            // btnBack
            //
            btnBack.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            btnBack.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnBack.Location = new Point(13, 254);
            btnBack.Name = "btnBack";
            btnBack.Size = new Size(100, 30);
            btnBack.TabIndex = 0;
            btnBack.Text = "Back";
            btnBack.Click += btnBack_Click;
            //
            // btnFinish
            //
            btnFinish.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            btnFinish.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnFinish.Location = new Point(128, 254);
            btnFinish.Name = "btnFinish";
            btnFinish.Size = new Size(100, 30);
            btnFinish.TabIndex = 0;
            btnFinish.Text = "Finish";
            btnFinish.Click += btnFinish_Click;
            //
            // label1
            //
            label1.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            label1.Location = new Point(13, 110);
            label1.Name = "label1";
            label1.Size = new Size(87, 20);
            label1.Text = "Photo 1";
            //
            // label2
            //
            label2.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            label2.Location = new Point(13, 175);
            label2.Name = "label2";
            label2.Size = new Size(87, 20);
            label2.Text = "Photo 2";
            //
            // label3
            //
            label3.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            label3.Location = new Point(13, 7);
            label3.Name = "label3";
            label3.Size = new Size(225, 51);
            label3.Text = "You can include up to two photos on the ticket.";
            //
            // llPhoto1View
            //
            llPhoto1View.Font = new Font("Tahoma", 20F, FontStyle.Underline);
            llPhoto1View.Location = new System.Drawing.Point(13, 130);
            llPhoto1View.Name = "llPhoto1View";
            llPhoto1View.Size = new System.Drawing.Size(74, 30);
            llPhoto1View.TabIndex = 4;
            llPhoto1View.Text = "View";
            llPhoto1View.Visible = false;
            llPhoto1View.Click += new System.EventHandler(llPhoto1View_Click);
            //
            // llPhoto2View
            //
            llPhoto2View.Font = new Font("Tahoma", 20F, FontStyle.Underline);
            llPhoto2View.Location = new System.Drawing.Point(13, 195);
            llPhoto2View.Name = "llPhoto2View";
            llPhoto2View.Size = new System.Drawing.Size(74, 30);
            llPhoto2View.TabIndex = 4;
            llPhoto2View.Text = "View";
            llPhoto2View.Visible = false;
            llPhoto2View.Click += new System.EventHandler(llPhoto2View_Click);
            //
            // btnAddPhoto
            //
            btnAddPhoto.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            btnAddPhoto.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnAddPhoto.Location = new System.Drawing.Point(13, 61);
            btnAddPhoto.Name = "btnAddPhoto";
            btnAddPhoto.Size = new System.Drawing.Size(215, 30);
            btnAddPhoto.TabIndex = 8;
            btnAddPhoto.Text = "Add Photo";
            btnAddPhoto.Click += btnAddPhoto_Click;
            //
            // llPhoto2Delete
            //
            llPhoto2Delete.Font = new Font("Tahoma", 20F, FontStyle.Underline);
            llPhoto2Delete.Location = new System.Drawing.Point(128, 195);
            llPhoto2Delete.Name = "llPhoto2Delete";
            llPhoto2Delete.Size = new Size(100, 30);
            llPhoto2Delete.TabIndex = 9;
            llPhoto2Delete.Text = "Delete";
            llPhoto2Delete.Click += new System.EventHandler(llPhoto2Delete_Click);
            //
            // llPhoto1Delete
            //
            llPhoto1Delete.Font = new Font("Tahoma", 20F, FontStyle.Underline);
            llPhoto1Delete.Location = new System.Drawing.Point(128, 130);
            llPhoto1Delete.Name = "llPhoto1Delete";
            llPhoto1Delete.Size = new Size(100, 30);
            llPhoto1Delete.TabIndex = 9;
            llPhoto1Delete.Text = "Delete";
            llPhoto1Delete.Click += new System.EventHandler(llPhoto1Delete_Click);
            //
            // frmAddPhoto
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(llPhoto1Delete);
            Controls.Add(llPhoto2Delete);
            Controls.Add(btnAddPhoto);
            Controls.Add(llPhoto2View);
            Controls.Add(llPhoto1View);
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(label1);
            Controls.Add(btnFinish);
            Controls.Add(btnBack);
            KeyPreview = true;
            Name = "frmAddPhoto";
            Text = "Add Photos";
            Load += frmAddPhoto_Load;
            KeyDown += frmAddPhoto_KeyDown;

            ResumeLayout(false);
        }
    }
}
