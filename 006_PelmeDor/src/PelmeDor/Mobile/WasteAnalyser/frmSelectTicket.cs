using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace PelmeDor.Mobile.WasteAnalyser
{
	public class frmSelectTicket : System.Windows.Forms.Form
	{
		public delegate void SynchronisationDelegate();
		/// <summary>
		/// Row of the highlighted ticket. It starts at 0 and changes only through SelectItem.
		/// </summary>
		private int selectedIndex;
		public frmSelectTicket()
		{
			InitializeComponent();
			ucStatusBar1.Initialise();
		}

		public frmSelectTicket(int selectedTicketId)
		{
			initialSelectedTicketId = selectedTicketId;
			InitializeComponent();
			ucStatusBar1.Initialise();
		}

		#region Main Form Events

		private void frmSelectTicket_Load(object sender, System.EventArgs e)
		{
			Program.Device.MakeFullScreen(this, true);

			PelmeDor.Mobile.Common.SyncHelper.SyncManager.BeforeSynchronisation += new PelmeDor.Synchronisation.Client.BeforeSynchronisationEventHandler(SyncManager_BeforeSynchronisation);
			PelmeDor.Mobile.Common.SyncHelper.SyncManager.AfterSynchronisation += new EventHandler(SyncManager_AfterSynchronisation);

			// The date filter is fixed once at load. It stays null otherwise, which lists tickets
			// of all dates.
			if (Program.OnlyShowTodaysTickets == true)
				dateFilter = DateTime.Now;

			RefreshTickets();

			// Pending messages are processed so the filled list paints before Load returns.
			Application.DoEvents();
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			ShowWaitCursor();
			this.lblCheckingForTickets.Visible = true;

			// Local tickets are shown straight away, then synchronisation runs.
			// AfterSynchronisation reloads the list and hides the label again.
			RefreshTickets();

			PelmeDor.Mobile.Common.SyncHelper.Synchronise();
		}

		#endregion

		#region Synchronisation

		private void SyncManager_BeforeSynchronisation(object sender, System.EventArgs e)
		{
			// Invoke in the UI thread
			try
			{
				// Synchronisation events arrive off the UI thread, so the work is marshalled onto
				// it. An ObjectDisposedException means the form has already closed and the update
				// can be dropped.
				this.Invoke(new SynchronisationDelegate(BeforeSynchronisation));
			}
			catch (ObjectDisposedException)
			{
			}
		}
		private void BeforeSynchronisation()
		{
			ShowWaitCursor();
			this.lblCheckingForTickets.Visible = true;
		}
		private void SyncManager_AfterSynchronisation(object sender, System.EventArgs e)
		{
			// Invoke in the UI thread
			try
			{
				// Same marshalling as before synchronisation. The reload must run on the UI thread
				// because it rebuilds the list view.
				this.Invoke(new SynchronisationDelegate(AfterSynchronisation));
			}
			catch (ObjectDisposedException)
			{
			}
		}
		private void AfterSynchronisation()
		{
			HideWaitCursor();

			RefreshTickets();

			this.lblCheckingForTickets.Visible = false;
		}

		#endregion

		#region Tickets

		private bool firstRefresh = true;
		private int initialSelectedTicketId = 0;

		private DateTime? dateFilter = null;

		/// <summary>
		/// Refresh the list of tickets in the list
		/// </summary>
		private void RefreshTickets()
		{
			int selectedTicketId = 0;
			// The first load highlights the ticket id given to the constructor. Later reloads keep
			// whichever ticket is highlighted now, found again by id rather than by row, so the
			// highlight follows that ticket even if the list order changes.
			if (firstRefresh == true)
			{
				selectedTicketId = initialSelectedTicketId;
				firstRefresh = false;
			}
			else
				selectedTicketId = GetTicketIdAtIndex(selectedIndex);

			// With no current location an empty code is passed to the lookup.
			string locationCode = "";
			if (Program.CurrentWasteAnalyserLocation != null)
				locationCode = Program.CurrentWasteAnalyserLocation.Code;

			List<WasteAnalyserTicket> tickets = WasteAnalyserTicketHelper.GetTicketsAtLocation(locationCode, dateFilter);

			this.lvTickets.SuspendLayout();
			{
				lvTickets.Items.Clear();

				// Add the found tickets to the listview
				foreach (WasteAnalyserTicket ticket in tickets)
				{
					// Add the ticket to the listview
					ListViewItem lvi = new ListViewItem(ticket.Vehicle);
					// Only the first five characters are shown. For example, "14:35:12" becomes
					// "14:35", while shorter values are shown whole.
					string timeOnSite = ticket.TimeOnSite.Length > 5 ? ticket.TimeOnSite.Substring(0, 5) : ticket.TimeOnSite;
					lvi.SubItems.Add(timeOnSite);

					// Store the ticket ins the tag of the listview item
					lvi.Tag = ticket;

					// Add the ticket to the lisview
					this.lvTickets.Items.Add(lvi);
				}

				// Get the index of the ticket that was previously selected; when it is not in the
				// list, the first row is highlighted, so Next never opens an unhighlighted row
				int initialSelectedIndex = GetIndexOfTicket(selectedTicketId);
				if (initialSelectedIndex == -1)
					initialSelectedIndex = 0;

				// Select the item
				SelectItem(initialSelectedIndex);
			}
			this.lvTickets.ResumeLayout();
		}

		/// <summary>
		/// Select an item in the list view
		/// </summary>
		/// <param name="index">Index of the item</param>
		private void SelectItem(int index)
		{
			// Out-of-range indexes are ignored, so Up on the first row or Down on the last does
			// nothing.
			if (index > -1 && index < this.lvTickets.Items.Count)
			{
				this.lvTickets.SuspendLayout();

				// The old row is reset only if it still exists. After a reload the list may be
				// shorter than the stored index.
				if (selectedIndex > -1 && selectedIndex < this.lvTickets.Items.Count)
				{
					// Reset the item at the selected index
					ListViewItem lviAtSelectedIndex = this.lvTickets.Items[selectedIndex];
					lviAtSelectedIndex.ForeColor = this.lvTickets.ForeColor;
					lviAtSelectedIndex.BackColor = this.lvTickets.BackColor;
					lviAtSelectedIndex.Selected = false;
				}

				// Set the selected item
				ListViewItem lviAtIndex = this.lvTickets.Items[index];
				// The highlight is drawn with colours while the native selection is cleared, so
				// selectedIndex alone decides which ticket Next opens.
				lviAtIndex.Selected = false;
				lviAtIndex.ForeColor = SystemColors.HighlightText;
				lviAtIndex.BackColor = SystemColors.Highlight;
				// Store the selected index
				selectedIndex = index;
				// Make soure the selected item is visible
				this.lvTickets.EnsureVisible(index);

				this.lvTickets.ResumeLayout();
			}
		}

		/// <summary>
		/// Handle the selection being changed
		/// </summary>
		private void lvTickets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lvTickets.SelectedIndices.Count > 0)
			{
				int newSelectedIndex = lvTickets.SelectedIndices[0];
				// Skipping the current index avoids re-highlighting the row that SelectItem itself
				// just set.
				if (newSelectedIndex != selectedIndex)
				{
					SelectItem(lvTickets.SelectedIndices[0]);
				}
			}
		}

		/// <summary>
		/// Get the index of the selected item in the list view
		/// </summary>
		/// <returns>Index of the item</returns>
		private int GetSelectedIndex()
		{
			if (lvTickets.SelectedIndices.Count > 0)
				return lvTickets.SelectedIndices[0];
			return -1;
		}

		/// <summary>
		/// Get the unique ticket id at the index given
		/// </summary>
		/// <param name="index">Index of the item</param>
		/// <returns>The unique ticket id</returns>
		private int GetTicketIdAtIndex(int index)
		{
			if (index > -1 && index < lvTickets.Items.Count)
			{
				// Get the ticket, stored in the Tag of the List View Item
				WasteAnalyserTicket ticket = lvTickets.Items[index].Tag as WasteAnalyserTicket;
				if (ticket != null)
					return ticket.Id;
			}
			// Zero means no ticket. This matches the default of initialSelectedTicketId, which
			// selects nothing special on the first load.
			return 0;
		}

		/// <summary>
		/// Get the index of the ticket with the id given
		/// </summary>
		/// <param name="ticketId">The unique ticket id</param>
		/// <returns>Index of the item</returns>
		private int GetIndexOfTicket(int ticketId)
		{
			foreach (ListViewItem lvi in this.lvTickets.Items)
			{
				// Get the ticket from the Tag of the list lview item
				WasteAnalyserTicket ticket = lvi.Tag as WasteAnalyserTicket;
				if (ticket != null && ticket.Id == ticketId)
				{
					return lvi.Index;
				}
			}
			return -1;
		}

		#endregion

		#region Navigation

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			HideWaitCursor();
			// The wait cursor is cleared first, since a synchronisation may still be showing it
			// when leaving.
			Program.SwitchForm(new frmMainMenu(), true);
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			WasteAnalyserTicket ticket = GetSelectedItem() as WasteAnalyserTicket;
			if (ticket != null)
			{
				Program.SwitchForm(new frmTicketDetails(ticket), true);
			}
		}

		/// <summary>
		/// Get the list view item at the selected index
		/// </summary>
		/// <returns></returns>
		private object GetSelectedItem()
		{
			// Range check guards against an empty list, where selectedIndex 0 has no row.
			if (selectedIndex > -1 && selectedIndex < this.lvTickets.Items.Count)
				return this.lvTickets.Items[selectedIndex].Tag;
			return null;
		}

		#endregion

		#region General

		private void frmSelectTicket_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Removing a new delegate works because delegates compare equal by target and method.
			// Without this, a closed form would keep receiving synchronisation events.
			PelmeDor.Mobile.Common.SyncHelper.SyncManager.BeforeSynchronisation -= new PelmeDor.Synchronisation.Client.BeforeSynchronisationEventHandler(SyncManager_BeforeSynchronisation);
			PelmeDor.Mobile.Common.SyncHelper.SyncManager.AfterSynchronisation -= new EventHandler(SyncManager_AfterSynchronisation);

			ucStatusBar1.Closing();
		}

		private void ShowWaitCursor()
		{
			// Ignore for CE 2.0
		}

		private void HideWaitCursor()
		{
			// Ignore for CE 2.0
		}
		private void frmSelectTicket_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case 131: // green button
					this.btnRefresh_Click(this, null);
					e.Handled = true;
					break;
				case 135: // select button
					this.btnBack_Click(this, null);
					e.Handled = true;
					break;
				case 132: // start button
					this.btnNext_Click(this, null);
					e.Handled = true;
					break;
				default:
					switch (e.KeyCode)
					{
						case System.Windows.Forms.Keys.Up:
							SelectItem(selectedIndex - 1);
							e.Handled = true;
							break;
						case System.Windows.Forms.Keys.Down:
							SelectItem(selectedIndex + 1);
							e.Handled = true;
							break;
						case System.Windows.Forms.Keys.Left:
						// Left and Right are consumed so they cannot move the list view's own
						// focus off the highlighted row.
						case System.Windows.Forms.Keys.Right:
							e.Handled = true;
							break;
					}
					break;
			}
		}

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			// do not delete
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Label lblCheckingForTickets;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.ListView lvTickets;
		private System.Windows.Forms.ColumnHeader chVehicle;
		private System.Windows.Forms.ColumnHeader chTimeOnSite;
		private PelmeDor.Mobile.Common.ucIStatusBar ucStatusBar1;
		private System.ComponentModel.IContainer components = null;

		// NOTE: The following procedure is required by the Windows Form Designer.
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.btnRefresh = new System.Windows.Forms.Button();
			this.lblCheckingForTickets = new System.Windows.Forms.Label();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.lvTickets = new System.Windows.Forms.ListView();
			this.chVehicle = new System.Windows.Forms.ColumnHeader();
			this.chTimeOnSite = new System.Windows.Forms.ColumnHeader();
			this.ucStatusBar1 = new PelmeDor.Mobile.Common.ucIStatusBar();
			this.SuspendLayout();
			// 
			// btnRefresh
			// 
			this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.btnRefresh.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.btnRefresh.Location = new System.Drawing.Point(3, 4);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(232, 30);
			this.btnRefresh.TabIndex = 0;
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// lblCheckingForTickets
			// 
			this.lblCheckingForTickets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.lblCheckingForTickets.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblCheckingForTickets.ForeColor = System.Drawing.Color.Red;
			this.lblCheckingForTickets.Location = new System.Drawing.Point(3, 37);
			this.lblCheckingForTickets.Name = "lblCheckingForTickets";
			this.lblCheckingForTickets.Size = new System.Drawing.Size(232, 19);
			this.lblCheckingForTickets.Text = "Checking for new tickets...";
			this.lblCheckingForTickets.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblCheckingForTickets.Visible = false;
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnBack.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.btnBack.Location = new System.Drawing.Point(3, 238);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(100, 30);
			this.btnBack.TabIndex = 0;
			this.btnBack.Text = "Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnNext.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.btnNext.Location = new System.Drawing.Point(135, 238);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(100, 30);
			this.btnNext.TabIndex = 0;
			this.btnNext.Text = "Next";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// lvTickets
			// 
			this.lvTickets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.lvTickets.Columns.Add(this.chVehicle);
			this.lvTickets.Columns.Add(this.chTimeOnSite);
			this.lvTickets.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lvTickets.FullRowSelect = true;
			this.lvTickets.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvTickets.Location = new System.Drawing.Point(3, 59);
			this.lvTickets.Name = "lvTickets";
			this.lvTickets.Size = new System.Drawing.Size(232, 173);
			this.lvTickets.TabIndex = 3;
			this.lvTickets.View = System.Windows.Forms.View.Details;
			this.lvTickets.SelectedIndexChanged += new System.EventHandler(this.lvTickets_SelectedIndexChanged);
			// 
			// chVehicle
			// 
			this.chVehicle.Text = "Vehicle";
			this.chVehicle.Width = 130;
			// 
			// chTimeOnSite
			// 
			this.chTimeOnSite.Text = "On Site";
			this.chTimeOnSite.Width = 80;
			// 
			// ucStatusBar1
			// 
			this.ucStatusBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ucStatusBar1.Location = new System.Drawing.Point(0, 274);
			this.ucStatusBar1.Name = "ucStatusBar1";
			this.ucStatusBar1.Size = new System.Drawing.Size(238, 21);
			this.ucStatusBar1.TabIndex = 7;
			// 
			// frmSelectTicket
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(238, 295);
			this.ControlBox = false;
			this.Controls.Add(this.ucStatusBar1);
			this.Controls.Add(this.lvTickets);
			this.Controls.Add(this.lblCheckingForTickets);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnRefresh);
			this.KeyPreview = true;
			this.Name = "frmSelectTicket";
			this.Text = "Select Ticket";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSelectTicket_Closing);
			this.Load += new System.EventHandler(this.frmSelectTicket_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSelectTicket_KeyDown);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
