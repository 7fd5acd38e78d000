/*
 * Implements IDevice as a device with no hardware: most members return a fixed value or do
 * nothing. The constructor attaches the class's own handlers to its five events, and Dispose
 * detaches the same handlers, so the two must be kept in step when an event is added. Only
 * CurrentRFID holds state that callers can change. GPS and Printer are null, and their matching
 * Has flags are false.
 */
namespace PelmeDor.Mobile.Common.Device
{
    using PelmeDor.Mobile.Common.Gps;
    using PelmeDor.Mobile.Common.Printer;
    using System;
    using System.Windows.Forms;

    public class DefaultDevice : IDevice, IDisposable
    {
        /// <summary>
        /// CurrentRFID returns this value until a caller assigns a new one; nothing in this class
        /// changes it, including RFIDScan.
        /// </summary>
        private string _currentRFID = "00400000040ABCDE";

        /// <summary>
        /// Each handler is attached with a new delegate. Dispose removes them with equal delegates
        /// (same target and method), and C# event removal matches on that equality, so exactly
        /// these subscriptions are removed.
        /// </summary>
        public DefaultDevice()
        {
            this.ScanTrigger += new EventHandler(this.DefaultDevice_ScanTrigger);
            this.NetworkConnectionChange += new EventHandler(this.DefaultDevice_NetworkConnectionChange);
            this.PhoneStatusChanged += new EventHandler<MobileCommon.Phone.PhoneStatusChangedEventArgs>(this.DefaultDevice_PhoneStatusChanged);
            this.RfidStatus += new EventHandler<RfidArgs>(this.DefaultDevice_RfidStatus);
            this.IncomingCall += new EventHandler(this.DefaultDevice_IncomingCall);
        }

        private void DefaultDevice_IncomingCall(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        private void DefaultDevice_RfidStatus(object sender, RfidArgs e)
        {
            throw new NotImplementedException();
        }

        private void DefaultDevice_PhoneStatusChanged(object sender, MobileCommon.Phone.PhoneStatusChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private void DefaultDevice_NetworkConnectionChange(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        private void DefaultDevice_ScanTrigger(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only detaches the handlers added in the constructor, since there is no other resource.
        /// Calling it twice is harmless, because removing a handler that is not attached does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            this.ScanTrigger -= new EventHandler(this.DefaultDevice_ScanTrigger);
            this.NetworkConnectionChange -= new EventHandler(this.DefaultDevice_NetworkConnectionChange);
            this.PhoneStatusChanged -= new EventHandler<MobileCommon.Phone.PhoneStatusChangedEventArgs>(this.DefaultDevice_PhoneStatusChanged);
            this.RfidStatus -= new EventHandler<RfidArgs>(this.DefaultDevice_RfidStatus);
            this.IncomingCall -= new EventHandler(this.DefaultDevice_IncomingCall);
        }

        /// <summary>
        /// Reports success because there is nothing to set up; DeInitialise does the same.
        /// </summary>
        public bool Initialise()
        {
            return true;
        }

        public bool DeInitialise()
        {
            return true;
        }

        public DeviceFactory.DeviceType DeviceType
        {
            get { return DeviceFactory.DeviceType.DEFAULT_DEVICE; }
        }

        public string InternalStoragePath
        {
            get { return ""; }
        }

        public string RemovableStoragePath
        {
            get { return ""; }
        }

        public string DeviceID
        {
            get { return "";}
        }

        public string GPSPort
        {
            get { return ""; }
        }

        public int GPSBaudRate
        {
            get { return 0; }
        }

        /// <summary>
        /// Shows no keyboard and returns Cancel at once, so a caller that treats OK as accepted
        /// input sees the entry as abandoned.
        /// </summary>
        public DialogResult ShowKeyboard(Control control, bool isNumeric)
        {
            return DialogResult.Cancel;
        }

        public void HideKeyboard()
        {
        }

        public RFIDType CurrentRFIDType
        {
            get { return RFIDType.UNKNOWN; }
        }

        public event EventHandler ScanTrigger;

        public event EventHandler NetworkConnectionChange;

        public event EventHandler<RfidArgs> RfidStatus;

        public event EventHandler IncomingCall;

        #region Phone

        /// <summary>
        /// Never assigned in this class, so it always reads as the default value of the PhoneStatus
        /// enum.
        /// </summary>
        public MobileCommon.Phone.PhoneStatus PhoneStatus
        {
            get;
            private set;
        }

        public event EventHandler<MobileCommon.Phone.PhoneStatusChangedEventArgs> PhoneStatusChanged;

        #endregion
        #region RFID

        /// <summary>
        /// The RFID members describe a working, idle scanner: the driver is present and nothing is
        /// scanning. Start, stop and scan all return true without changing CurrentRFID.
        /// </summary>
        public bool RFIDDriverInstalled
        {
            get { return true; }
        }

        public bool IsScanning
        {
            get { return false; }
        }

        public string CurrentRFID
        {
            get
            {
                return _currentRFID;
            }
            set
            {
                _currentRFID = value;
            }
        }

        #endregion

        #region Network

        /// <summary>
        /// Network state is fixed as connected and error-free, with an empty status. Connect
        /// returns true and Disconnect does nothing, so HasConnection stays true either way.
        /// </summary>
        public bool HasError
        {
            get { return false; }
        }

        public string Status
        {
            get { return ""; }
        }

        public bool HasConnection
        {
            get { return true; }
        }

        public bool RFIDScan()
        {
            return true;
        }

        #endregion

        public bool StartRFIDScanner()
        {
            return true;
        }

        public bool StopRFIDScanner()
        {
            return true;
        }

        #region Network

        public bool Connect()
        {
            return true;
        }

        public void Disconnect()
        {
        }

        #endregion 

        #region Phone methods

        /// <summary>
        /// PhoneEnabled is false and the phone methods do nothing. PhoneAnswer and PhoneHangup
        /// return false to report that no call was handled.
        /// </summary>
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

        #endregion

        #region GPS

        /// <summary>
        /// HasGPS is false and GPS returns null, so code that reads GPS members must check one of
        /// them first or it throws NullReferenceException.
        /// </summary>
        public bool HasGPS
        {
            get { return false; }
        }

        public IGps GPS
        {
            get { return null; }
        }

        #endregion

        #region Camera/Image

        public bool HasCamera
        {
            get { return false; }
        }

        #endregion

        #region Printer

        /// <summary>
        /// Same pattern as GPS: HasPrinter is false and Printer is null.
        /// </summary>
        public bool HasPrinter
        {
            get { return false; }
        }

        public IPrinter Printer
        {
            get { return null; }
        }

        #endregion

        #region Device Utility Methods

        public void MakeFullScreen(Form f, bool bEnable)
        {            
        }

        /// <summary>
        /// Reports a fixed 240 by 360 pixels whatever the real display is; the width matches the
        /// 240-pixel client width that frmUtilities is laid out for.
        /// </summary>
        public int ScreenWidth
        {
            get { return 240; }
        }

        public int ScreenHeight
        {
            get { return 360; }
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
        }

        public void HardReset()
        {
        }

        /// <summary>
        /// Always returns INPUT_NORMAL, and SetInputMode ignores its argument, so a mode set by a
        /// caller is never read back.
        /// </summary>
        public InputModes GetInputMode()
        {
            return InputModes.INPUT_NORMAL;
        }

        public void SetInputMode(InputModes InputMode)
        {
        }

        public bool AutoPowerOffEnabled
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void SetWLANState(bool enable)
        {
            throw new NotImplementedException();
        }

        public bool GetWLANState()
        {
            throw new NotImplementedException();
        }

        public bool Connected
        {
            get { throw new NotImplementedException(); }
        }

        #endregion
    }
}
