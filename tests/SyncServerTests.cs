/*
 * Runs the application's synchronisation end to end against a separate server process. The fixture
 * starts that process once per test class, on a free loopback port with its own SQLite database.
 * Each test gets a new client database, and NewSyncManager builds a SyncManager over it with every
 * synchroniser from Synchronisers.GetSynchronisers. Synchronise runs the manager and waits on its
 * events until it ends. Tests compare client rows with the server's database through ServerScalar,
 * covering download, upload with id replacement, an unreachable server, a local listener that
 * accepts nothing and the update check.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.WasteAnalyser;
using PelmeDor.Synchronisation;
using PelmeDor.Synchronisation.Client;
using Xunit;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// The sync server stand-in, started on 127.0.0.1 at a free port with a new database.
    /// </summary>
    public class SyncServerFixture : IDisposable
    {
        public readonly string Url;
        /// <summary>
        /// This path is passed to the server on its command line; ServerScalar opens the same file
        /// to read what the server stored.
        /// </summary>
        public readonly string DatabaseFilename = TestHelpers.NewTempFile(".db");
        private readonly Process server;

        public SyncServerFixture()
        {
            // Port 0 gets a free port from the OS. The listener is stopped at once so that the
            // server process can bind that port.
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            Url = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)freePort.LocalEndpoint).Port);
            freePort.Stop();

            string exe = Path.Combine(Path.GetDirectoryName(typeof(SyncServerFixture).Assembly.Location), "SyncServer.exe");
            // Runs the server executable under mono with the executable path, URL and database
            // path; the paths are quoted in case they contain spaces.
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", exe, Url, DatabaseFilename));
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            server = Process.Start(startInfo);
            string line;
            // Blocks until the server prints a line starting with "Listening". If its output ends
            // first, line is null and the assert fails, so no test runs against a server that
            // never started.
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("Listening"))
            {
            }
            Assert.NotNull(line);
            // Keep reading, so the server never blocks on a full pipe.
            new Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the process has ended before the fixture is gone.
            server.Kill();
            server.WaitForExit();
        }

        public object ServerScalar(string sql)
        {
            // Each call opens and closes its own connection to the server's file. The same method
            // runs UPDATE statements too; ExecuteScalar simply returns null for them.
            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + DatabaseFilename))
            {
                con.Open();
                return new SQLiteCommand(sql, con).ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// The program's synchronisation against the server stand-in, end to end.
    /// </summary>
    public class SyncServerTests : IClassFixture<SyncServerFixture>, IDisposable
    {
        /// <summary>
        /// xUnit creates one fixture for the whole class and passes it to every test's constructor,
        /// so all tests here share the same server and server database.
        /// </summary>
        private readonly SyncServerFixture server;
        private readonly SQLiteConnection con;

        public SyncServerTests(SyncServerFixture server)
        {
            this.server = server;
            // The default device is set before any synchroniser runs, and each test gets a new
            // database with every table in the schema.
            Program.Device = DeviceFactory.GetDevice(DeviceFactory.DeviceType.DEFAULT_DEVICE);
            TestHelpers.UseNewDatabase(DatabaseSchema.GetTables().ToArray());
            con = SQLiteDatabaseHelper.GetConnection();
        }

        public void Dispose()
        {
            SQLiteDatabaseHelper.CloseConnection();
        }

        private SyncManager NewSyncManager(string url)
        {
            // Keeps sync stats in the client database and sends "test-device" as the device name.
            SyncManager syncManager = new SyncManager(new SQLiteSyncStatProvider(con), url, "test-device");
            foreach (IClientTableSynchroniser synchroniser in Synchronisers.GetSynchronisers())
            {
                // The synchronisers are keyed by EntityName, and Dictionary.Add throws if two of
                // them share a name.
                syncManager.Synchronisers.Add(synchroniser.EntityName, synchroniser);
            }
            return syncManager;
        }

        /// <summary>
        /// Synchronises and waits for the end; gives the error SyncUpdate reported, if any.
        /// </summary>
        private static Exception Synchronise(SyncManager syncManager)
        {
            // The run has ended when AfterSynchronisation fires or when SyncUpdate carries an
            // exception; either one sets done. The test fails if neither happens within 60 s. The
            // method then polls IsBusy every 20 ms so the manager is idle before the next call.
            // The handlers are removed so a later run on the same manager does not trigger these
            // ones. It returns the last reported exception, or null.
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                EventHandler after = delegate { done.Set(); };
                SyncManager.SyncUpdateEventHandler update = (sender, e) =>
                {
                    if (e.Exception != null)
                    {
                        error = e.Exception;
                        done.Set();
                    }
                };
                syncManager.AfterSynchronisation += after;
                syncManager.SyncUpdate += update;
                syncManager.Synchronise();
                Assert.True(done.WaitOne(60000), "The synchronisation did not end.");
                while (syncManager.IsBusy)
                {
                    Thread.Sleep(20);
                }
                syncManager.AfterSynchronisation -= after;
                syncManager.SyncUpdate -= update;
            }
            return error;
        }

        private int Count(string sql)
        {
            return SQLiteDatabaseHelper.ExecuteScalar(sql, con);
        }

        [Fact]
        public void Synchronise_DownloadsEveryTableOnceAndRecordsWhereItGot()
        {
            SyncManager syncManager = NewSyncManager(server.Url + "SyncService.asmx");
            // The first run downloads everything. The user count must equal the server's, and the
            // ticket stat's ServerLastId must equal the server's largest ticket Id.
            Assert.Null(Synchronise(syncManager));

            Assert.True(syncManager.DataDownloaded);
            Assert.Equal(Convert.ToInt32(server.ServerScalar("SELECT COUNT(*) FROM [User]")), Count("SELECT COUNT(*) FROM WasteAnalyserUser"));
            Assert.True(Count("SELECT COUNT(*) FROM WasteAnalyserLocation") >= 2);
            Assert.True(Count("SELECT COUNT(*) FROM WasteAnalyserComponent WHERE BulkyItem = 1") > 0);
            Assert.NotEmpty(WasteAnalyserTicketHelper.GetTicketsAtLocation("", DateTime.Now));
            Assert.True(WasteAnalyserUserHelper.Authenticate("ALEXM", "1234"));
            SyncStat stat = new SQLiteSyncStatProvider(con).GetSyncStat("ZalroniaWasteAnalyser.Ticket");
            Assert.Equal(Convert.ToInt64(server.ServerScalar("SELECT MAX(Id) FROM Ticket")), stat.ServerLastId);

            // A second run right away downloads nothing, so DataDownloaded is false.
            Assert.Null(Synchronise(syncManager));
            Assert.False(syncManager.DataDownloaded);
        }

        [Fact]
        public void Synchronise_UploadsSavedAndNewTicketsAndCleansThem()
        {
            SyncManager syncManager = NewSyncManager(server.Url + "SyncService.asmx");
            Assert.Null(Synchronise(syncManager));
            // An empty location code and a null date return the tickets at every location on any
            // date, and the first one is taken.
            WasteAnalyserTicket ticket = WasteAnalyserTicketHelper.GetTicketsAtLocation("", null)[0];
            ticket.WasteAllocation = "SOIL$60;WOOD$40";
            ticket.Username = "SAMP";
            // Saving this ticket makes it pending, and the raw insert adds a second pending row
            // with a new client id, which is why Pending is 2.
            WasteAnalyserTicketHelper.SaveTicket(ticket, true);
            long clientId = SQLiteDatabaseHelper.GetNextClientId("WasteAnalyserTicket", "Id", con);
            SQLiteDatabaseHelper.ExecuteNonQuery(string.Format("INSERT INTO WasteAnalyserTicket (Id, IsDirty, WasteAllocation, Deleted) VALUES ({0}, 1, 'GREEN$100', 0)", clientId), con);
            Assert.Equal(2, Synchronisers.Pending());

            Assert.Null(Synchronise(syncManager));

            // Once the upload is done nothing is pending, the server holds the edited fields, and
            // no row with a negative Id is left on the client.
            Assert.Equal(0, Synchronisers.Pending());
            Assert.Equal("SOIL$60;WOOD$40", server.ServerScalar("SELECT WasteAllocation FROM Ticket WHERE Id = " + ticket.Id));
            Assert.Equal("SAMP", server.ServerScalar("SELECT Username FROM Ticket WHERE Id = " + ticket.Id));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM WasteAnalyserTicket WHERE Id < 0"));
            // The newest server row with this unique allocation gives the server id; the uploaded
            // client row must now be stored under that id.
            long serverId = Convert.ToInt64(server.ServerScalar("SELECT Id FROM Ticket WHERE WasteAllocation = 'GREEN$100' ORDER BY Id DESC LIMIT 1"));
            Assert.Equal("GREEN$100", WasteAnalyserTicketHelper.GetTicketById((int)serverId).WasteAllocation);
        }

        [Fact]
        public void SyncService_AnswersTestConnectionAndTheServerTime()
        {
            // Calls the service directly, without a SyncManager, and expects the server's clock to
            // be within one minute of the local one.
            SyncServiceProxy proxy = new SyncServiceProxy();
            proxy.ServiceUrl = server.Url + "SyncService.asmx";

            Assert.True(proxy.service.TestConnection());
            Assert.InRange((proxy.GetServerTime() - DateTime.Now).TotalMinutes, -1, 1);
        }

        [Fact]
        public void Synchronise_ReportsAnUnreachableServerAndKeepsTheTicketsDirty()
        {
            // The dirty row must survive the failed run: the WebException comes back through
            // SyncUpdate, one change is still pending and the manager is no longer busy.
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO WasteAnalyserTicket (Id, IsDirty, WasteAllocation, Deleted) VALUES (-1, 1, 'SOIL$100', 0)", con);
            SyncManager syncManager = NewSyncManager("http://127.0.0.1:9/SyncService.asmx");

            Assert.IsAssignableFrom<WebException>(Synchronise(syncManager));
            Assert.Equal(1, Synchronisers.Pending());
            Assert.False(syncManager.IsBusy);
        }

        /// <summary>
        /// A server that stores nothing: every uploaded record comes back as not accepted.
        /// </summary>
        [Fact]
        public void Synchronise_EndsWhenTheServerAcceptsNoneOfAFullBatch()
        {
            // Uses the same free-port method as the fixture, then HttpListener takes the URL as
            // its prefix.
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            string url = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)freePort.LocalEndpoint).Port);
            freePort.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            int uploads = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Each request unwraps the SOAP body: the requestData element is base64,
                        // which decodes to a compressed, XML-serialised SyncRequest. The answer
                        // has no server changes, and every uploaded record is returned with
                        // Success set to false. It is then compressed, base64-encoded and wrapped
                        // in a ProcessRequestResponse envelope.
                        HttpListenerContext context = listener.GetContext();
                        System.Xml.XmlDocument envelope = new System.Xml.XmlDocument();
                        envelope.Load(context.Request.InputStream);
                        byte[] requestBytes = Convert.FromBase64String(envelope.GetElementsByTagName("requestData")[0].InnerText);
                        SyncRequest request = (SyncRequest)SerialisationHelper.DecompressAndDeserialiseFromXml(requestBytes, new System.Xml.Serialization.XmlSerializer(typeof(SyncRequest)));

                        SyncResponse response = new SyncResponse();
                        response.UploadResponse = new SyncUploadResponse();
                        response.UploadResponse.TableChangeResults = new List<SyncTableChangeResult>();
                        response.DownloadResponse = new SyncDownloadResponse();
                        response.DownloadResponse.ServerChanges = new List<SyncTable>();
                        // A request without an UploadRequest gets no results and does not add to
                        // uploads.
                        foreach (SyncTable table in request.UploadRequest != null ? request.UploadRequest.ClientChanges : new List<SyncTable>())
                        {
                            uploads++;
                            SyncTableChangeResult tableResult = new SyncTableChangeResult();
                            tableResult.EntityName = table.EntityName;
                            tableResult.RecordChangeResults.AddRange(table.Records.Select(r => new SyncRecordChangeResult { ClientId = r.ClientId, ServerId = r.ServerId, Success = false }));
                            response.UploadResponse.TableChangeResults.Add(tableResult);
                        }
                        string result = Convert.ToBase64String(SerialisationHelper.SerialiseAsXmlAndCompress(response, new System.Xml.Serialization.XmlSerializer(typeof(SyncResponse))));
                        byte[] answer = System.Text.Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><ProcessRequestResponse xmlns=\"http://tempuri.org/\"><ProcessRequestResult>" + result + "</ProcessRequestResult></ProcessRequestResponse></soap:Body></soap:Envelope>");
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO WasteAnalyserTicket (Id, IsDirty, WasteAllocation, Deleted) VALUES (-1, 1, 'SOIL$100', 0)", con);
                SyncManager syncManager = NewSyncManager(url + "SyncService.asmx");
                // A batch size of 1 makes the single dirty row a full batch. With none accepted,
                // the run still ends without error, uploads stays at 1 and the row stays pending.
                syncManager.UploadBatchSize = 1;

                Assert.Null(Synchronise(syncManager));
                Assert.Equal(1, uploads);
                Assert.Equal(1, Synchronisers.Pending());
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void UpdateCheck_FollowsTheServersVersion()
        {
            // Settings are swapped for a file that holds only UpdateService, pointing at the
            // fixture's server; the finally block restores the original path and reloads it.
            string settingsFilePath = FileSettings.SettingsFilePath;
            FileSettings.SettingsFilePath = TestHelpers.NewTempFile(".txt");
            File.WriteAllText(FileSettings.SettingsFilePath, "UpdateService=" + server.Url + "Update\n");
            FileSettings.Load();
            try
            {
                TestHelpers.OnModal(form => form.Text == "New Version Checked", form => { }, () => UpdateClientDriver.UpdateClientAsRequired(true));

                server.ServerScalar("UPDATE ClientVersion SET Version = '99.0.0.0'");
                TestHelpers.OnModal(form => form.Text == "New Version Found", form => { }, () => UpdateClientDriver.UpdateClientAsRequired(true));
                server.ServerScalar("UPDATE ClientVersion SET Version = '1.0.0.0'");
            }
            finally
            {
                FileSettings.SettingsFilePath = settingsFilePath;
                FileSettings.Load();
            }
        }
    }
}
