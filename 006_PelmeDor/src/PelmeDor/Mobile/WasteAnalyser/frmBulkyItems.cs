using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Oxbow.Tools;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Bulky items form.
    /// </summary>
    public class frmBulkyItems : Form
    {
        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Button to decrease the quantity.
        /// </summary>
        private Button btnDecrease;

        /// <summary>
        /// Move down the menu.
        /// </summary>
        private Button btnDown;

        /// <summary>
        /// Move to the next stage.
        /// </summary>
        private Button btnNext;

        /// <summary>
        /// Button to increase the quantity.
        /// </summary>
        private Button btnIncrease;

        /// <summary>
        /// Move up the menu.
        /// </summary>
        private Button btnUp;

        /// <summary>
        /// Move to the previous stage.
        /// </summary>
        private Button btnBack;
        private ColumnHeader chComponent;
        private ColumnHeader chQuantity;
        private ListView lvComponents;

        /// <summary>
        /// Waste analyser ticket for the order details (passed in).
        /// </summary>
        private WasteAnalyserTicket ticket;

        /// <summary>
        /// Index of the currently selected item.
        /// </summary>
        private int selectedIndex;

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
            btnBack = new Button();
            btnNext = new Button();
            btnDown = new Button();
            btnUp = new Button();
            btnDecrease = new Button();
            btnIncrease = new Button();
            lvComponents = new ListView();
            chComponent = new ColumnHeader();
            chQuantity = new ColumnHeader();
            SuspendLayout();

            //
            // btnBack
            //
            btnBack.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            btnBack.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnBack.Location = new Point(3, 260);
            btnBack.Name = "btnBack";
            btnBack.Size = new Size(100, 30);
            btnBack.TabIndex = 0;
            btnBack.Text = "Back";
            btnBack.Click += btnBack_Click;
            //
            // btnNext
            //
            btnNext.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            btnNext.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnNext.Location = new Point(135, 260);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(100, 30);
            btnNext.TabIndex = 0;
            btnNext.Text = "Next";
            btnNext.Click += btnNext_Click;
            //
            // btnDown
            //
            btnDown.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            btnDown.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnDown.Location = new Point(84, 229);
            btnDown.Name = "btnDown";
            btnDown.Size = new Size(72, 25);
            btnDown.TabIndex = 14;
            btnDown.Text = "Down";
            btnDown.Click += btnDown_Click;
            //
            // btnUp
            //
            btnUp.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            btnUp.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            btnUp.Location = new Point(84, 199);
            btnUp.Name = "btnUp";
            btnUp.Size = new Size(72, 25);
            btnUp.TabIndex = 15;
            btnUp.Text = "Up";
            btnUp.Click += btnUp_Click;
            //
            // btnDecrease
            //
            btnDecrease.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            btnDecrease.Font = new Font("Tahoma", 28F, FontStyle.Regular);
            btnDecrease.Location = new Point(3, 199);
            btnDecrease.Name = "btnDecrease";
            btnDecrease.Size = new Size(60, 55);
            btnDecrease.TabIndex = 12;
            btnDecrease.Text = "-";
            btnDecrease.Click += btnDecrease_Click;
            //
            // btnIncrease
            //
            btnIncrease.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            btnIncrease.Font = new Font("Tahoma", 28F, FontStyle.Regular);
            btnIncrease.Location = new Point(175, 199);
            btnIncrease.Name = "btnIncrease";
            btnIncrease.Size = new Size(60, 55);
            btnIncrease.TabIndex = 13;
            btnIncrease.Text = "+";
            btnIncrease.Click += btnIncrease_Click;
            //
            // lvComponents
            //
            lvComponents.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            lvComponents.Columns.Add(chComponent);
            lvComponents.Columns.Add(chQuantity);
            lvComponents.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            lvComponents.FullRowSelect = true;
            lvComponents.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvComponents.Location = new Point(3, 3);
            lvComponents.Name = "lvComponents";
            lvComponents.Size = new Size(232, 190);
            lvComponents.TabIndex = 16;
            lvComponents.View = View.Details;
            lvComponents.SelectedIndexChanged += lvComponents_SelectedIndexChanged;
            //
            // chComponent
            //
            chComponent.Text = "Item";
            chComponent.Width = 172;
            //
            // chQuantity
            //
            chQuantity.Text = "Qty";
            chQuantity.TextAlign = HorizontalAlignment.Center;
            chQuantity.Width = 52;
            //
            // frmBulkyItems
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(lvComponents);
            Controls.Add(btnDown);
            Controls.Add(btnUp);
            Controls.Add(btnDecrease);
            Controls.Add(btnIncrease);
            Controls.Add(btnNext);
            Controls.Add(btnBack);
            KeyPreview = true;
            Name = "frmBulkyItems";
            Text = "Bulky Items";
            Load += frmBulkyItems_Load;
            KeyDown += frmBulkyItems_KeyDown;
            ResumeLayout(false);
        }
        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmBulkyItems"/> class.
        /// </summary>
        public frmBulkyItems()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="frmBulkyItems"/> class.
        /// </summary>
        /// <param name="ticket">The ticket to use.</param>
        public frmBulkyItems(WasteAnalyserTicket ticket)
        {
            this.ticket = ticket;
            InitializeComponent();
        }

        #endregion "Constructors"

        #region "Form Events"

        /// <summary>
        /// Load reads ticket.BulkyItems, so this form needs the ticket constructor. The
        /// parameterless one leaves ticket null.
        /// </summary>
        private void frmBulkyItems_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            Dictionary<string, int> parsedItems = WasteAllocationHelper.ParseWasteAllocationString(ticket.BulkyItems);
            foreach (WasteAnalyserComponent component in WasteAnalyserComponentHelper.GetComponents(true))
            {
                ListViewItem item = new ListViewItem(component.Description);

                int quantity = 0;
                // When a component code has no parsed entry, TryGetValue leaves quantity at 0, so
                // every component gets a row even if the ticket never counted it.
                parsedItems.TryGetValue(component.Code, out quantity);
                item.SubItems.Add(quantity.ToString());

                // There are only two columns, so this third subitem holds the component code
                // without showing it. btnNext_Click reads it back as SubItems[2] to build the
                // ticket string.
                item.SubItems.Add(component.Code);

                lvComponents.Items.Add(item);
            }

            // With no components the list stays empty and selectedIndex stays 0. SelectItem and
            // AddQuantity then do nothing, because both check the index against Items.Count.
            if (lvComponents.Items.Count > 0)
            {
                SelectItem(0);
            }

            Application.DoEvents();
        }

        #endregion "Form Events"

        #region "ListView Events"

        /// <summary>
        /// Fires when the selected item index of the list view is changed.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void lvComponents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvComponents.SelectedIndices.Count > 0)
            {
                int newIndex = lvComponents.SelectedIndices[0];
                // Skips rows that are already current, so tapping the highlighted row does not
                // redo the highlight.
                if (newIndex != this.selectedIndex)
                {
                    this.SelectItem(lvComponents.SelectedIndices[0]);
                }
            }
        }

        /// <summary>
        /// Move up the menu.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnUp_Click(object sender, EventArgs e)
        {
            this.SelectItem(this.selectedIndex - 1);
        }

        /// <summary>
        /// Move down the menu.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnDown_Click(object sender, EventArgs e)
        {
            this.SelectItem(this.selectedIndex + 1);
        }

        #endregion

        #region "Logical Methods"

        /// <summary>
        /// Select an item from the list view.
        /// </summary>
        /// <param name="index">Index of the item in the list view to select.</param>
        private void SelectItem(int index)
        {
            // An out-of-range index is ignored. Up on the first row and Down on the last row leave
            // the selection where it is.
            if (index > -1 && index < lvComponents.Items.Count)
            {
                if (this.selectedIndex > -1 && this.selectedIndex < lvComponents.Items.Count)
                {
                    // Unselect the previously selected item.
                    ListViewItem oldItem = lvComponents.Items[this.selectedIndex];
                    oldItem.ForeColor = lvComponents.ForeColor;
                    oldItem.BackColor = lvComponents.BackColor;
                    oldItem.Selected = false;
                }

                // Select the new item.
                ListViewItem item = lvComponents.Items[index];
                // The native selection is cleared and the row is highlighted with system colours
                // instead. From here on, selectedIndex is the only record of the current row.
                item.Selected = false;
                item.ForeColor = SystemColors.HighlightText;
                item.BackColor = SystemColors.Highlight;

                this.selectedIndex = index;

                lvComponents.EnsureVisible(index);
            }
        }

        #endregion

        #region "Quantity Changing"

        /// <summary>
        /// Decrease the quantity of the selected component.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnDecrease_Click(object sender, EventArgs e)
        {
            this.AddQuantity(-1);
        }

        /// <summary>
        /// Increase the quantity of the selected component.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnIncrease_Click(object sender, EventArgs e)
        {
            this.AddQuantity(1);
        }

        /// <summary>
        /// Adjusts the quantity of the bulk items.
        /// </summary>
        /// <param name="quantityChange">The amount to increase (positive value) or decrease (negative value) the bulk items.</param>
        private void AddQuantity(int quantityChange)
        {
            // Quantities are only ever written by int.ToString, so int.Parse always gets a plain
            // integer.
            if (selectedIndex > -1 && selectedIndex < lvComponents.Items.Count)
            {
                ListViewItem.ListViewSubItem subItem = lvComponents.Items[selectedIndex].SubItems[1];

                int quantity = int.Parse(subItem.Text);
                quantity += quantityChange;
                // Counts stay within 0 to 999. A change that would leave that range is dropped, so
                // pressing minus on 0 keeps 0.
                if (quantity >= 0 && quantity <= 999)
                {
                    subItem.Text = quantity.ToString();
                }
            }
        }

        #endregion "Quantity Changing"

        #region "Button Events"

        /// <summary>
        /// Move back to the last stage.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // Only Next writes the counts to the ticket. Going back discards any changes made on
            // this screen.
            Program.SwitchForm(new frmWasteBreakdown(ticket), true);
        }

        /// <summary>
        /// Go to the next stage.
        /// </summary>
        /// <param name="sender">Object which raised the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // The string is rebuilt from scratch, so pressing Next again after returning here does
            // not duplicate entries.
            ticket.BulkyItems = "";
            foreach (ListViewItem item in lvComponents.Items)
            {
                string quantity = item.SubItems[1].Text;
                string code = item.SubItems[2].Text;

                // Zero counts are left out. Comparing against "0" works because the text is always
                // written by int.ToString and never padded.
                if (quantity != "0")
                {
                    // Entries are code$quantity separated by ";". For example, codes X and Y with
                    // counts 2 and 5 give "X$2;Y$5;" before trimming.
                    ticket.BulkyItems += code + "$" + quantity + ";";
                }
            }

            // Drops the trailing separator. When every count is zero the string stays empty, and
            // EndsWith is false.
            if (ticket.BulkyItems.EndsWith(";"))
            {
                ticket.BulkyItems = ticket.BulkyItems.Substring(0, ticket.BulkyItems.Length - 1);
            }

            Program.SwitchForm(new frmAddPhoto(ticket), true);
        }

        #endregion "Button Events"

        #region "KeyDown Event"

        private void frmBulkyItems_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 132: // Function key Right
                    btnNext_Click(this, null);
                    e.Handled = true;
                    break;
                case 135: // Function key Left
                    btnBack_Click(this, null);
                    e.Handled = true;
                    break;
            }

            // This switch runs even when the one above matched. KeyPreview routes the arrow keys
            // here before the list sees them. Up and Down move the current row, and Left and Right
            // change its count.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    btnUp_Click(this, null);
                    e.Handled = true;
                    break;
                case Keys.Down:
                    btnDown_Click(this, null);
                    e.Handled = true;
                    break;
                case Keys.Left:
                    btnDecrease_Click(this, null);
                    e.Handled = true;
                    break;
                case Keys.Right:
                    btnIncrease_Click(this, null);
                    e.Handled = true;
                    break;
            }
        }

        #endregion "KeyDown Event"
    }
}
