/*
 * Drives the device's hardware (LEDs, GPS, printer, input mode, power-off and the mobile data
 * link) through the IDevice interface, with many phone, RFID and keyboard members left as fixed
 * values or empty bodies. Initialise opens the GPS and DeInitialise closes the same instance.
 * Connect is the main path: it tests for an existing link, and otherwise picks a MobileNetwork
 * from the settings file, the SIM's IMSI or a built-in default. It then dials that network and
 * waits for the link to come up. The chosen network and the Connected flag stay in fields between
 * calls, so later Connect and Disconnect calls build on earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using MobileCommon.Network;
using MobileCommon.Phone;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Gps.Microsoft;
using PelmeDor.Mobile.Common.Gps;
using PelmeDor.Mobile.Common.Network;
using PelmeDor.Mobile.Common.Printer;
using PelmeDor.Mobile.Devices.Casio.Common;
using Calib.SystemLibNet; //user needs to add this as an existing package
namespace PelmeDor.Mobile.Devices.Casio.G500
{
    public class CasioG500 : DefaultCasioDummyIDeviceImplementation, IDevice
    {
        #region inherited from IDevice

        public DeviceFactory.DeviceType DeviceType
        {
            get
            {
                return DeviceFactory.DeviceType.CASIO_G500;
            }
        }

        /// <summary>
        /// Public and static, so one value serves every instance, and a change takes effect on the
        /// next WaitForConnection inside Connect.
        /// </summary>
        public static int ConnectTimeoutSeconds = 45;
        /// <summary>
        /// Writes a fixed registry value and then opens the GPS; it returns true whenever neither
        /// call throws.
        /// </summary>
        public bool Initialise()
        {
            Registry.SetValue("HKEY_LOCAL_MACHINE\\Security\\Policies\\Policies", "0000101a", 1);

                GPS.Open();
            
            return true;
        }

        /// <summary>
        /// Calls SIPHelper.SetLocation with fixed arguments, then closes the GPS that Initialise
        /// opened.
        /// </summary>
        public bool DeInitialise()
        {
            SIPHelper.SetLocation(60, 0);
            GPS.Close();
            return true;
        }

        public RFIDType CurrentRFIDType
        {
            get { throw new NotImplementedException(); }
        }

        public PhoneStatus PhoneStatus
        {
            get { throw new NotImplementedException(); }
        }

        public bool RFIDDriverInstalled
        {
            get { throw new NotImplementedException(); }
        }

        private bool _Connected = false;

        public string CurrentRFID
        {
            get;
            set;
        }
        public bool HasError
        {
            get { return false; }
        }

        public string Status
        {
            get { return ""; }
        }

        public string InternalStoragePath
        {
            get { return ""; }
        }

        public string RemovableStoragePath
        {
            get { return ""; }
        }

        public bool HasConnection
        {
            get { return true; }
        }


        #region DeviceID
        private string deviceId = null;

        /// <summary>
        /// Built once and cached in deviceId, so the Api call runs only on the first read.
        /// </summary>
        public string DeviceID
        {
            get
            {
                if (deviceId == null)
                {
                    // 25 is the digit length for Casio ID
                    char[] cDeviceID = new char[25];
                    Api.SysGetDeviceIDCode(cDeviceID);

                    // The buffer is padded with NULs, so this strips the padding: a 15-character ID
                    // in the 25-slot buffer comes out 15 long.
                    deviceId = new string(cDeviceID).Trim('\0');

                    // A trimmed ID under 6 characters is replaced by the fixed fallback name, and
                    // that fallback is cached like a real ID.
                    if (deviceId.Length < 6)
                        deviceId = "IT9000PROTOTYPE";
                }

                return deviceId;
            }
        }
        #endregion

        public string GPSPort
        {
            get { return ""; }
        }

        public int GPSBaudRate
        {
            get { return 0; }
        }

        public bool IsScanning
        {
            get { return false; }
        }

        public bool RFIDScan()
        {
            return false;
        }

        public bool StartRFIDScanner()
        {
            return false;
        }

        public bool StopRFIDScanner()
        {
            return false;
        }

        /// <summary>
        /// Kept between calls: once a network is chosen, later Connect calls reuse it and skip the
        /// settings-file and IMSI lookups.
        /// </summary>
        MobileNetwork mobileNetwork;
        /// <summary>
        /// Set only when the settings file names a network, and never cleared afterwards, so the
        /// IMSI and default branches stay skipped from then on.
        /// </summary>
        bool _ManualConfiguredConnection = false;

        /// <summary>
        /// Tries the cheapest route first: if a link already works, it returns before the WAN
        /// module is powered or any dial-up entry is touched.
        /// </summary>
        public bool Connect()
        {
            // Note LED's are not on or Off. If LED cannot be blinking, it's translated as on
            SetWWANLEDControl(false); // Disable wireless LEDs --> So we can control them
            Api.SysSetLED(2, 512, 2, 2); // Blink GreenLED

            _Connected = ConnectionHelper.TestConnection();
            // The LED is set to its connected state here as well, so the blinking started above
            // always ends before the method returns.
            if (_Connected)
            {
                SetConnectionLEDState(true);
                return true;
            }

            GprsHelper.TurnOnWanModule();

            // The settings file is read only while no network is cached, so edits to it made after
            // a network has been chosen are not picked up.
            if (mobileNetwork == null)
            {
                String manualNetworkName = FileSettings.GetValueOrDefault("NetworkName", "");

                // A non-empty NetworkName turns on manual mode; the other three keys fall back to
                // empty strings when they are absent.
                if (manualNetworkName.Length > 0)
                {
                    _ManualConfiguredConnection = true;
                    String manualApn = FileSettings.GetValueOrDefault("NetworkAccessPointName", "");
                    String manualUN = FileSettings.GetValueOrDefault("NetworkUserName", "");
                    String manualPassword = FileSettings.GetValueOrDefault("NetworkPassword", "");

                    mobileNetwork = new MobileNetwork(manualNetworkName, manualApn, manualUN, manualPassword);
                }
            }

            if (!(_ManualConfiguredConnection))
            {
                if (mobileNetwork == null)
                {
                    string imsi = GprsHelper.GetIMSI();
                    mobileNetwork = MobileNetworkHelper.FindNetworkByIMSI(imsi);
                }

                // Reached when the IMSI lookup finds no match, so dialing always has a network to
                // use.
                if (mobileNetwork == null)
                {
                    mobileNetwork = new MobileNetwork("GPRS", "internet", "web", "web");
                }
            }

            // The dial-up entry is looked up by the network's name and created only when it is
            // missing, so a repeat Connect leaves an existing entry alone.
            bool rasEntryExists = GprsHelper.CheckRasEntryExists(mobileNetwork.Name);
            if (!rasEntryExists)
            {
                GprsHelper.CreateRasEntry(mobileNetwork.Name, mobileNetwork.APN, "*99#");
            }
            GprsHelper.ConnectGprs(mobileNetwork.Name, mobileNetwork.Username, mobileNetwork.Password);

            // The result of this wait becomes both the return value and the Connected flag, and it
            // chooses the final LED state.
            _Connected = ConnectionHelper.WaitForConnection(ConnectTimeoutSeconds);
            SetConnectionLEDState(_Connected);

            return _Connected;
        }

        /// <summary>
        /// Sends state 2 when connected and state 1 otherwise to the same LED, so Connect always
        /// leaves the LED in one of these two states.
        /// </summary>
        private void SetConnectionLEDState(bool connected)
        {
            // Note LED's are not on or Off. If LED cannot be blinking, it's translated as on
            int iState = connected ? 2 : 1;
            Api.SysSetLED(iState, 1, 255, 0); // Set GreenLED state to connected
        }

        // Function used to manually enable (FALSE) or disable(TRUE WLAN yellow LED's)
        private void SetWWANLEDControl(Boolean enabled)
        {
            // The flag is inverted before it reaches the Api: Connect passes false, so the call
            // sends true.
            Api.SysSetLEDState(5, !enabled);
        }

        /// <summary>
        /// Leaves mobileNetwork in place, so the next Connect dials the same network again.
        /// </summary>
        public void Disconnect()
        {
            GprsHelper.DisconnectGprs();
            _Connected = false;
        }

        public bool PhoneEnabled
        {
            get { return false; }
        }

        public void PhoneInitialise()
        {
        }

        public void PhoneClose()
        {
        }

        public void PhoneDial(string number)
        {
        }

        public bool PhoneAnswer()
        {
            return false;
        }

        public bool PhoneHangup()
        {
            return false;
        }

        public void GsmSetMicGain(float gain)
        {
        }

        public void GsmSetSpeakerGain(float gain)
        {
        }

        /// <summary>
        /// Created with the object, so the GPS property returns this same instance for Initialise,
        /// DeInitialise and any caller.
        /// </summary>
        private WM6Gps _gps = new WM6Gps();
        public bool HasGPS
        {
            get { return true; }
        }

        public IGps GPS
        {
            get { return _gps; }
        }

        public bool HasCamera
        {
            get { return true; }
        }

        private CasioPrinter printer = new CasioPrinter();
        public bool HasPrinter
        {
            get { return true; }
        }

        public IPrinter Printer
        {
            get { return printer; }
        }

        public DialogResult ShowKeyboard(Control control, bool isNumeric)
        {
            throw new NotImplementedException();
        }

        public void HideKeyboard()
        {
        }

        /// <summary>
        /// Fills the 480x800 panel that ScreenWidth and ScreenHeight report; false leaves the form
        /// as it is.
        /// </summary>
        public void MakeFullScreen(Form f, bool bEnable)
        {
            if (bEnable)
            {
                f.FormBorderStyle = FormBorderStyle.None;

                f.Location = new System.Drawing.Point(0, 0);
                f.Size = new System.Drawing.Size(480, 800);
            }
        }

        public int ScreenWidth
        {
            get { return 480; }
        }

        public int ScreenHeight
        {
            get { return 800; }
        }

        public void SetScreenBrightness(float b)
        {
        }

        public void SuspendDevice()
        {
        }

        public void ResumeDevice()
        {
        }

        public void SoftReset()
        {
            Api.SysSoftReset();
        }

        public void HardReset()
        {
        }
        #endregion

        #region Methods added via extension methods

        public InputModes GetInputMode()
        {
            // The raw integer is cast to the enum without a range check, so a value with no named
            // member still comes back.
            return (InputModes)Api.SysGetInputMode();
        }

        public void SetInputMode(InputModes InputMode)
        {
            Api.SysSetInputMode((int)InputMode);
        }

        public Boolean AutoPowerOffEnabled
        {
            get
            {
                // True only when the Api returns exactly 1; any other value reads as disabled.
                return (Api.SysGetAPO() == 1);
            }
            set
            {
                if(value)
                    Api.SysEnableAPO();
                else
                    Api.SysDisableAPO();

            }
        }

        #endregion

        #region Methods inherited from Casio

        /// <summary>
        /// Static and returns the Api's integer result unchanged, so it can be called without a
        /// device instance.
        /// </summary>
        public static int SysSetFnKeyOperations(int FnKeyBitFieldSettings)
        {
            return Api.SysSetFnKeyOperation(FnKeyBitFieldSettings);
        }

        public void SetWLANState(Boolean enable)
        {
            DeviceHelper.SetWLANState(enable);
        }

        public Boolean GetWLANState()
        {
            return DeviceHelper.GetWLANState();
        }
        #endregion

        /// <summary>
        /// Holds the result of the last test or wait inside Connect, and false after Disconnect.
        /// </summary>
        public bool Connected { get { return _Connected; } }
    }
}
