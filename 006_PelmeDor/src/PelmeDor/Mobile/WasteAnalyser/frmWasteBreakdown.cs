/*
 * Edits the ticket's WasteAllocation string as one row per material, each holding a percentage
 * from 0 to 100 in steps of 5. Load parses the existing string into code→percent and builds rows
 * of description, percent and a hidden code. The current row is tracked in selectedIndex and shown
 * with highlight colours rather than the list's own selection. The buttons and arrow keys move
 * that row or change its percentage, and the total label is recomputed from every row after each
 * change. Next saves the allocation and moves to bulky items only when the total is exactly 100.
 * Back returns to ticket details without saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Waste breakdown form: the percentage of the load in each material.
    /// </summary>
    public class frmWasteBreakdown : Form
    {
        /// <summary>
        /// Percentages change in steps of this many.
        /// </summary>
        private const int PercentStep = 5;

        /// <summary>
        /// Storage for child gui components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Button to decrease the percentage.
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
        /// Button to increase the percentage.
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

        /// <summary>
        /// The total so far, and why Next was refused.
        /// </summary>
        private Label lblTotal;
        private ColumnHeader chComponent;
        private ColumnHeader chPercent;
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
            lblTotal = new Label();
            lvComponents = new ListView();
            chComponent = new ColumnHeader();
            chPercent = new ColumnHeader();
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
            // lblTotal
            //
            lblTotal.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            lblTotal.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            lblTotal.Location = new Point(3, 176);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new Size(232, 20);
            lblTotal.TextAlign = ContentAlignment.TopCenter;
            //
            // lvComponents
            //
            lvComponents.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            lvComponents.Columns.Add(chComponent);
            lvComponents.Columns.Add(chPercent);
            lvComponents.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            lvComponents.FullRowSelect = true;
            lvComponents.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvComponents.Location = new Point(3, 3);
            lvComponents.Name = "lvComponents";
            lvComponents.Size = new Size(232, 170);
            lvComponents.TabIndex = 16;
            lvComponents.View = View.Details;
            lvComponents.SelectedIndexChanged += lvComponents_SelectedIndexChanged;
            //
            // chComponent
            //
            chComponent.Text = "Material";
            chComponent.Width = 172;
            //
            // chPercent
            //
            chPercent.Text = "%";
            chPercent.TextAlign = HorizontalAlignment.Center;
            chPercent.Width = 52;
            //
            // frmWasteBreakdown
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.White;
            ClientSize = new Size(238, 295);
            ControlBox = false;
            Controls.Add(lvComponents);
            Controls.Add(lblTotal);
            Controls.Add(btnDown);
            Controls.Add(btnUp);
            Controls.Add(btnDecrease);
            Controls.Add(btnIncrease);
            Controls.Add(btnNext);
            Controls.Add(btnBack);
            KeyPreview = true;
            Name = "frmWasteBreakdown";
            Text = "Waste Breakdown";
            Load += frmWasteBreakdown_Load;
            KeyDown += frmWasteBreakdown_KeyDown;
            ResumeLayout(false);
        }

        #region "Constructors"

        /// <summary>
        /// Initialises a new instance of the <see cref="frmWasteBreakdown"/> class.
        /// </summary>
        /// <param name="ticket">The ticket to use.</param>
        public frmWasteBreakdown(WasteAnalyserTicket ticket)
        {
            // Stored before InitializeComponent; Load reads it later.
            this.ticket = ticket;
            InitializeComponent();
        }

        #endregion "Constructors"

        #region "Form Events"

        /// <summary>
        /// One row per material, with the percentage the ticket already holds or 0.
        /// </summary>
        private void frmWasteBreakdown_Load(object sender, EventArgs e)
        {
            Program.Device.MakeFullScreen(this, true);

            // The result is keyed by component code, as the TryGetValue below shows.
            Dictionary<string, int> parsedAllocation = WasteAllocationHelper.ParseWasteAllocationString(ticket.WasteAllocation);
            foreach (WasteAnalyserComponent component in WasteAnalyserComponentHelper.GetComponents(false))
            {
                ListViewItem item = new ListViewItem(component.Description);

                int percent = 0;
                // TryGetValue leaves percent at 0 when the code is absent. Codes in the string
                // that match no component get no row, so Next does not write them back.
                parsedAllocation.TryGetValue(component.Code, out percent);
                item.SubItems.Add(percent.ToString());

                // Hidden third subitem: the component code for the allocation string.
                item.SubItems.Add(component.Code);

                lvComponents.Items.Add(item);
            }

            if (lvComponents.Items.Count > 0)
            {
                // selectedIndex starts at 0, so SelectItem first resets row 0 itself and then
                // highlights it.
                SelectItem(0);
            }

            ShowTotal();
            // Processes queued window messages before Load returns.
            Application.DoEvents();
        }

        #endregion "Form Events"

        #region "ListView Events"

        private void lvComponents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvComponents.SelectedIndices.Count > 0)
            {
                int newIndex = lvComponents.SelectedIndices[0];
                // SelectItem clears the row's Selected flag, which raises this event again with
                // nothing selected. The count check ignores that second event, and the index check
                // skips re-selecting the current row.
                if (newIndex != this.selectedIndex)
                {
                    this.SelectItem(newIndex);
                }
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // At the top row, index −1 is ignored by SelectItem, so Up does nothing.
            this.SelectItem(this.selectedIndex - 1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // Likewise, Down past the last row does nothing.
            this.SelectItem(this.selectedIndex + 1);
        }

        #endregion

        #region "Logical Methods"

        /// <summary>
        /// Highlights the row at index; an index outside the list is ignored.
        /// </summary>
        /// <param name="index">Index of the item in the list view to select.</param>
        private void SelectItem(int index)
        {
            if (index > -1 && index < lvComponents.Items.Count)
            {
                // The old row is restored to the list's colours; the range check guards against a
                // stale index.
                if (this.selectedIndex > -1 && this.selectedIndex < lvComponents.Items.Count)
                {
                    ListViewItem oldItem = lvComponents.Items[this.selectedIndex];
                    oldItem.ForeColor = lvComponents.ForeColor;
                    oldItem.BackColor = lvComponents.BackColor;
                    oldItem.Selected = false;
                }

                ListViewItem item = lvComponents.Items[index];
                // The row is marked by colours alone. The control's own selection is cleared so
                // that it does not paint its own highlight too.
                item.Selected = false;
                item.ForeColor = SystemColors.HighlightText;
                item.BackColor = SystemColors.Highlight;

                this.selectedIndex = index;

                // Scrolls the list so the highlighted row is on screen.
                lvComponents.EnsureVisible(index);
            }
        }

        private int GetTotal()
        {
            int total = 0;
            foreach (ListViewItem item in lvComponents.Items)
            {
                // Every percent cell is written by int.ToString in this form, so Parse succeeds.
                total += int.Parse(item.SubItems[1].Text);
            }

            return total;
        }

        private void ShowTotal()
        {
            int total = GetTotal();
            // Green only at exactly 100. An over-total such as 120 shows in black.
            lblTotal.ForeColor = total == 100 ? Color.Green : Color.Black;
            lblTotal.Text = string.Format("Total {0}%", total);
        }

        #endregion

        #region "Percent Changing"

        private void btnDecrease_Click(object sender, EventArgs e)
        {
            this.AddPercent(-PercentStep);
        }

        private void btnIncrease_Click(object sender, EventArgs e)
        {
            this.AddPercent(PercentStep);
        }

        /// <summary>
        /// Changes the selected material's percentage, which stays within 0 to 100.
        /// </summary>
        private void AddPercent(int percentChange)
        {
            // Even with no valid row, the total is still refreshed below.
            if (selectedIndex > -1 && selectedIndex < lvComponents.Items.Count)
            {
                ListViewItem.ListViewSubItem subItem = lvComponents.Items[selectedIndex].SubItems[1];

                int percent = int.Parse(subItem.Text) + percentChange;
                // Each row is clamped, not the total. For example 95+5=100 is kept, while
                // 100+5=105 and 0−5=−5 are refused and leave the cell unchanged. Two rows at 60
                // still give a total of 120.
                if (percent >= 0 && percent <= 100)
                {
                    subItem.Text = percent.ToString();
                }
            }

            ShowTotal();
        }

        #endregion "Percent Changing"

        #region "Button Events"

        /// <summary>
        /// Back discards the changes made on this screen.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // WasteAllocation is written only by Next, so changes made here are lost. The same
            // ticket object goes back.
            Program.SwitchForm(new frmTicketDetails(ticket), true);
        }

        /// <summary>
        /// Writes code$percent entries, joined by ";", for the materials above 0, and moves on
        /// only when the percentages total 100.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            int total = GetTotal();
            // Refuses any total but 100 and shows the reason in red on the total label.
            if (total != 100)
            {
                lblTotal.ForeColor = Color.Red;
                lblTotal.Text = string.Format("Total {0}% - must be 100%", total);
                return;
            }

            List<string> allocation = new List<string>();
            foreach (ListViewItem item in lvComponents.Items)
            {
                if (item.SubItems[1].Text != "0")
                {
                    // Rows at 0 are left out. For example, codes X at 60, Y at 40 and Z at 0 give
                    // "X$60;Y$40".
                    allocation.Add(item.SubItems[2].Text + "$" + item.SubItems[1].Text);
                }
            }

            // A total of 100 means at least one row is above 0, so the string is never empty here.
            ticket.WasteAllocation = string.Join(";", allocation.ToArray());

            // The same ticket, now holding the new allocation, is passed to the next stage.
            Program.SwitchForm(new frmBulkyItems(ticket), true);
        }

        #endregion "Button Events"

        #region "KeyDown Event"

        private void frmWasteBreakdown_KeyDown(object sender, KeyEventArgs e)
        {
            // Function keys are matched by KeyValue, while the arrows are matched by KeyCode
            // below. Both switches run for every key.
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

            // KeyPreview lets these arrow keys reach the form first, so Left and Right change the
            // percentage instead of being handled by the list.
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
