/*
 * Drives the application through its forms the way a user would, starting each test from a
 * temporary settings file and a new database that Program.Start fills with sample data. The
 * constructor writes those settings, turns synchronisation off and starts the program. Dispose
 * closes every open form, turns synchronisation back on, closes the database and reloads the
 * settings that were in place before. The helpers find the single open form of a type, raise
 * protected Control events through reflection, count rows and log in by choosing a user. The tests
 * check both what the forms show and what ends up in the stored rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Forms.Utilities;
using PelmeDor.Mobile.WasteAnalyser;
using Xunit;
using ApplicationContext = PelmeDor.Mobile.Common.ApplicationContext;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// The program (part 006) as a user runs it: start, log in, choose the site and ticket,
    /// process it.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor replaces the path, so this keeps the
        /// previous path for Dispose to restore.
        /// </summary>
        private readonly string settingsFilePath = FileSettings.SettingsFilePath;
        private readonly string databaseFilename = TestHelpers.NewTempFile(".db");

        /// <summary>
        /// Starts the program with a new database of sample data and no server.
        /// </summary>
        public ProgramTests()
        {
            // The order matters. The settings file is written and loaded first. The connection is
            // then closed, so the next GetConnection opens this test's database rather than one
            // left open by an earlier test. Synchronisation is switched off before Start runs.
            FileSettings.SettingsFilePath = TestHelpers.NewTempFile(".txt");
            File.WriteAllLines(FileSettings.SettingsFilePath, new[]
            {
                "DeviceType=", "DatabaseFilename=" + databaseFilename, "InsertTestData=true", "OnlyShowTodaysTickets=true",
                "SyncServiceUrl=http://127.0.0.1:9/SyncService.asmx", "SyncIntervalSeconds=3600"
            });
            FileSettings.Load();
            SQLiteDatabaseHelper.CloseConnection();
            SyncHelper.EnableManualSynchronisation = false;
            SyncHelper.EnableTimedSynchronisation = false;
            Program.Start();
        }

        public void Dispose()
        {
            // ToArray copies the list first, because closing a form removes it from
            // Application.OpenForms while the loop is still running.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                form.Close();
            }
            SyncHelper.EnableManualSynchronisation = true;
            SyncHelper.EnableTimedSynchronisation = true;
            SQLiteDatabaseHelper.CloseConnection();
            // Restoring the path and reloading gives later test classes the settings they started
            // with.
            FileSettings.SettingsFilePath = settingsFilePath;
            FileSettings.Load();
        }

        private static T Open<T>() where T : Form
        {
            // Single throws when no form of type T is open, or more than one is, so each call also
            // asserts that exactly one is open.
            return Application.OpenForms.OfType<T>().Single();
        }

        private static void RaiseEvent(Control control, string onEvent, EventArgs e)
        {
            // OnKeyDown and OnClick are protected members of Control. Invoking them through
            // reflection raises the event as user input would, with no window needed on screen.
            typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static int Count(string sql)
        {
            return SQLiteDatabaseHelper.ExecuteScalar(sql, SQLiteDatabaseHelper.GetConnection());
        }

        private static void LogIn(string username, string password)
        {
            frmLogin login = Open<frmLogin>();
            ListBox users = TestHelpers.Find<ListBox>(login, "lbUsers");
            // Selects the sample user object with this username in the list; Single fails if that
            // user is not listed.
            users.SelectedItem = users.Items.Cast<WasteAnalyserUser>().Single(u => u.Username == username);
            TestHelpers.Find<TextBox>(login, "txtPassword").Text = password;
            TestHelpers.Click(login, "btnLogin");
        }

        [Fact]
        public void Start_OpensTheDatabaseWithSampleDataAndShowsTheLogIn()
        {
            Assert.IsType<DefaultDevice>(Program.Device);
            Assert.True(File.Exists(databaseFilename));
            string[] tables = SQLiteDatabaseHelper.GetTableNames(SQLiteDatabaseHelper.GetConnection());
            // Assert.Subset takes the superset first, so every listed table must exist and extra
            // tables are allowed.
            Assert.Subset(tables.ToHashSet(), new[] { "Setting", "WasteAnalyserUser", "WasteAnalyserLocation", "WasteAnalyserComponent", "WasteAnalyserTicket", "SyncStat" }.ToHashSet());
            Assert.Equal(4, Count("SELECT COUNT(*) FROM WasteAnalyserUser"));
            Assert.Equal(10, Count("SELECT COUNT(*) FROM WasteAnalyserComponent"));
            Assert.Equal(4, Count("SELECT COUNT(*) FROM WasteAnalyserTicket WHERE SkipTicketNumber = '' AND Completed = 0"));

            // Equal compares the keys in order, so the synchronisers must have been registered in
            // exactly this order.
            Assert.Equal(new[] { "ZalroniaWasteAnalyser.Component", "ZalroniaWasteAnalyser.Location", "ZalroniaWasteAnalyser.User", "ZalroniaWasteAnalyser.Ticket" }, SyncHelper.SyncManager.Synchronisers.Keys);
            Assert.NotNull(Updater.ClientUpdateMethod);
            Assert.True(Program.OnlyShowTodaysTickets);
            // Fresh sample data has nothing pending. By the time Start returns, the splash screen
            // is closed and the login form is showing.
            Assert.Equal(0, ApplicationContext.Context.PendingCount);
            Assert.Empty(Application.OpenForms.OfType<frmSplashScreen>());
            Assert.True(Open<frmLogin>().Visible);
        }

        [Fact]
        public void LogIn_RefusesAWrongPasswordAndLogsOutToTheLogIn()
        {
            // A wrong password shows the message and keeps the login form open; an empty password
            // afterwards still leaves no current user.
            LogIn("SAMP", "9999");
            Assert.Equal("Incorrect password.", TestHelpers.Find<Label>(Open<frmLogin>(), "lblMessage").Text);
            LogIn("SAMP", "");
            Assert.Null(Program.CurrentWasteAnalyserUser);

            // A correct login closes frmLogin and opens the main menu, which shows the user's full
            // name from the sample row.
            LogIn("SAMP", "1234");
            Assert.Equal("SAMP", Program.CurrentWasteAnalyserUser.Username);
            Assert.Empty(Application.OpenForms.OfType<frmLogin>());
            Assert.Equal("Sam Parker", TestHelpers.Find<Label>(Open<frmMainMenu>(), "lblUser").Text);

            TestHelpers.Click(Open<frmMainMenu>(), "btnLogOut");
            Assert.Null(Program.CurrentWasteAnalyserUser);
            Assert.True(Open<frmLogin>().Visible);

            // A user the server has since deleted no longer logs in.
            SQLiteDatabaseHelper.ExecuteNonQuery("UPDATE WasteAnalyserUser SET Deleted = 1 WHERE Username = 'SAMP'", SQLiteDatabaseHelper.GetConnection());
            // Authenticate also checks the Deleted flag: the same credentials that worked earlier
            // in this test now fail.
            Assert.False(WasteAnalyserUserHelper.Authenticate("SAMP", "1234"));
        }

        [Fact]
        public void SelectTicket_ListsTheSitesPendingTicketsOfToday()
        {
            // The sites and tickets are replaced with known rows. Dates go through FormatDateTime
            // so that they match the stored format the queries compare against.
            var con = SQLiteDatabaseHelper.GetConnection();
            string today = SQLiteDatabaseHelper.FormatDateTime(DateTime.Today).ToString();
            string yesterday = SQLiteDatabaseHelper.FormatDateTime(DateTime.Today.AddDays(-1)).ToString();
            SQLiteDatabaseHelper.ExecuteNonQuery("DELETE FROM WasteAnalyserLocation; DELETE FROM WasteAnalyserTicket", con);
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO WasteAnalyserLocation VALUES (1, 11, 'LOC1', 'Hill Farm', 0), (2, 12, 'LOC2', 'Mill Lane', 0), (3, 13, 'LOC3', 'Closed Site', 1)", con);
            string insert = "INSERT INTO WasteAnalyserTicket (Id, IsDirty, TicketNumber, [Date], LocationCode, Vehicle, TimeOnSite, WasteAllocation, Deleted, Completed) VALUES ";
            // For LOC2 today, ticket 3 is completed, ticket 4 already has a WasteAllocation,
            // ticket 5 is deleted, ticket 6 is at LOC1 and ticket 7 is from yesterday. That leaves
            // ticket 1 (EARLY, Completed 0) and ticket 2 (LATE, Completed NULL).
            SQLiteDatabaseHelper.ExecuteNonQuery(insert + string.Join(", ",
                "(1, 0, 101, '" + today + "', 'LOC2', 'EARLY', '08:00:00', NULL, 0, 0)",
                "(2, 0, 102, '" + today + "', 'LOC2', 'LATE', '13:00:00', NULL, 0, NULL)",
                "(3, 0, 103, '" + today + "', 'LOC2', 'DONE', '09:00:00', NULL, 0, 1)",
                "(4, 0, 104, '" + today + "', 'LOC2', 'SENT', '10:00:00', 'SOIL$100', 0, 0)",
                "(5, 0, 105, '" + today + "', 'LOC2', 'GONE', '11:00:00', NULL, 1, 0)",
                "(6, 0, 106, '" + today + "', 'LOC1', 'OTHER', '12:00:00', NULL, 0, 0)",
                "(7, 0, 107, '" + yesterday + "', 'LOC2', 'OLD', '14:00:00', NULL, 0, 0)"), con);
            // Opens the main menu directly, with no login.
            Program.SwitchForm(new frmMainMenu(), true);

            frmMainMenu menu = Open<frmMainMenu>();
            ComboBox sites = TestHelpers.Find<ComboBox>(menu, "cbLocations");
            Assert.Equal(new[] { "Hill Farm", "Mill Lane" }, sites.Items.Cast<WasteAnalyserLocation>().Select(l => l.Description));
            // Index 1 is "Mill Lane"; selecting it sets Program.CurrentWasteAnalyserLocation,
            // which the ticket list then uses.
            sites.SelectedIndex = 1;
            Assert.Equal("LOC2", Program.CurrentWasteAnalyserLocation.Code);
            TestHelpers.Click(menu, "btnTickets");

            frmSelectTicket select = Open<frmSelectTicket>();
            ListView tickets = TestHelpers.Find<ListView>(select, "lvTickets");
            // The list shows the later time first (13:00 before 08:00), and sub-item 1 holds
            // TimeOnSite as hours and minutes.
            Assert.Equal(new[] { "LATE", "EARLY" }, tickets.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("13:00", tickets.Items[0].SubItems[1].Text);
            // With no ticket to remember, the first row is the highlighted one that Next opens.
            Assert.Equal(System.Drawing.SystemColors.Highlight, tickets.Items[0].BackColor);
            // A NULL Completed is pending in the vehicle lists too.
            Assert.Equal(new[] { "EARLY", "LATE" }, WasteAnalyserTicketHelper.GetVehiclesAtLocationWithPendingTickets("LOC2", DateTime.Now));
            // Only ticket 102 is pending for the LATE vehicle.
            Assert.Equal("102", WasteAnalyserTicketHelper.GetPendingTicketsForVehicle("LATE", DateTime.Now).Single().TicketNumber);

            // The Down key moves the highlight from LATE to EARLY, so Next opens EARLY's details.
            RaiseEvent(select, "OnKeyDown", new KeyEventArgs(Keys.Down));
            TestHelpers.Click(select, "btnNext");
            Assert.Equal("EARLY", TestHelpers.Find<Label>(Open<frmTicketDetails>(), "lblVehicle").Text);

            // The filter is turned off before Back, so the rebuilt list adds yesterday's OLD
            // ticket at the end. It is turned on again because Program holds it for the whole
            // process.
            Program.OnlyShowTodaysTickets = false;
            TestHelpers.Click(Open<frmTicketDetails>(), "btnBack");
            Assert.Equal(new[] { "LATE", "EARLY", "OLD" }, TestHelpers.Find<ListView>(Open<frmSelectTicket>(), "lvTickets").Items.Cast<ListViewItem>().Select(i => i.Text));
            Program.OnlyShowTodaysTickets = true;
        }

        [Fact]
        public void ProcessTicket_SavesTheBreakdownItemsAndPhotoForSending()
        {
            Program.CurrentWasteAnalyserUser = WasteAnalyserUserHelper.GetUsers().Single(u => u.Username == "CASEYW");
            Program.SwitchForm(new frmTicketDetails(WasteAnalyserTicketHelper.GetTicketById(2)), true);
            TestHelpers.Click(Open<frmTicketDetails>(), "btnNext");

            frmWasteBreakdown breakdown = Open<frmWasteBreakdown>();
            for (int i = 0; i < 16; i++) TestHelpers.Click(breakdown, "btnIncrease");
            TestHelpers.Click(breakdown, "btnNext");
            Assert.Equal("Total 80% - must be 100%", TestHelpers.Find<Label>(breakdown, "lblTotal").Text);
            TestHelpers.Click(breakdown, "btnDown");
            for (int i = 0; i < 4; i++) TestHelpers.Click(breakdown, "btnIncrease");
            Assert.Equal("Total 100%", TestHelpers.Find<Label>(breakdown, "lblTotal").Text);
            TestHelpers.Click(breakdown, "btnNext");

            frmBulkyItems bulkyItems = Open<frmBulkyItems>();
            // Down then two clicks set the second bulky item's count to 2, which is stored as
            // "FRIDGE$2".
            TestHelpers.Click(bulkyItems, "btnDown");
            TestHelpers.Click(bulkyItems, "btnIncrease");
            TestHelpers.Click(bulkyItems, "btnIncrease");
            TestHelpers.Click(bulkyItems, "btnNext");

            frmAddPhoto addPhoto = Open<frmAddPhoto>();
            // After the second photo the button is disabled. Viewing photo 2 opens a modal
            // frmViewPhoto, which OnModal inspects for a 320 by 240 image.
            TestHelpers.Click(addPhoto, "btnAddPhoto");
            TestHelpers.Click(addPhoto, "btnAddPhoto");
            Assert.False(TestHelpers.Find<Button>(addPhoto, "btnAddPhoto").Enabled);
            TestHelpers.OnModal<frmViewPhoto>(view =>
                Assert.Equal(new System.Drawing.Size(320, 240), TestHelpers.Find<PictureBox>(view, "pbPhoto").Image.Size),
                () => RaiseEvent(TestHelpers.Find<LinkLabel>(addPhoto, "llPhoto2View"), "OnClick", EventArgs.Empty));
            RaiseEvent(TestHelpers.Find<LinkLabel>(addPhoto, "llPhoto2Delete"), "OnClick", EventArgs.Empty);
            Assert.False(TestHelpers.Find<LinkLabel>(addPhoto, "llPhoto2View").Visible);
            TestHelpers.Click(addPhoto, "btnFinish");

            // The raw row is read back; IsDirty is compared as 1L because SQLite returns integer
            // columns as Int64.
            DataRow saved = SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM WasteAnalyserTicket WHERE Id = 2", SQLiteDatabaseHelper.GetConnection()).Rows[0];
            Assert.Equal(1L, saved["IsDirty"]);
            Assert.Equal("BLDSAND$80;CONCRETE$20", saved["WasteAllocation"]);
            Assert.Equal("FRIDGE$2", saved["BulkyItems"]);
            Assert.Equal("CASEYW", saved["Username"]);
            Assert.IsType<byte[]>(saved["Photo1"]);
            Assert.Equal(DBNull.Value, saved["Photo2"]);
            // The dirty ticket counts as one pending change, and after Finish the ticket list is
            // shown again.
            Assert.Equal(1, ApplicationContext.Context.PendingCount);
            Assert.True(Open<frmSelectTicket>().Visible);
        }

        [Fact]
        public void RecreateDatabase_IsDoneAtTheNextStart()
        {
            SQLiteDatabaseHelper.ExecuteNonQuery("DELETE FROM WasteAnalyserUser", SQLiteDatabaseHelper.GetConnection());
            SQLiteDatabaseHelper.CreateDatabaseDeleteRequest(false);

            // The device's reset ends the program; it starts again with a new database.
            SQLiteDatabaseHelper.CloseConnection();
            // The connection is closed first, so Start opens the file again rather than reusing
            // the old connection.
            Program.Start();

            Assert.Equal(4, Count("SELECT COUNT(*) FROM WasteAnalyserUser"));
            Assert.True(Open<frmLogin>().Visible);
        }
    }
}
