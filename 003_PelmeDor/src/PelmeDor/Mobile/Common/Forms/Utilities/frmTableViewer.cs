/*
 * Form that fills a drop-down with the table names the database reports and shows the rows of the
 * chosen table in a read-only grid. Each change of choice runs a fresh SELECT * on the shared
 * connection and replaces the grid's data source.
 */
namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    using PelmeDor.Mobile.Common.Database;
    using PelmeDor.Mobile.Common.Device;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the rows of any table of the program's database.
    /// </summary>
    public class frmTableViewer : Form
    {
        private IContainer components;
        private ComboBox cbTables;
        private DataGrid dgRows;
        private Button btnClose;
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
            cbTables = new ComboBox();
            dgRows = new DataGrid();
            btnClose = new Button();
            SuspendLayout();
            // 
            // cbTables
            // 
            cbTables.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbTables.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTables.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            cbTables.Location = new System.Drawing.Point(3, 3);
            cbTables.Name = "cbTables";
            cbTables.Size = new System.Drawing.Size(232, 27);
            cbTables.TabIndex = 0;
            cbTables.SelectedIndexChanged += new System.EventHandler(this.cbTables_SelectedIndexChanged);
            // 
            // dgRows
            // 
            dgRows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgRows.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            dgRows.Location = new System.Drawing.Point(3, 34);
            dgRows.Name = "dgRows";
            dgRows.ReadOnly = true;
            dgRows.Size = new System.Drawing.Size(232, 222);
            dgRows.TabIndex = 1;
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
            // frmTableViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(238, 295);
            ControlBox = false;
            Controls.Add(btnClose);
            Controls.Add(dgRows);
            Controls.Add(cbTables);
            Name = "frmTableViewer";
            Text = "Database Tables";
            Load += new System.EventHandler(this.frmTableViewer_Load);
            ResumeLayout(false);

        }
        #endregion

        public frmTableViewer()
        {
            InitializeComponent();
        }

        private void frmTableViewer_Load(object sender, EventArgs e)
        {
            DeviceInfo.CurrentDevice.MakeFullScreen(this, true);

            cbTables.Items.AddRange(SQLiteDatabaseHelper.GetTableNames(SQLiteDatabaseHelper.GetConnection()));
            if (cbTables.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, so the first table's rows load at
                // once; with no tables nothing is selected and the grid stays empty.
                cbTables.SelectedIndex = 0;
            }
        }

        private void cbTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The name comes from the database's own list of tables.
            string sql = string.Format("SELECT * FROM [{0}]", cbTables.SelectedItem);
            // Each pick replaces the grid's rows, and nothing is kept between choices.
            dgRows.DataSource = SQLiteDatabaseHelper.ExecuteDataTable(sql, SQLiteDatabaseHelper.GetConnection());
        }
    }
}
