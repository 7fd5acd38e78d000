// Stand-in for Casio's device libraries SystemLibNet (auto power-off, device id, LEDs, soft
// reset, input mode, Fn keys, WLAN, model name) and WANGPRSLibNet (WAN module power, SIM lock,
// GPRS dial-up entries and connections). The device's state is held in memory in this process,
// so what a driver sets it reads back; only the dial-up entries are kept in the phonebook file
// RasBook.txt beside this assembly, one "name<TAB>telephone<TAB>APN" line each, which the Windows
// CE stand-in's RasValidateEntryName and RasDeleteEntry read. The device id is the machine's
// name, the model is the DT-X30's, and a soft reset ends this process. Return codes: 0 is success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calib.WANGPRSLibNet.Def;

namespace Calib.SystemLibNet
{
    public static class Api
    {
        private const int ModelDTX30 = 10;

        private static bool autoPowerOff = true;
        private static bool wlan = true;
        private static int inputMode;
        private static int fnKeyOperation;
        private static readonly Dictionary<int, int[]> leds = new Dictionary<int, int[]>();
        private static readonly Dictionary<int, bool> ledStates = new Dictionary<int, bool>();

        public static void SysEnableAPO() { autoPowerOff = true; }

        public static void SysDisableAPO() { autoPowerOff = false; }

        /// <summary>1 when auto power-off is on, 0 when off.</summary>
        public static int SysGetAPO() { return autoPowerOff ? 1 : 0; }

        /// <summary>Fills the buffer with the machine's name, cut to fit and padded with NULs.</summary>
        public static void SysGetDeviceIDCode(char[] buffer)
        {
            string id = Environment.MachineName;
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = i < id.Length ? id[i] : '\0';
        }

        public static void SysSetLED(int led, int mode, int onTime, int offTime)
        {
            leds[led] = new[] { mode, onTime, offTime };
        }

        public static void SysSetLEDState(int led, bool state) { ledStates[led] = state; }

        /// <summary>A reset restarts the device, so here it ends this process.</summary>
        public static void SysSoftReset() { Environment.Exit(0); }

        public static int SysGetInputMode() { return inputMode; }

        public static void SysSetInputMode(int mode) { inputMode = mode; }

        public static int SysSetFnKeyOperation(int fnKeyBitField)
        {
            fnKeyOperation = fnKeyBitField;
            return 0;
        }

        /// <summary>-1 when WLAN is on, 0 when off.</summary>
        public static int SysGetWLAN() { return wlan ? -1 : 0; }

        public static void SysEnableWLAN() { wlan = true; }

        public static void SysDisableWLAN() { wlan = false; }

        public static void SysGetModelName(ref int model, ref int country, ref int language)
        {
            model = ModelDTX30;
            country = 0;
            language = 0;
        }
    }
}

namespace Calib.WANGPRSLibNet.Def
{
    public enum PowerStatus { PoweringOn, PoweringOff }

    public enum SimLockStatus { SIM_LOCK, SIM_UNLOCK }

    public enum RasDialNotifierType { WINDOW_MSG }

    public class RasDialParams
    {
        public RasDialParams(string entryName) { EntryName = entryName; }

        public string EntryName { get; private set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}

namespace Calib.WANGPRSLibNet
{
    public static class Api
    {
        // The codes gprshelper.cs names.
        private const int SUCCESS = 0, BADPARAM = 2, FAIL = 5, ILLEGAL_HANDLE = 6, INCORRECT_PASSWORD = 7, MODULE_NOT_READY = 8;

        private static bool powered;
        private static bool simLocked;          // the SIM starts unlocked
        private const string SimPin = "0000";
        private static int lastHandle;
        private static readonly HashSet<IntPtr> simHandles = new HashSet<IntPtr>();
        private static readonly HashSet<IntPtr> connections = new HashSet<IntPtr>();
        private static readonly string rasBook = Path.Combine(Path.GetDirectoryName(typeof(Api).Assembly.Location), "RasBook.txt");

        private static string[] RasEntries()
        {
            return File.Exists(rasBook) ? File.ReadAllLines(rasBook) : new string[0];
        }

        private static bool IsRasEntry(string line, string entryName)
        {
            return line.Split('\t')[0] == entryName;
        }

        /// <summary>Powering the module off drops its connections.</summary>
        public static int WanSetPowerStatus(PowerStatus status)
        {
            powered = status == PowerStatus.PoweringOn;
            if (!powered)
                connections.Clear();
            return SUCCESS;
        }

        public static int WanSimInitialize(out IntPtr handle)
        {
            handle = IntPtr.Zero;
            if (!powered)
                return MODULE_NOT_READY;
            handle = new IntPtr(++lastHandle);
            simHandles.Add(handle);
            return SUCCESS;
        }

        public static int WanSimGetPhoneLockedState(IntPtr handle, out SimLockStatus status)
        {
            status = simLocked ? SimLockStatus.SIM_LOCK : SimLockStatus.SIM_UNLOCK;
            return simHandles.Contains(handle) ? SUCCESS : ILLEGAL_HANDLE;
        }

        /// <summary>Unlocks only with the right PIN.</summary>
        public static int WanSimUnlockPhone(IntPtr handle, string pin, string newPin)
        {
            if (!simHandles.Contains(handle))
                return ILLEGAL_HANDLE;
            if (pin != SimPin)
                return INCORRECT_PASSWORD;
            simLocked = false;
            return SUCCESS;
        }

        public static int WanSimDeinitialize(IntPtr handle)
        {
            return simHandles.Remove(handle) ? SUCCESS : ILLEGAL_HANDLE;
        }

        /// <summary>Creates or replaces the dial-up entry of this name.</summary>
        public static int WanSetRasSetting(string entryName, string tel, string apn)
        {
            if (string.IsNullOrEmpty(entryName))
                return BADPARAM;
            List<string> lines = RasEntries().Where(line => !IsRasEntry(line, entryName)).ToList();
            lines.Add(entryName + "\t" + tel + "\t" + apn);
            File.WriteAllLines(rasBook, lines);
            return SUCCESS;
        }

        /// <summary>Fails while the module is off or when no entry has this name.</summary>
        public static int WanRasConnect(out int extendedInfo, RasDialParams dialParams, RasDialNotifierType notifier, IntPtr notifierWindow, out IntPtr connection)
        {
            extendedInfo = 0;
            connection = IntPtr.Zero;
            if (!powered)
                return MODULE_NOT_READY;
            if (!RasEntries().Any(line => IsRasEntry(line, dialParams.EntryName)))
                return FAIL;
            connection = new IntPtr(++lastHandle);
            connections.Add(connection);
            return SUCCESS;
        }

        public static int WanRasDisconnect(out int extendedInfo, IntPtr connection)
        {
            extendedInfo = 0;
            return connections.Remove(connection) ? SUCCESS : ILLEGAL_HANDLE;
        }
    }
}
