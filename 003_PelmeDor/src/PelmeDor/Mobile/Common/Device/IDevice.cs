/*
 * Declares what the common code needs from a hand-held terminal: start-up and shutdown, storage
 * paths and identity, an on-screen keyboard, RFID scanning, the network connection, phone calls,
 * GPS, camera and printer, screen and power control, input mode and WLAN switching. Shared code
 * reaches the active implementation through DeviceInfo.CurrentDevice. Scan triggers, network
 * changes, RFID status and phone status reach callers through the events.
 */
using System;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Gps;
using PelmeDor.Mobile.Common.Printer;

namespace PelmeDor.Mobile.Common.Device
{
    /// <summary>
    /// One hand-held terminal: DefaultDevice, or a driver that DeviceFactory loads by name.
    /// </summary>
    public interface IDevice
    {
        bool Initialise();
        bool DeInitialise();
        DeviceFactory.DeviceType DeviceType { get; }

        string InternalStoragePath { get; }
        string RemovableStoragePath { get; }
        string DeviceID { get; }
        string GPSPort { get; }
        int GPSBaudRate { get; }

        DialogResult ShowKeyboard(Control control, bool isNumeric);
        void HideKeyboard();

        event EventHandler ScanTrigger;
        event EventHandler NetworkConnectionChange;
        event EventHandler<RfidArgs> RfidStatus;
        event EventHandler<MobileCommon.Phone.PhoneStatusChangedEventArgs> PhoneStatusChanged;

        #region RFID
        RFIDType CurrentRFIDType { get; }
        bool RFIDDriverInstalled { get; }
        bool IsScanning { get; }
        string CurrentRFID { get; set; }
        bool RFIDScan();
        bool StartRFIDScanner();
        bool StopRFIDScanner();
        #endregion

        #region Network
        bool HasError { get; }
        string Status { get; }
        /// <summary>
        /// ApplicationContext.Connected reads this member, not Connected below, and counts a
        /// missing current device as not connected.
        /// </summary>
        bool HasConnection { get; }
        bool Connect();
        void Disconnect();
        bool Connected { get; }
        #endregion

        #region Phone
        MobileCommon.Phone.PhoneStatus PhoneStatus { get; }
        bool PhoneEnabled { get; }
        void PhoneInitialise();
        void PhoneClose();
        void PhoneDial(string number);
        bool PhoneAnswer();
        bool PhoneHangup();
        void GsmSetMicGain(float gain);
        void GsmSetSpeakerGain(float gain);
        #endregion

        #region Hardware
        bool HasGPS { get; }
        IGps GPS { get; }
        bool HasCamera { get; }
        bool HasPrinter { get; }
        IPrinter Printer { get; }
        #endregion

        #region Screen
        /// <summary>
        /// Each utility form calls this from its Load handler with true, so it opens full screen.
        /// </summary>
        void MakeFullScreen(Form f, bool bEnable);
        int ScreenWidth { get; }
        int ScreenHeight { get; }
        void SetScreenBrightness(float b);
        #endregion

        #region Power
        void SuspendDevice();
        void ResumeDevice();
        void SoftReset();
        void HardReset();
        bool AutoPowerOffEnabled { get; set; }
        #endregion

        InputModes GetInputMode();
        void SetInputMode(InputModes InputMode);
        void SetWLANState(bool enable);
        bool GetWLANState();
    }

    public class RfidArgs : EventArgs
    {
    }

    /// <summary>
    /// UNKNOWN is the only named value of this type.
    /// </summary>
    public enum RFIDType
    {
        UNKNOWN
    }

    /// <summary>
    /// Keyboard input mode; the drivers pass the device's own numbers through as these values.
    /// </summary>
    public enum InputModes
    {
        INPUT_NORMAL
    }
}
