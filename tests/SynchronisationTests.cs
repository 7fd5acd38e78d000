/*
 * Exercises the client side of table synchronisation against a new SQLite database file for each
 * test. Dirty rows are gathered for upload, server rows are written in by server id, and confirmed
 * uploads renumber rows and their foreign keys. Requests also survive an XML round trip through
 * compression. xUnit builds a new instance for each test, so the constructor creates a new
 * database and takes the shared connection, and Dispose closes it. Most tests share one Trip
 * synchroniser, whose columns are split by direction and which lists Stop.TripId as a foreign key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Xml.Serialization;
using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;
using PelmeDor.Synchronisation;
using PelmeDor.Synchronisation.Client;
using Xunit;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// The synchronisation library (part 002) on a real SQLite file.
    /// </summary>
    public class SynchronisationTests : IDisposable
    {
        /// <summary>
        /// Taken from the helper once the new database exists; every query in the tests and each
        /// synchroniser run through this one connection.
        /// </summary>
        private readonly SQLiteConnection con;

        public SynchronisationTests()
        {
            // Id is the only column given ColumnInfo's two extra arguments; the rest are a dirty
            // flag, a second flag for rows edited after gathering, and columns for each sync
            // direction plus a blob.
            TableInfo trip = new TableInfo("Trip");
            trip.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            trip.Columns.Add(new ColumnInfo("IsDirty", "integer"));
            trip.Columns.Add(new ColumnInfo("DirtiedAgain", "integer"));
            trip.Columns.Add(new ColumnInfo("Vehicle", "text"));
            trip.Columns.Add(new ColumnInfo("Photo", "blob"));
            trip.Columns.Add(new ColumnInfo("Driver", "text"));
            // Stop holds only a TripId pointing at Trip rows, so the renumbering of foreign keys
            // can be checked on it.
            TableInfo stop = new TableInfo("Stop");
            stop.Columns.Add(new ColumnInfo("Id", "integer", true, false));
            stop.Columns.Add(new ColumnInfo("TripId", "integer"));
            // The mobile user table is created too because the last test applies downloaded users
            // into it.
            TestHelpers.UseNewDatabase(trip, stop, CommonDatabaseTables.GetMobileUserTable());
            // Fetched after UseNewDatabase so that it refers to the file just created.
            con = SQLiteDatabaseHelper.GetConnection();
        }

        public void Dispose()
        {
            SQLiteDatabaseHelper.CloseConnection();
        }

        /// <summary>
        /// Server entity Fleet.Trip maps to local table Trip, keyed by Id with IsDirty as the dirty
        /// flag. Vehicle and Photo go up only, Driver comes down only, and Stop.TripId is listed so
        /// renumbered Trip ids reach it.
        /// </summary>
        private GenericSQLiteClientTableSynchroniser GetTripSynchroniser()
        {
            List<SyncColumnInfo> columns = new List<SyncColumnInfo>();
            columns.Add(new SyncColumnInfo("Vehicle", SyncDirection.ClientToServer));
            columns.Add(new SyncColumnInfo("Photo", SyncDirection.ClientToServer));
            columns.Add(new SyncColumnInfo("Driver", SyncDirection.ServerToClient));
            List<FieldInfo> foreignKeys = new List<FieldInfo> { new FieldInfo("Stop", "TripId") };
            return new GenericSQLiteClientTableSynchroniser("Fleet.Trip", "Trip", "Id", "IsDirty", columns, foreignKeys, con);
        }

        private DataRow GetTrip(long id)
        {
            // Rows[0] throws when no row has that id, so a missing row fails the test.
            return SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM Trip WHERE Id = " + id, con).Rows[0];
        }

        [Fact]
        public void GetChanges_SendsTheDirtyRowsUploadColumnsOnly()
        {
            // Two negative ids that the server has not yet seen, one dirty row that already has a
            // server id, and one clean row that must be left out.
            SQLiteDatabaseHelper.ExecuteNonQuery(
                "INSERT INTO Trip (Id, IsDirty, Vehicle, Photo, Driver) VALUES (-2, 1, 'NEW1', NULL, 'Sam'), (-1, 1, 'NEW2', x'0102', 'Sam'), (4, 1, 'OLD4', NULL, 'Sam'), (5, 0, 'CLEAN', NULL, 'Sam')", con);

            // A limit of 100 is above the dirty row count, so every dirty row comes back.
            SyncTable changes = GetTripSynchroniser().GetChanges(100);

            Assert.Equal("Fleet.Trip", changes.EntityName);
            // Only the upload columns are sent; Driver is left out even though every row has a
            // value for it.
            Assert.Equal(new[] { "Vehicle", "Photo" }, changes.ColumnNames);
            Assert.Equal(3, changes.Records.Count);
            // A negative id is reported as ClientId with ServerId 0, and the records are expected
            // in the order -2, -1, 4.
            Assert.Equal(-2, changes.Records[0].ClientId);
            Assert.Equal(0, changes.Records[0].ServerId);
            Assert.Equal(new object[] { "NEW1", null }, changes.Records[0].Values);
            // The blob comes back as a byte array in its column position.
            Assert.Equal(new byte[] { 1, 2 }, changes.Records[1].Values[1]);
            // A positive id is the server's, so the roles swap: ClientId 0 and ServerId 4.
            Assert.Equal(0, changes.Records[2].ClientId);
            Assert.Equal(4, changes.Records[2].ServerId);

            // A limit of 2 cuts the batch to two of the three dirty rows.
            Assert.Equal(2, GetTripSynchroniser().GetChanges(2).Records.Count);
        }

        [Fact]
        public void ApplyChanges_InsertsNewRowsAndUpdatesByServerId()
        {
            // Row 7 already exists locally, with a Vehicle value that the server does not send.
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO Trip (Id, IsDirty, Vehicle, Driver) VALUES (7, 0, 'AB12', 'Old')", con);
            SyncTable serverChanges = new SyncTable();
            serverChanges.EntityName = "Fleet.Trip";
            // Values line up with ColumnNames by position, so each record holds one Driver value.
            serverChanges.ColumnNames = new[] { "Driver" };
            serverChanges.Records = new List<SyncRecord>
            {
                new SyncRecord { ServerId = 7, Values = new object[] { "Alex" } },
                new SyncRecord { ServerId = 8, Values = new object[] { null } }
            };

            SyncTableChangeResult result = GetTripSynchroniser().ApplyChanges(serverChanges);

            // One result comes back for each record, and both must succeed.
            Assert.Equal(2, result.RecordChangeResults.Count);
            Assert.True(result.RecordChangeResults.TrueForAll(r => r.Success));
            // Row 7 is updated in place by server id. Driver changes, and Vehicle keeps its local
            // value because only the named columns are written.
            Assert.Equal("Alex", GetTrip(7)["Driver"]);
            Assert.Equal("AB12", GetTrip(7)["Vehicle"]);
            // Row 8 did not exist, so it is inserted with id 8, and the null value is stored as
            // DBNull.
            Assert.Equal(DBNull.Value, GetTrip(8)["Driver"]);
            // The update of row 7 added no duplicate, so there are two rows in all.
            Assert.Equal(2, SQLiteDatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM Trip", con));
        }

        [Fact]
        public void ChangeSent_RenumbersTheRowAndItsForeignKeysAndCleansIt()
        {
            // Both rows are new and dirty. Stops 1 and 2 point at -3 and Stop 3 points at -4.
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO Trip (Id, IsDirty, DirtiedAgain, Vehicle) VALUES (-3, 1, 0, 'NEW'), (-4, 1, 0, 'EDITED')", con);
            SQLiteDatabaseHelper.ExecuteNonQuery("INSERT INTO Stop VALUES (1, -3), (2, -3), (3, -4)", con);
            GenericSQLiteClientTableSynchroniser synchroniser = GetTripSynchroniser();
            // With this set, a row whose DirtiedAgain becomes 1 after GetChanges stays dirty after
            // ChangeSent, as row 32 shows below.
            synchroniser.DirtiedAgainUpdateNeeded = true;

            // The result is not checked; the assertions depend on the order gather, then edit,
            // then confirm.
            synchroniser.GetChanges(100);
            // Edited again while the upload was on its way.
            SQLiteDatabaseHelper.ExecuteNonQuery("UPDATE Trip SET DirtiedAgain = 1 WHERE Id = -4", con);
            // Each confirmation maps a client id to the id the server gave it: -3 becomes 31 and
            // -4 becomes 32.
            synchroniser.ChangeSent(new SyncRecordChangeResult { ClientId = -3, ServerId = 31, Success = true });
            synchroniser.ChangeSent(new SyncRecordChangeResult { ClientId = -4, ServerId = 32, Success = true });

            // Row 31 was not touched after gathering, so it is clean. Row 32 was marked
            // DirtiedAgain and stays dirty, so its newer edit goes out next time.
            Assert.Equal(0L, GetTrip(31)["IsDirty"]);
            Assert.Equal(1L, GetTrip(32)["IsDirty"]);
            // No negative id is left, so both rows were renumbered.
            Assert.Equal(0, SQLiteDatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM Trip WHERE Id < 0", con));
            // The foreign key follows the renumbering: both Stops of -3 now point at 31, and the
            // one Stop of -4 points at 32.
            Assert.Equal(2, SQLiteDatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM Stop WHERE TripId = 31", con));
            Assert.Equal(1, SQLiteDatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM Stop WHERE TripId = 32", con));
        }

        [Fact]
        public void SyncColumnInfo_SplitsTheColumnsByDirection()
        {
            SyncColumnInfo[] columns =
            {
                new SyncColumnInfo("Up", SyncDirection.ClientToServer),
                new SyncColumnInfo("Down", SyncDirection.ServerToClient),
                new SyncColumnInfo("Both", SyncDirection.BiDirectional)
            };

            // Upload takes ClientToServer and BiDirectional columns, and download takes
            // ServerToClient and BiDirectional, each in declaration order.
            Assert.Equal(new[] { "Up", "Both" }, SyncColumnInfo.GetColumnNamesForUpload(columns));
            Assert.Equal(new[] { "Down", "Both" }, SyncColumnInfo.GetColumnNamesForDownload(columns));
        }

        [Fact]
        public void SyncRequest_SurvivesCompressionAsXml()
        {
            // The values mix a long, a string, a byte array and a null, to check that each keeps
            // its type through XML.
            SyncRequest request = new SyncRequest();
            request.DeviceIdentifier = "device1";
            request.UploadRequest = new SyncUploadRequest { ClientChanges = new List<SyncTable>() };
            request.UploadRequest.ClientChanges.Add(new SyncTable
            {
                EntityName = "Fleet.Trip",
                ColumnNames = new[] { "Count", "Vehicle", "Photo", "Driver" },
                Records = new List<SyncRecord> { new SyncRecord { ClientId = -1, LastModified = new DateTime(2026, 1, 2, 3, 4, 5), Values = new object[] { 12L, "AB12", new byte[] { 9, 8 }, null } } }
            });
            request.DownloadRequest = new SyncDownloadRequest { BatchSize = 50, SyncTableRequests = new List<SyncTableRequest>() };
            request.DownloadRequest.SyncTableRequests.Add(new SyncTableRequest { EntityName = "Fleet.Trip", ColumnNames = new[] { "Driver" }, LastId = 7, FilterParameters = new List<FilterParameter>() });
            // The same serializer instance is used in both directions.
            XmlSerializer serializer = new XmlSerializer(typeof(SyncRequest));

            // Serialises to XML and compresses, then decompresses and deserialises into a new
            // object.
            SyncRequest copy = (SyncRequest)SerialisationHelper.DecompressAndDeserialiseFromXml(SerialisationHelper.SerialiseAsXmlAndCompress(request, serializer), serializer);

            SyncRecord record = copy.UploadRequest.ClientChanges[0].Records[0];
            Assert.Equal("device1", copy.DeviceIdentifier);
            // 12L must come back as a long, because an int or a string would not equal it in the
            // array comparison.
            Assert.Equal(new object[] { 12L, "AB12", new byte[] { 9, 8 }, null }, record.Values);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), record.LastModified);
            Assert.Equal(-1, record.ClientId);
            Assert.Equal(7, copy.DownloadRequest.SyncTableRequests[0].LastId);
            // LastModified was never set on the table request, so it must still be null after the
            // round trip.
            Assert.Null(copy.DownloadRequest.SyncTableRequests[0].LastModified);
        }

        [Fact]
        public void SQLiteSyncStatProvider_KeepsOneStatPerName()
        {
            ISyncStatProvider provider = new SQLiteSyncStatProvider(con);
            // Nothing is stored for a name until its first update.
            Assert.Null(provider.GetSyncStat("Fleet.Trip"));

            // Two updates are made for the same name, and the second must replace the first.
            provider.UpdateSyncStat(new SyncStat("Fleet.Trip", new DateTime(2026, 3, 4, 5, 6, 7), 40));
            provider.UpdateSyncStat(new SyncStat("Fleet.Trip", new DateTime(2026, 3, 4, 5, 6, 8), 41));
            // A new provider on the same connection has to read the value back from the table.
            SyncStat stat = new SQLiteSyncStatProvider(con).GetSyncStat("Fleet.Trip");

            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 8), stat.ServerLastModified);
            Assert.Equal(41, stat.ServerLastId);
            // A single row in SyncStat shows that the second update replaced the first instead of
            // adding a row.
            Assert.Equal(1, SQLiteDatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM SyncStat", con));
        }

        [Fact]
        public void MobileUserSynchroniser_AppliesDownloadedUsers()
        {
            IClientTableSynchroniser synchroniser = PelmeDor.Mobile.Common.Synchronisation.CommonSynchronisers.GetMobileUserSynchroniser(con);
            // The table takes the synchroniser's own entity name and download columns, so the
            // values below must line up with those columns.
            SyncTable users = new SyncTable { EntityName = synchroniser.EntityName, ColumnNames = synchroniser.ColumnsToDownload };
            users.Records = new List<SyncRecord> { new SyncRecord { ServerId = 1, Values = new object[] { "u1", "ALEXM", "hash1", "salt1" } } };
            synchroniser.ApplyChanges(users);
            // The same record is applied again with its third value changed, which must update the
            // existing row for server id 1.
            users.Records[0].Values[2] = "hash2";
            synchroniser.ApplyChanges(users);

            DataTable rows = SQLiteDatabaseHelper.ExecuteDataTable("SELECT * FROM MobileUser", con);
            // There is still one row, and it holds the new hash.
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("ALEXM", rows.Rows[0]["Username"]);
            Assert.Equal("hash2", rows.Rows[0]["PasswordHash"]);
            // With nothing to send, GetChanges returns null rather than an empty table.
            Assert.Null(synchroniser.GetChanges(100));
        }
    }
}
