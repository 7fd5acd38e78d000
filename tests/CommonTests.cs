/*
 * Runs the common library's helpers and forms through xUnit facts, each setting up its own data,
 * often a temp settings file or a new SQLite database from TestHelpers, and checking results
 * through the API or through controls found by name. Much of what they touch is static, including
 * FileSettings, SQLiteDatabaseHelper's connection, DateTimeHelper's clock,
 * DeviceInfo.CurrentDevice and ApplicationContext.Context, so several facts close the connection
 * or put hooks and the clock back when they end. Form facts use TestHelpers.OnModal, whose first
 * callback works the modal form that its second action opens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using OpenNETCF.WindowsCE;
using Oxbow.Tools;
using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Forms.Utilities;
using Xunit;
using ApplicationContext = PelmeDor.Mobile.Common.ApplicationContext;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// The common library (part 003) through its real classes.
    /// </summary>
    public class CommonTests : IDisposable
    {
        /// <summary>
        /// Captured per instance, because xUnit builds a new CommonTests for each fact, so every
        /// fact that points FileSettings at a temp file has the original path put back in Dispose.
        /// </summary>
        private readonly string settingsFilePath = FileSettings.SettingsFilePath;

        public CommonTests()
        {
            // GetDevice also sets DeviceInfo.CurrentDevice, as
            // DeviceFactory_GivesTheDeviceForThePlatform shows, so each fact starts with the
            // default device current.
            DeviceFactory.GetDevice(DeviceFactory.DeviceType.DEFAULT_DEVICE);
        }

        public void Dispose()
        {
            // The path is restored and the file reloaded, so values read from a fact's temp file
            // do not carry over into the next fact.
            FileSettings.SettingsFilePath = settingsFilePath;
            FileSettings.Load();
        }

        /// <summary>
        /// The unique index over Vehicle and Id is named IX_Trip_Vehicle_Id by the helper, which
        /// the TableExists check in the next fact relies on.
        /// </summary>
        private static TableInfo GetTripTable()
        {
            TableInfo table = new TableInfo("Trip");
            table.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            table.Columns.Add(new ColumnInfo("Vehicle", "text"));
            table.Indexes.Add(new IndexInfo(true, "Vehicle", "Id"));
            return table;
        }

        [Fact]
        public void SQLiteDatabaseHelper_BuildsTheDatabaseItDescribes()
        {
            DatabaseInfo databaseInfo = new DatabaseInfo();
            databaseInfo.DatabaseFilename = TestHelpers.NewTempFile(".db");
            databaseInfo.Tables.Add(CommonDatabaseTables.GetSettingTable());
            databaseInfo.Tables.Add(GetTripTable());
            databaseInfo.Views.Add(new ViewInfo { Name = "TripVehicle", SelectStatement = "SELECT Vehicle FROM Trip" });
            // The temp file name is new, so nothing exists yet and the create calls below start
            // from an empty file.
            Assert.False(SQLiteDatabaseHelper.DatabaseExists(databaseInfo));

            // GetConnection takes no file, so any earlier connection is closed and the helper's
            // DatabaseInfo set before it is asked for one.
            SQLiteDatabaseHelper.CloseConnection();
            SQLiteDatabaseHelper.DatabaseInfo = databaseInfo;
            var con = SQLiteDatabaseHelper.GetConnection();
            Assert.True(SQLiteDatabaseHelper.CreateDatabase(databaseInfo, con));
            // A second run on the same file changes nothing.
            Assert.True(SQLiteDatabaseHelper.CreateDatabase(databaseInfo, con));

            Assert.True(SQLiteDatabaseHelper.DatabaseExists(databaseInfo));
            // The names come back sorted and include sqlite_sequence, which SQLite adds itself;
            // the view and index are not listed, yet TableExists finds both below.
            Assert.Equal(new[] { "Setting", "Trip", "sqlite_sequence" }, SQLiteDatabaseHelper.GetTableNames(con));
            Assert.True(SQLiteDatabaseHelper.TableExists("IX_Trip_Vehicle_Id", con));
            Assert.True(SQLiteDatabaseHelper.TableExists("TripVehicle", con));
            // Column names match without regard to case: VEHICLE finds the Vehicle column.
            Assert.True(SQLiteDatabaseHelper.ColumnNameExists("Trip", "VEHICLE", con));
            Assert.False(SQLiteDatabaseHelper.ColumnNameExists("Trip", "Driver", con));

            // An empty table gives -1; with Ids 5 and -5 the next client Id is one below the
            // smallest, -5 - 1 = -6, so client-made Ids stay negative and apart from positive
            // ones.
            Assert.Equal(-1, SQLiteDatabaseHelper.GetNextClientId("Trip", "Id", con));
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO Trip VALUES (5, 'AB12CDE'), (-5, 'XY99ZZZ')", con);
            Assert.Equal(-6, SQLiteDatabaseHelper.GetNextClientId("Trip", "Id", con));
            Assert.True(SQLiteDatabaseHelper.RecordExists("Trip", "Id", 5, con));
            Assert.False(SQLiteDatabaseHelper.RecordExists("Trip", "Id", 6, con));
            // The unique index refuses a second row with the same key.
            Assert.ThrowsAny<Exception>(() => SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO Trip VALUES (5, 'AB12CDE')", con));
            Assert.Equal(1, SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM TripVehicle WHERE Vehicle = 'XY99ZZZ'", con).Rows.Count);

            string report;
            Assert.True(SQLiteDatabaseHelper.VerifyDatabaseOk(out report));
            Assert.Equal("ok", report);

            // Dates are stored as SQLite reads them whatever the culture's time separator.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // fi-FI formats times with a full stop between hours and minutes, so a culture-bound
            // format would give 13.05.09 instead of the colon form asserted.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fi-FI");
            try
            {
                Assert.Equal("2015-06-01 13:05:09", SQLiteDatabaseHelper.FormatDateTime(new DateTime(2015, 6, 1, 13, 5, 9)));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            // A damaged index page is reported, not passed as healthy.
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO Trip VALUES (6, 'AB12CDF'), (7, 'AB12CDG')", con);
            // The index's root page and the page size locate the index bytes in the file; page
            // numbers start at 1, so page 3 with 4096-byte pages starts at byte (3 - 1) * 4096 =
            // 8192.
            long indexPage = Convert.ToInt64(SQLiteDatabaseHelper.ExecuteDataTable("SELECT rootpage FROM sqlite_master WHERE name = 'IX_Trip_Vehicle_Id'", con).Rows[0][0]);
            long pageSize = Convert.ToInt64(SQLiteDatabaseHelper.ExecuteDataTable("PRAGMA page_size", con).Rows[0][0]);
            // The connection is closed before the file is patched and reopened after, so SQLite
            // reads the altered page from disk.
            SQLiteDatabaseHelper.CloseConnection();
            byte[] file = File.ReadAllBytes(databaseInfo.DatabaseFilename);
            string page = System.Text.Encoding.ASCII.GetString(file, (int)((indexPage - 1) * pageSize), (int)pageSize);
            // Offset 6 is the last character of XY99ZZZ in the index entry; making it Y leaves the
            // index key differing from the table row, which the integrity check then reports.
            file[(indexPage - 1) * pageSize + page.IndexOf("XY99ZZZ") + 6] = (byte)'Y';
            File.WriteAllBytes(databaseInfo.DatabaseFilename, file);
            con = SQLiteDatabaseHelper.GetConnection();
            Assert.False(SQLiteDatabaseHelper.VerifyDatabaseOk(out report));
            Assert.NotEqual("ok", report);

            // DeleteDatabase is given the open connection and, once it returns true,
            // DatabaseExists reports the file gone.
            Assert.True(SQLiteDatabaseHelper.DeleteDatabase(databaseInfo.DatabaseFilename, con));
            Assert.False(SQLiteDatabaseHelper.DatabaseExists(databaseInfo));
            SQLiteDatabaseHelper.CloseConnection();
        }

        [Fact]
        public void FileSettings_SavesAndLoadsTheSettingsFile()
        {
            FileSettings.SettingsFilePath = TestHelpers.NewTempFile(".txt");
            // The two malformed lines are skipped on load: after ExitPassword is added, the saved
            // file holds just two keys, SyncServiceUrl and ExitPassword.
            File.WriteAllLines(FileSettings.SettingsFilePath, new[] { "SyncServiceUrl=http://host/a?b=c", "no separator", "=no key" });
            FileSettings.Load();

            // Only the first = splits key from value, so the = inside the query string stays in
            // the value.
            Assert.Equal("http://host/a?b=c", FileSettings.Get("SyncServiceUrl"));
            Assert.Null(FileSettings.Get("Missing"));
            Assert.Equal("fallback", FileSettings.GetValueOrDefault("Missing", "fallback"));

            FileSettings.Set("ExitPassword", "secret");
            FileSettings.Save();
            // LoadFromFile reads the file directly, which proves Save wrote to disk and not just
            // to memory.
            Dictionary<string, string> saved = FileSettings.LoadFromFile(FileSettings.SettingsFilePath);
            Assert.Equal(2, saved.Count);
            Assert.Equal("secret", saved["ExitPassword"]);

            // A key written twice takes its last value.
            File.AppendAllText(FileSettings.SettingsFilePath, "ExitPassword=again\n");
            FileSettings.Load();
            Assert.Equal("again", FileSettings.Get("ExitPassword"));
        }

        [Fact]
        public void TextLogger_WritesTodaysFileInTheLogsFolder()
        {
            // The Guid makes the message unique, so Contains cannot match a line left by an
            // earlier run in today's file.
            string message = "log test " + Guid.NewGuid();
            TextLogger.Log("{0}", message);

            // The log lives in a logs folder beside the library's assembly, named by today's date
            // as yyMMdd, so a log written on 1 June 2015 is FleetEye-150601.txt.
            string logPath = TextLogger.LogPath;
            Assert.Equal("logs", Path.GetFileName(Path.GetDirectoryName(logPath)));
            Assert.Equal(Path.GetDirectoryName(typeof(TextLogger).Assembly.Location), Path.GetDirectoryName(Path.GetDirectoryName(logPath)));
            Assert.Equal(string.Format("FleetEye-{0:yyMMdd}.txt", DateTime.Now), Path.GetFileName(logPath));
            Assert.Contains(message, File.ReadAllText(logPath));

            // The last log, as read for sending, keeps its lines.
            TextLogger.Log("{0}", "next line");
            string lastLogFile;
            bool tooLarge;
            // The regex lets .* stand for whatever Log writes ahead of the text on the second
            // line, and the optional \r covers either line ending.
            Assert.Matches(message + "\r?\n.* next line", TextLogger.ReadLastNonEmptyLogFile(out lastLogFile, out tooLarge));
        }

        [Fact]
        public void SystemTimeHelper_SavesAndRestoresTheClockThroughTheSettingTable()
        {
            TestHelpers.UseNewDatabase(CommonDatabaseTables.GetSettingTable());
            Assert.Null(DatabaseSettingsHelper.Get("SystemTime"));

            SystemTimeHelper.SaveSystemTime();
            // Saving twice still leaves one Setting row, so SaveSystemTime replaces its SystemTime
            // value rather than adding a row.
            SystemTimeHelper.SaveSystemTime();
            DateTime? saved = ParseHelper.ParseDateTime(DatabaseSettingsHelper.Get("SystemTime"));
            Assert.True(saved.HasValue);
            Assert.Equal(1, SQLiteDatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM Setting", SQLiteDatabaseHelper.GetConnection()));

            // The clock is moved far from the saved value, so a load within 5 seconds of it can
            // only come from the Setting table.
            DateTimeHelper.SystemTime = new DateTime(2012, 1, 1);
            SystemTimeHelper.LoadSystemTime();
            Assert.InRange((DateTimeHelper.SystemTime - saved.Value).TotalSeconds, 0, 5);

            // A local time before 2011 is refused and the clock keeps its time.
            DateTime before = DateTimeHelper.LocalTime;
            // LocalTime is read before the call, so the allowed 0 to 5 seconds covers only time
            // that passed, not a jump to 2010.
            SystemTimeHelper.SetLocalTime(new DateTime(2010, 6, 1));
            Assert.InRange((DateTimeHelper.LocalTime - before).TotalSeconds, 0, 5);
            SQLiteDatabaseHelper.CloseConnection();
        }

        [Fact]
        public void UpdateSystemTimeFromNtpTimeServer_SetsTheClockFromTheSettingsServer()
        {
            FileSettings.Set("NtpServer", "127.0.0.1");
            // The clock is put an hour ahead of UTC so both outcomes show: about 60 minutes off if
            // nothing changes, near zero once the server has answered.
            DateTimeHelper.SystemTime = DateTime.UtcNow.AddHours(1);
            try
            {
                // No server answers: the clock keeps its time.
                Assert.False(SystemTimeHelper.UpdateSystemTimeFromNtpTimeServer());
                Assert.InRange((DateTimeHelper.SystemTime - DateTime.UtcNow).TotalMinutes, 59, 61);

                string exe = Path.Combine(Path.GetDirectoryName(typeof(CommonTests).Assembly.Location), "NtpServer.exe");
                // The NTP server is run under mono on the loopback address that the NtpServer
                // setting names.
                ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" 127.0.0.1");
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                using (Process server = Process.Start(startInfo))
                {
                    try
                    {
                        // Reading its first line waits until the server says it is listening, so
                        // the query is not sent before it can be answered.
                        Assert.StartsWith("Listening", server.StandardOutput.ReadLine());
                        Assert.True(SystemTimeHelper.UpdateSystemTimeFromNtpTimeServer());
                        // SystemTime is read before UtcNow, so a correctly set clock is at most
                        // slightly behind, hence the range from -2 to 0 seconds.
                        Assert.InRange((DateTimeHelper.SystemTime - DateTime.UtcNow).TotalSeconds, -2, 0);
                    }
                    finally
                    {
                        // Kill runs in finally so a failed assert does not leave the server
                        // process running.
                        server.Kill();
                    }
                }
            }
            finally
            {
                // The clock is reset to UTC however the fact ends, since DateTimeHelper.SystemTime
                // is shared by every later fact.
                DateTimeHelper.SystemTime = DateTime.UtcNow;
            }
        }

        [Fact]
        public void ParseHelper_ReadsTheDatabasesTextOrGivesNothing()
        {
            // Only the database's yyyy-MM-dd HH:mm:ss text parses; a day-first date or an empty
            // string gives null rather than throwing.
            Assert.Equal(new DateTime(2011, 9, 2, 15, 10, 19), ParseHelper.ParseDateTime("2011-09-02 15:10:19"));
            Assert.Null(ParseHelper.ParseDateTime("02/09/2011 15:10"));
            Assert.Null(ParseHelper.ParseDateTime(""));
            Assert.Equal(-30, ParseHelper.TryParseInt32("-30"));
            Assert.Null(ParseHelper.TryParseInt32("thirty"));
            // The two-argument form returns its default for DBNull and converts a boxed long such
            // as 2L to its int value.
            Assert.Equal(7, ParseHelper.TryParseInt32(DBNull.Value, 7));
            Assert.Equal(2, ParseHelper.TryParseInt32(2L, 7));
            // ParseBool takes "1" as true; "0" and an empty string both give false.
            Assert.True(ParseHelper.ParseBool("1"));
            Assert.False(ParseHelper.ParseBool("0"));
            Assert.False(ParseHelper.ParseBool(""));
        }

        [Fact]
        public void TimeZoneHelper_AddsAnHourInsideUKSummerTimeOnly()
        {
            // Inside summer time an hour is added, so 12:00 on 1 June becomes 13:00; in January
            // the time is unchanged.
            Assert.Equal(new DateTime(2015, 6, 1, 13, 0, 0), TimeZoneHelper.ApplyUKDaylightSavingOffset(new DateTime(2015, 6, 1, 12, 0, 0)));
            Assert.Equal(new DateTime(2015, 1, 10, 12, 0, 0), TimeZoneHelper.ApplyUKDaylightSavingOffset(new DateTime(2015, 1, 10, 12, 0, 0)));
            // The bounds themselves are outside.
            Assert.Equal(new DateTime(2015, 3, 29, 1, 0, 0), TimeZoneHelper.ApplyUKDaylightSavingOffset(new DateTime(2015, 3, 29, 1, 0, 0)));
            // A year the helper has no summer-time period for gives null from
            // GetUKDaylightSavingsOffsetForYear, and times in it pass unchanged.
            Assert.Equal(new DateTime(2030, 6, 1), TimeZoneHelper.ApplyUKDaylightSavingOffset(new DateTime(2030, 6, 1)));
            Assert.Equal(new DateTime(2015, 10, 25, 2, 0, 0), TimeZoneHelper.GetUKDaylightSavingsOffsetForYear(new DateTime(2015, 1, 10)).EndDate);
            Assert.Null(TimeZoneHelper.GetUKDaylightSavingsOffsetForYear(new DateTime(2030, 1, 1)));
        }

        [Fact]
        public void DeviceFactory_GivesTheDeviceForThePlatform()
        {
            // The machine running the tests maps to UNKNOWN, while the DT-X30 name maps to its own
            // device type.
            Assert.Equal(DeviceFactory.DeviceType.UNKNOWN, DeviceFactory.GetDeviceTypeFromPlatformName(DeviceFactory.GetPlatformName()));
            Assert.Equal(DeviceFactory.DeviceType.CASIO_DTX30, DeviceFactory.GetDeviceTypeFromPlatformName("DT-X30"));

            // UNKNOWN gives no device and leaves CurrentDevice null, replacing the default device
            // the constructor set.
            Assert.Null(DeviceFactory.GetDevice(DeviceFactory.DeviceType.UNKNOWN));
            Assert.Null(DeviceInfo.CurrentDevice);

            IDevice device = DeviceFactory.GetDevice(DeviceFactory.DeviceType.DEFAULT_DEVICE);
            Assert.IsType<DefaultDevice>(device);
            Assert.Same(device, DeviceInfo.CurrentDevice);
            Assert.Equal(DeviceFactory.DeviceType.DEFAULT_DEVICE, device.DeviceType);
        }

        [Fact]
        public void StatusBar_ShowsSendDuringASynchronisationThenThePendingCount()
        {
            using (Form form = new Form())
            {
                ucIStatusBar statusBar = new ucIStatusBar();
                form.Controls.Add(statusBar);
                form.Show();
                statusBar.Initialise();
                Label lblSend = TestHelpers.Find<Label>(statusBar, "lblSend");
                ProgressBar progress = TestHelpers.Find<ProgressBar>(statusBar, "ProgressBar1");
                // GetPendingCount supplies the number the status bar shows after a
                // synchronisation, here 3.
                ApplicationContext.Context.GetPendingCount = () => 3;

                ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.BeforeSynchronisation, false);
                Assert.Equal("Send", lblSend.Text);
                // The true argument at SyncUpdate shows the progress bar and the Synchronising
                // task text.
                ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.SyncUpdate, true);
                Assert.True(progress.Visible);
                Assert.Equal("Synchronising", TestHelpers.Find<Label>(statusBar, "lblTask").Text);

                ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.AfterSynchronisation, true);
                // After the synchronisation the send label changes from Send to the pending count,
                // and the true argument shows C as connected.
                Assert.Equal("3", lblSend.Text);
                Assert.False(progress.Visible);
                Assert.Equal("C", TestHelpers.Find<Label>(statusBar, "lblConnected").Text);

                // The next synchronisation's bar starts again from zero.
                ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.BeforeSynchronisation, false);
                ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.SyncUpdate, false);
                // A single update after a new BeforeSynchronisation gives 1, so the bar's value
                // was reset rather than carried on from the first run.
                Assert.Equal(1, progress.Value);
                ApplicationContext.Context.OnCommunicationChanged(ApplicationContext.CommuicationEventStates.AfterSynchronisation, false);

                statusBar.Closing();
                // Context is static, so the hook is cleared to keep later facts from calling this
                // fact's lambda.
                ApplicationContext.Context.GetPendingCount = null;
            }
        }

        [Fact]
        public void Utilities_EachButtonOpensAFormThatDoesItsWork()
        {
            FileSettings.SettingsFilePath = TestHelpers.NewTempFile(".txt");
            File.WriteAllLines(FileSettings.SettingsFilePath, new[] { "SyncIntervalSeconds=60", "ExitPassword=exit" });
            FileSettings.Load();
            TestHelpers.UseNewDatabase(CommonDatabaseTables.GetSettingTable(), CommonDatabaseTables.GetMobileUserTable());
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO MobileUser VALUES ('u1', 'ALEXM', 'h', 's')", SQLiteDatabaseHelper.GetConnection());
            TextLogger.Log("Utilities test");
            bool? updateShowsNoUpdateMessage = null;
            // The hook records the flag the Update button passes, so the button can be checked
            // without running a real update.
            Updater.ClientUpdateMethod = showNoUpdateMessage => updateShowsNoUpdateMessage = showNoUpdateMessage;

            using (frmUtilities utilities = new frmUtilities(new DefaultDevice()))
            {
                utilities.Show();

                TestHelpers.OnModal<frmFileSettings>(form =>
                {
                    TestHelpers.Find<ListBox>(form, "lbKeys").SelectedItem = "SyncIntervalSeconds";
                    TextBox value = TestHelpers.Find<TextBox>(form, "txtValue");
                    Assert.Equal("60", value.Text);
                    value.Text = "120";
                    TestHelpers.Click(form, "btnSave");
                }, () => TestHelpers.Click(utilities, "btnSettings"));
                // The new value is read back from the file itself, so btnSave must have saved it,
                // not just changed memory.
                Assert.Equal("120", FileSettings.LoadFromFile(FileSettings.SettingsFilePath)["SyncIntervalSeconds"]);

                TestHelpers.OnModal<frmLogViewer>(form =>
                {
                    ListBox files = TestHelpers.Find<ListBox>(form, "lbLogFiles");
                    // Selecting today's log file by name loads its text, which holds the line
                    // logged above.
                    files.SelectedItem = Path.GetFileName(TextLogger.LogPath);
                    Assert.Contains("Utilities test", TestHelpers.Find<TextBox>(form, "txtLog").Text);
                }, () => TestHelpers.Click(utilities, "btnViewLogs"));

                TestHelpers.OnModal<frmTableViewer>(form =>
                {
                    ComboBox tables = TestHelpers.Find<ComboBox>(form, "cbTables");
                    tables.SelectedItem = "MobileUser";
                    // The grid's DataSource is a DataTable holding the selected table's rows, here
                    // the one MobileUser row inserted above.
                    DataTable rows = (DataTable)TestHelpers.Find<DataGrid>(form, "dgRows").DataSource;
                    Assert.Equal("ALEXM", rows.Rows[0]["Username"]);
                }, () => TestHelpers.Click(utilities, "btnViewDatabaseTables"));

                TestHelpers.OnModal<frmDeviceInfo>(form =>
                    Assert.Equal(new DefaultDevice().DeviceID, TestHelpers.Find<Label>(form, "lblDeviceId").Text),
                    () => TestHelpers.Click(utilities, "btnDeviceInfo"));

                TestHelpers.OnModal<frmSetSystemTime>(form =>
                {
                    TestHelpers.Find<DateTimePicker>(form, "dtpDate").Value = new DateTime(2030, 5, 6);
                    TestHelpers.Find<DateTimePicker>(form, "dtpTime").Value = new DateTime(2030, 5, 6, 7, 8, 0);
                    TestHelpers.Click(form, "btnSet");
                }, () => TestHelpers.Click(utilities, "btnSetDateTime"));
                // The date picker gives the day and the time picker the hour and minute, so
                // LocalTime lands within 5 seconds of 07:08 on that day.
                Assert.InRange((DateTimeHelper.LocalTime - new DateTime(2030, 5, 6, 7, 8, 0)).TotalSeconds, 0, 5);

                // A wrong password keeps the program running.
                TestHelpers.OnModal<Exit_PasswordForm>(form =>
                {
                    TestHelpers.Find<TextBox>(form, "txtPassword").Text = "wrong";
                    TestHelpers.Click(form, "btnOK");
                    Assert.Equal("Incorrect password", TestHelpers.Find<Label>(form, "lblMessage").Text);
                    Assert.True(form.Visible);
                }, () => TestHelpers.Click(utilities, "exitButton"));

                TestHelpers.Click(utilities, "btnUpdateVersion");
                // Clicking the button calls ClientUpdateMethod with Updater.ShowNoUpdateMessage as
                // its argument.
                Assert.Equal(Updater.ShowNoUpdateMessage, updateShowsNoUpdateMessage);
            }

            // Without an update method the button is hidden.
            Updater.ClientUpdateMethod = null;
            // This instance is built without a device, unlike the one above.
            using (frmUtilities utilities = new frmUtilities())
            {
                utilities.Show();
                Assert.False(TestHelpers.Find<Button>(utilities, "btnUpdateVersion").Visible);
            }
            SQLiteDatabaseHelper.CloseConnection();
        }

        [Fact]
        public void ExitPassword_AnswersOkOnlyForTheSetting()
        {
            FileSettings.SettingsFilePath = TestHelpers.NewTempFile(".txt");
            File.WriteAllText(FileSettings.SettingsFilePath, "ExitPassword=exit\n");
            FileSettings.Load();

            using (Exit_PasswordForm form = new Exit_PasswordForm())
            {
                DialogResult result = DialogResult.None;
                // Here the opener is the form's own ShowDialog, whose result is captured once the
                // callback clicks OK with the matching password.
                TestHelpers.OnModal<Exit_PasswordForm>(shown =>
                {
                    TestHelpers.Find<TextBox>(shown, "txtPassword").Text = "exit";
                    TestHelpers.Click(shown, "btnOK");
                }, () => result = form.ShowDialog());
                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Fact]
        public void VirtualKeyboard_TypesIntoTheControlAndClearKeepsItOpen()
        {
            using (TextBox text = new TextBox())
            {
                DialogResult result = DialogResult.None;
                TestHelpers.OnModal<PelmeDor.Mobile.Common.Input.VirtualKeyboard>(keyboard =>
                {
                    // Keys type straight into the given TextBox; Clear empties it but leaves
                    // DialogResult at None, so the keyboard stays open.
                    TestHelpers.Click(keyboard, "Q_Button");
                    Assert.Equal("Q", text.Text);
                    TestHelpers.Click(keyboard, "clearButton");
                    Assert.Equal("", text.Text);
                    Assert.Equal(DialogResult.None, keyboard.DialogResult);
                    // After the mode switch button7 types 7 and button14 types a full stop, giving
                    // "7."; Done then closes with OK.
                    TestHelpers.Click(keyboard, "SwitchModeButton");
                    TestHelpers.Click(keyboard, "button7");
                    TestHelpers.Click(keyboard, "button14");
                    Assert.Equal("7.", text.Text);
                    TestHelpers.Click(keyboard, "doneButton");
                }, () => result = PelmeDor.Mobile.Common.Input.VirtualKeyboard.ShowKeyboard(text, false, 0, 0, 240, 160));
                Assert.Equal(DialogResult.OK, result);
            }
        }
    }
}
