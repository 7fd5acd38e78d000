/*
 * Form that lists the files of one log folder, newest name first, and shows the text of whichever
 * file is picked. The folder path comes in through the constructor and is kept in _logDirectory.
 * The Load handler fills the list with bare file names, and the selection handler joins a name
 * back onto that folder to open the file, so both handlers depend on the same field.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Lists the files of the log folder and shows the chosen one.
    /// </summary>
    public class frmLogViewer : Form
    {
        private IContainer components;
        private ListBox lbLogFiles;
        private TextBox txtLog;
        private Button btnClose;
        private string _logDirectory;
        #region Windows Form Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lbLogFiles = new ListBox();
            txtLog = new TextBox();
            btnClose = new Button();
            SuspendLayout();
            // 
            // lbLogFiles
            // 
            lbLogFiles.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbLogFiles.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lbLogFiles.Location = new System.Drawing.Point(3, 3);
            lbLogFiles.Name = "lbLogFiles";
            lbLogFiles.Size = new System.Drawing.Size(232, 58);
            lbLogFiles.TabIndex = 0;
            lbLogFiles.SelectedIndexChanged += new System.EventHandler(this.lbLogFiles_SelectedIndexChanged);
            // 
            // txtLog
            // 
            txtLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtLog.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            txtLog.Location = new System.Drawing.Point(3, 64);
            txtLog.Multiline = true;
            txtLog.Name = "txtLog";
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Both;
            txtLog.Size = new System.Drawing.Size(232, 192);
            txtLog.TabIndex = 1;
            txtLog.WordWrap = false;
            // 
            // btnClose
            // 
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            btnClose.Location = new System.Drawing.Point(3, 260);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(232, 30);
            btnClose.TabIndex = 2;
            btnClose.Text = "Close";
            // 
            // frmLogViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(238, 295);
            ControlBox = false;
            Controls.Add(btnClose);
            Controls.Add(txtLog);
            Controls.Add(lbLogFiles);
            Name = "frmLogViewer";
            Text = "Logs";
            Load += new System.EventHandler(this.frmLogViewer_Load);
            ResumeLayout(false);

        }
        #endregion

        public frmLogViewer(string logDirectory)
        {
            InitializeComponent();
            // Read only when the form loads and on each selection, so it must be set before the
            // form is shown.
            _logDirectory = logDirectory;
        }

        private void frmLogViewer_Load(object sender, EventArgs e)
        {
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);

            // Newest first: the log names end in yyMMdd.
            string[] files = Directory.GetFiles(_logDirectory);
            // Full paths are sorted, and they all share the folder prefix, so the order follows
            // the file names alone.
            Array.Sort(files);
            Array.Reverse(files);
            foreach (string file in files)
            {
                lbLogFiles.Items.Add(Path.GetFileName(file));
            }
        }

        private void lbLogFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbLogFiles.SelectedItem != null)
            {
                // Shared read, so the logger can keep writing today's file.
                using (FileStream fs = new FileStream(Path.Combine(_logDirectory, lbLogFiles.SelectedItem.ToString()), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(fs))
                {
                    // The whole file is loaded at once and replaces whatever file was shown
                    // before.
                    txtLog.Text = reader.ReadToEnd();
                }
            }
        }
    }
}
