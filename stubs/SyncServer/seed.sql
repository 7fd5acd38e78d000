-- Seed data for stubs/SyncServer: the server side of the sync web service's tables.
-- Run once, when the server starts with an empty database. LastModified is 'yyyy-MM-dd HH:mm:ss'
-- local time; ticket dates are today at midnight, as the client looks them up.

CREATE TABLE [ClientVersion] ([Version] text);

CREATE TABLE [User] (
    [Id] integer PRIMARY KEY AUTOINCREMENT, [LastModified] text,
    [Username] text, [Password] text, [Name] text, [Deleted] integer);

CREATE TABLE [Location] (
    [Id] integer PRIMARY KEY AUTOINCREMENT, [LastModified] text,
    [Wid] integer, [Code] text, [Description] text, [Deleted] integer);

CREATE TABLE [Component] (
    [Id] integer PRIMARY KEY AUTOINCREMENT, [LastModified] text,
    [Code] text, [Description] text, [BulkyItem] integer, [Deleted] integer);

CREATE TABLE [Ticket] (
    [Id] integer PRIMARY KEY AUTOINCREMENT, [LastModified] text,
    [TicketNumber] integer, [Date] text, [OutletCode] text, [Outlet] text,
    [LocationCode] text, [Location] text, [Vehicle] text, [Product] text, [Container] text,
    [Tonnage] text, [WasteAllocation] text, [BulkyItems] text, [Username] text,
    [Photo1] blob, [Photo2] blob, [Deleted] integer, [SkipTicketNumber] text,
    [TimeOnSite] text, [Completed] integer);

CREATE TABLE [MobileUser] (
    [Id] integer PRIMARY KEY AUTOINCREMENT, [LastModified] text,
    [UserId] text, [Username] text, [PasswordHash] text, [PasswordSalt] text);

-- The version the update check asks for (WasteAnalyser.exe is built as 1.0.0.0).
INSERT INTO [ClientVersion] ([Version]) VALUES ('1.0.0.0');

-- Users log in with the plain Password below.
INSERT INTO [User] ([LastModified], [Username], [Password], [Name], [Deleted]) VALUES
    (datetime('now', 'localtime'), 'ALEXM', '1234', 'Alex Morgan', 0),
    (datetime('now', 'localtime'), 'SAMP', '2345', 'Sam Parker', 0),
    (datetime('now', 'localtime'), 'JORDANT', '3456', 'Jordan Taylor', 0),
    (datetime('now', 'localtime'), 'CASEYW', '4567', 'Casey Walsh', 0);

INSERT INTO [Location] ([LastModified], [Wid], [Code], [Description], [Deleted]) VALUES
    (datetime('now', 'localtime'), 101, 'LOC1', 'Northgate Transfer Station', 0),
    (datetime('now', 'localtime'), 102, 'LOC2', 'Riverside Recycling Centre', 0),
    (datetime('now', 'localtime'), 103, 'LOC3', 'Hill Farm Landfill', 0);

-- BulkyItem 0: loose materials (waste breakdown); 1: whole items (bulky items).
INSERT INTO [Component] ([LastModified], [Code], [Description], [BulkyItem], [Deleted]) VALUES
    (datetime('now', 'localtime'), 'BLDSAND', 'Building Sand', 0, 0),
    (datetime('now', 'localtime'), 'CONCRETE', 'Concrete', 0, 0),
    (datetime('now', 'localtime'), 'SOIL', 'Soil', 0, 0),
    (datetime('now', 'localtime'), 'STONES', 'Stones', 0, 0),
    (datetime('now', 'localtime'), 'WOOD', 'Wood', 0, 0),
    (datetime('now', 'localtime'), 'GREEN', 'Green Waste', 0, 0),
    (datetime('now', 'localtime'), 'TELEVISION', 'Television', 1, 0),
    (datetime('now', 'localtime'), 'COMPUTER', 'Computer', 1, 0),
    (datetime('now', 'localtime'), 'FRIDGE', 'Fridge', 1, 0),
    (datetime('now', 'localtime'), 'KITCHENAPP', 'Kitchen Appliance', 1, 0);

-- Pending tickets, all dated today: no waste allocation, not completed, not deleted.
INSERT INTO [Ticket] ([LastModified], [TicketNumber], [Date], [OutletCode], [Outlet], [LocationCode], [Location],
    [Vehicle], [Product], [Container], [Tonnage], [WasteAllocation], [BulkyItems], [Username],
    [Photo1], [Photo2], [Deleted], [SkipTicketNumber], [TimeOnSite], [Completed]) VALUES
    (datetime('now', 'localtime'), 12345, date('now', 'localtime') || ' 00:00:00', 'OUT1', 'Ashby Skip Hire', 'LOC1', 'Northgate Transfer Station',
     'N385EFR', 'Mixed Construction Waste', '6 YARD SKIP', '648', NULL, NULL, NULL, NULL, NULL, 0, 'SK1001', '08:15:00', 0),
    (datetime('now', 'localtime'), 12346, date('now', 'localtime') || ' 00:00:00', 'OUT1', 'Ashby Skip Hire', 'LOC1', 'Northgate Transfer Station',
     'N385EFR', 'Mixed Construction Waste', '6 YARD SKIP', '882', NULL, NULL, NULL, NULL, NULL, 0, 'SK1002', '09:40:00', 0),
    (datetime('now', 'localtime'), 12385, date('now', 'localtime') || ' 00:00:00', 'OUT2', 'Brook Lane Builders', 'LOC1', 'Northgate Transfer Station',
     'K1XGS', 'Soil and Stones', '8 YARD SKIP', '1124', NULL, NULL, NULL, NULL, NULL, 0, 'SK1003', '10:05:00', 0),
    (datetime('now', 'localtime'), 12397, date('now', 'localtime') || ' 00:00:00', 'OUT1', 'Ashby Skip Hire', 'LOC2', 'Riverside Recycling Centre',
     'HY06GUG', 'Household Clearance', '12 YARD SKIP', '2138', NULL, NULL, NULL, NULL, NULL, 0, 'SK1004', '08:50:00', 0),
    (datetime('now', 'localtime'), 12402, date('now', 'localtime') || ' 00:00:00', 'OUT3', 'Cotton Street Clearances', 'LOC2', 'Riverside Recycling Centre',
     'WX59KLM', 'Household Clearance', '6 YARD SKIP', '735', NULL, NULL, NULL, NULL, NULL, 0, 'SK1005', '11:20:00', 0),
    (datetime('now', 'localtime'), 12410, date('now', 'localtime') || ' 00:00:00', 'OUT2', 'Brook Lane Builders', 'LOC3', 'Hill Farm Landfill',
     'BD62TRV', 'Mixed Construction Waste', 'RO-RO 20 YARD', '4310', NULL, NULL, NULL, NULL, NULL, 0, 'SK1006', '07:55:00', 0),
    (datetime('now', 'localtime'), 12411, date('now', 'localtime') || ' 00:00:00', 'OUT3', 'Cotton Street Clearances', 'LOC3', 'Hill Farm Landfill',
     'YR14FDA', 'Green Waste', '8 YARD SKIP', '956', NULL, NULL, NULL, NULL, NULL, 0, 'SK1007', '13:30:00', 0);

-- Membership users for the common library's MobileUser table (SHA1 of salt and password '1234').
INSERT INTO [MobileUser] ([LastModified], [UserId], [Username], [PasswordHash], [PasswordSalt]) VALUES
    (datetime('now', 'localtime'), '3f2b8c1e-5d4a-4e7b-9a61-0c8d2e7f4b15', 'ALEXM', '4dE5wF0nmHKaCF0wqU+ae570kNM=', 'kR3x9PqLm2VwT7yZb8NcEg=='),
    (datetime('now', 'localtime'), '8a7d6e51-2c3b-4f90-b1e4-6d5c4a3b2f08', 'SAMP', 'bj/5hEjRAZm1ePJFTjrKl1CAcBo=', 'Zp4Tq1WmX8sLk2NvR6yHjA==');
