/*
 * Adapts a Casio IT800 handheld to the IDevice interface on top of a Casio base class, forwarding
 * the interface's events to that base. Initialise must run first: it writes a registry policy
 * value, turns off auto power-off and opens the GPS, and DeInitialise closes the GPS again.
 * Connect keeps any working link and otherwise brings up GPRS through a RAS entry, updating status
 * LEDs and the _Connected flag. The network chosen on the first dial is cached in mobileNetwork
 * and reused until the object is discarded.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using Calib.SystemLibNet;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Devices.Casio.Common;

using PelmeDor.Mobile.Common.Gps;
using PelmeDor.Mobile.Common.Gps.Microsoft;
using MobileCommon.Network;
using MobileCommon.Phone;
using PelmeDor.Mobile.Common.Printer;
using PelmeDor.Mobile.Common.Network;

using Microsoft.Win32;



namespace PelmeDor.Mobile.Devices.Casio.IT800
{
    /// <summary>
    /// Each IDevice event is implemented explicitly and hands its handlers to the matching base
    /// class event, so handlers added through the interface run when the base raises them.
    /// </summary>
    public class CasioIT800 : DefaultCasioDummyIDeviceImplementation, IDevice
    {

        /// <summary>
        /// This is true only after Connect reports success, and Disconnect clears it.
        /// </summary>
        bool _Connected= false;        
        public DeviceFactory.DeviceType DeviceType { get { return DeviceFactory.DeviceType.CASIO_IT800; } }

        #region IDevice Members
        public bool Initialise()
        {
            // Because an int is passed, Registry.SetValue writes a DWORD value of 1 under the HKLM
            // security policies key.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\Security\Policies\Policies", "0000101a", 1);
            // Auto power-off is off after initialising, and setting AutoPowerOffEnabled to true
            // turns it back on.
            Api.SysDisableAPO();
            // This opens the same WM6Gps instance that GPS returns, and DeInitialise closes it.
            GPS.Open();
            return true;
        }
        public bool DeInitialise()
        {
            GPS.Close();            
            return true;
        }

        event EventHandler IDevice.ScanTrigger
        {
            add { base.ScanTrigger += value; }
            remove { base.ScanTrigger -= value; }
        }

        event EventHandler<RfidArgs> IDevice.RfidStatus
        {
            add { base.RfidStatus += value; }
            remove { base.RfidStatus -= value; }
        }

        event EventHandler IDevice.NetworkConnectionChange
        {
            add { base.NetworkConnectionChange += value; }
            remove { base.NetworkConnectionChange -= value; }
        }

        event EventHandler<MobileCommon.Phone.PhoneStatusChangedEventArgs> IDevice.PhoneStatusChanged
        {
            add { base.PhoneStatusChanged += value; }
            remove { base.PhoneStatusChanged -= value; }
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

        public string CurrentRFID { get; set; }

        public bool HasError { get { return false; } }


        public string Status { get { return ""; } }

        public string InternalStoragePath { get { return ""; } }

        public string RemovableStoragePath { get { return ""; } }

        public bool HasConnection { get { return true; } }

        /// <summary>
        /// The API fills a 50-char buffer, and the NUL padding is trimmed from both ends, so a
        /// 12-char ID comes back as exactly those 12 chars.
        /// </summary>
        public string DeviceID { get { char[] DeviceIDString = new char[50]; Api.SysGetDeviceIDCode(DeviceIDString); return new string(DeviceIDString).Trim('\0'); } }

        public string GPSPort { get { return ""; } }

        public int GPSBaudRate { get { return 0; } }

        public bool IsScanning { get { return false; } }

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

        public bool Connect()
        {
            // Setting the flag first means that with a debugger attached the whole block is
            // skipped and Connect reports true without touching the radio.
            _Connected = true;
            if (!Debugger.IsAttached)
            {
                SetWWANLEDControl(false);
                Api.SysSetLED(2, 512, 2, 2);
                // If a link already works, it is kept and no GPRS dial or RAS setup happens.
                _Connected = ConnectionHelper.TestConnection();
                if (_Connected)
                {
                    SetConnectionLEDState(true);
                    return true;
                }

                // The WAN module is powered on before the IMSI is read.
                GprsHelper.TurnOnWanModule();

                // The IMSI lookup runs only while no network is cached. After the fallback below,
                // mobileNetwork is never null again, so later calls reuse the first choice.
                if (mobileNetwork == null)
                {
                    string sIMSI = GprsHelper.GetIMSI();
               
                    mobileNetwork = MobileNetworkHelper.FindNetworkByIMSI(sIMSI);
                }

                //if we haven't got a valid (recognisable) IMSI or cannot find our network go with a default
                if (mobileNetwork == null)
                    mobileNetwork = new MobileNetwork("GPRS", "internet", "web", "web");         
               
                // The RAS entry is created once per network name and then reused, always with the
                // dial string "*99#".
                if (!GprsHelper.CheckRasEntryExists(mobileNetwork.Name))
                {
                    GprsHelper.CreateRasEntry(mobileNetwork.Name, mobileNetwork.APN, "*99#");
                }

                GprsHelper.ConnectGprs(mobileNetwork.Name, mobileNetwork.Username, mobileNetwork.Password);                

                // The wait result, with 45 passed to WaitForConnection, becomes both the returned
                // value and the LED state.
                _Connected = ConnectionHelper.WaitForConnection(45);
                SetConnectionLEDState(_Connected);
            }
            return _Connected;
        }

        private void SetConnectionLEDState(bool connected)
        {
            // LED 2 signals connected and LED 1 signals not connected, and the other arguments are
            // the same in both cases.
            int ledNumber = (connected ? 2 : 1);

            Api.SysSetLED(ledNumber, 0x01, 0xff, 0x00);    
        }

        private void SetWWANLEDControl(bool enabled)
        {
            // The flag is inverted, so SetWWANLEDControl(false) passes true to SysSetLEDState for
            // LED 5.
            Api.SysSetLEDState(5, !enabled);
        }
        public void Disconnect()
        {
            // The flag is cleared whatever the disconnect does. The RAS entry and cached network
            // stay, so the next Connect dials the same network.
            GprsHelper.DisconnectGprs();            
            _Connected = false;
        }

        public bool PhoneEnabled
        {
            get { return false; }
        }

        public void PhoneInitialise() { }

        public void PhoneClose() { }

        public void PhoneDial(string number)
        {
            return;
        }

        public bool PhoneAnswer()
        {
            return false;
        }

        public bool PhoneHangup()
        {
            return false;
        }

        public void GsmSetMicGain(float gain) { }
        public void GsmSetSpeakerGain(float gain) { }


        /// <summary>
        /// One GPS object is created with the device and lives as long as it does.
        /// </summary>
        WM6Gps _gps = new WM6Gps();

        public bool HasGPS { get { return true; } }

        public IGps GPS { get { return _gps; } }

        public bool HasCamera { get { return true; } }

        public bool HasPrinter { get { return false; } }

        public IPrinter Printer { get { return null; } }

        public DialogResult ShowKeyboard(Control control, bool isNumeric)
        {
            throw new NotImplementedException();
        }

        public void HideKeyboard() { }

        /// <summary>
        /// When enabled, the form is made borderless and sized to the fixed 480 by 640 screen.
        /// </summary>
        public void MakeFullScreen(Form f, bool bEnable)
        {
            // False leaves the form as it is.
            if (bEnable)
            {
                f.FormBorderStyle = FormBorderStyle.None;
                f.Location = new System.Drawing.Point(0, 0);
                // These sizes match ScreenWidth and ScreenHeight.
                f.Size = new System.Drawing.Size(480, 640);
            }
        }

        public int ScreenWidth { get { return 480; } }

        public int ScreenHeight { get { return 640; } }

        public void SetScreenBrightness(float b) { }

        public void SuspendDevice() { }

        public void ResumeDevice() { }

        public void SoftReset()
        {
            Api.SysSoftReset();
        }

        public void HardReset() { }

        public InputModes GetInputMode()
        {
            // The API's int is cast straight to InputModes, and SetInputMode casts back, so values
            // pass through unchanged both ways.
            return (InputModes)Api.SysGetInputMode();
        }

        public void SetInputMode(InputModes InputMode)
        {
            Api.SysSetInputMode((int)InputMode);
        }

        public bool AutoPowerOffEnabled
        {
            get
            {
                // Only an API result of exactly 1 counts as enabled, and any other value reads as
                // false.
                if (Api.SysGetAPO() == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value == true)
                {
                    Api.SysEnableAPO();
                }
                else
                {
                    Api.SysDisableAPO();
                }
            }
        }


        public void SetWLANState(bool enable)
        {
            // WLAN control is handed to DeviceHelper, and this class keeps no WLAN state of its
            // own.
            DeviceHelper.SetWLANState(enable);
         }

        public bool GetWLANState()
        {
            return DeviceHelper.GetWLANState();
        }

        public bool Connected
        {
            get { return _Connected; }
        }

        /// <summary>
        /// This is null until the first Connect that gets past the connection test, and is then set
        /// from the IMSI lookup or the "GPRS" default.
        /// </summary>
        MobileNetwork mobileNetwork;

        #endregion
    }
}
