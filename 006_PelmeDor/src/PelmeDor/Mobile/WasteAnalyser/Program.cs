using System;
using System.Windows.Forms;
using PelmeDor.Mobile.Common;
using PelmeDor.Mobile.Common.Database;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Forms.Utilities;
using ApplicationContext = PelmeDor.Mobile.Common.ApplicationContext;

namespace PelmeDor.Mobile.WasteAnalyser
{
    /// <summary>
    /// Starts the program and holds what its forms share: the device, the user and location
    /// chosen, and the one form on screen.
    /// </summary>
    public static class Program
    {
        public static IDevice Device;
        public static WasteAnalyserUser CurrentWasteAnalyserUser;
        public static WasteAnalyserLocation CurrentWasteAnalyserLocation;
        public static bool OnlyShowTodaysTickets = true;

        private static Form currentForm;

        [STAThread]
        static void Main()
        {
            Start();
            // Under Mono, Application.Exit in a dialog's loop (Utilities, Exit Application) ends only
            // that loop; the program ends once its last form has closed.
            Application.Idle += delegate { if (Application.OpenForms.Count == 0) Application.ExitThread(); };
            Application.Run();
            Device.DeInitialise();
        }

        /// <summary>
        /// The start-up steps behind the splash screen: the device, the database, synchronisation
        /// and the update method, then the log-in screen.
        /// </summary>
        internal static void Start()
        {
            Device = DeviceFactory.GetDevice(GetDeviceType());
            Device.Initialise();

            frmSplashScreen splashScreen = new frmSplashScreen(4);
            SwitchForm(splashScreen, true);
            splashScreen.UpdateProgress("Device ready");

            string databaseFilename = FileSettings.Get("DatabaseFilename");
            SQLiteDatabaseHelper.ProcessDatabaseDeleteRequestAtStartUp(databaseFilename);
            DatabaseInfo databaseInfo = new DatabaseInfo();
            databaseInfo.DatabaseFilename = databaseFilename;
            databaseInfo.Tables = DatabaseSchema.GetTables();
            bool newDatabase = !SQLiteDatabaseHelper.DatabaseExists(databaseInfo);
            SQLiteDatabaseHelper.DatabaseInfo = databaseInfo;
            SQLiteDatabaseHelper.CreateDatabase(databaseInfo, SQLiteDatabaseHelper.GetConnection());
            if (newDatabase && GetSetting("InsertTestData", false))
            {
                DatabaseSchema.InsertTestData();
            }
            splashScreen.UpdateProgress("Database ready");

            SyncHelper.Connection = SQLiteDatabaseHelper.GetConnection();
            SyncHelper.SyncServiceUrl = FileSettings.Get("SyncServiceUrl");
            SyncHelper.DeviceIdentifier = Device.DeviceID;
            SyncHelper.Synchronisers = Synchronisers.GetSynchronisers();
            SyncHelper.SyncIntervalSeconds = ParseHelper.TryParseInt32(FileSettings.Get("SyncIntervalSeconds"), 300);
            SyncHelper.Initialise();
            ApplicationContext.Context.GetPendingCount = Synchronisers.Pending;
            splashScreen.UpdateProgress("Synchronisation ready");

            Updater.ClientUpdateMethod = UpdateClientDriver.UpdateClientAsRequired;
            OnlyShowTodaysTickets = GetSetting("OnlyShowTodaysTickets", true);
            splashScreen.UpdateProgress("Starting");

            SwitchForm(new frmLogin(), true);
            // The first synchronisation brings users and tickets to a new database.
            SyncHelper.Synchronise();
        }

        /// <summary>
        /// Setting DeviceType names the device; without it the platform decides, and a platform
        /// no driver knows gets the default device.
        /// </summary>
        private static DeviceFactory.DeviceType GetDeviceType()
        {
            string deviceTypeSetting = FileSettings.Get("DeviceType");
            DeviceFactory.DeviceType deviceType = string.IsNullOrEmpty(deviceTypeSetting)
                ? DeviceFactory.GetDeviceTypeFromPlatformName(DeviceFactory.GetPlatformName())
                : (DeviceFactory.DeviceType)Enum.Parse(typeof(DeviceFactory.DeviceType), deviceTypeSetting);
            return deviceType == DeviceFactory.DeviceType.UNKNOWN ? DeviceFactory.DeviceType.DEFAULT_DEVICE : deviceType;
        }

        private static bool GetSetting(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(FileSettings.Get(key), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Shows the form and, when closePrevious is set, closes the one shown before it.
        /// </summary>
        public static void SwitchForm(Form form, bool closePrevious)
        {
            Form previousForm = currentForm;
            currentForm = form;
            form.Show();
            if (closePrevious && previousForm != null)
            {
                previousForm.Close();
            }
        }
    }
}
