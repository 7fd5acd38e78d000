/*
 * Implements IDevice for the Casio DTX30 on top of the Calib system library, GprsHelper and
 * DeviceHelper. Connect first checks for an existing connection; failing that, it rebuilds the
 * GPRS dial-up entry, powers the WAN module, dials and waits for the link, setting the connection
 * LED along the way. Disconnect hangs up, powers the module off and hands LED control back. The
 * outcome of the last attempt is kept in a field that Connected reports. The phone, GPS and
 * printer members report that those features are absent.
 */
using System;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Network;
using PelmeDor.Mobile.Common.Gps;
using PelmeDor.Mobile.Common.Printer;
using MobileCommon.Phone;
using PelmeDor.Mobile.Devices.Casio.Common;

namespace PelmeDor.Mobile.Devices.CasioDTX30
{
	public class CasioDTX30 : IDevice
	{

		/// <summary>
		/// Set by Connect from the test or wait result, and cleared by Disconnect.
		/// </summary>
		bool _Connected = false;
		
		public PelmeDor.Mobile.Common.Device.DeviceFactory.DeviceType DeviceType {
			get { return DeviceFactory.DeviceType.CASIO_DTX30; }
		}
		
		
		public bool Initialise()
		{
			// make sure WLAN is powered up
			int ret = Calib.SystemLibNet.Api.SysGetWLAN();
			// SysGetWLAN returning 0 is taken as powered off; any other value leaves WLAN alone,
			// and the method returns true either way.
			if (ret == 0)
			{
				Calib.SystemLibNet.Api.SysEnableWLAN();
			}
			
			return true;
		}
		
		public bool DeInitialise ()
		{
			return true;
		}

		#region IDevice implementation
		public RFIDType CurrentRFIDType {
			get { throw new NotImplementedException (); }
		}

		public event EventHandler ScanTrigger;

		public event EventHandler<RfidArgs> RfidStatus;

		public event EventHandler NetworkConnectionChange;

		public bool RFIDDriverInstalled {
			get { throw new NotImplementedException (); }
		}

		public string CurrentRFID {
			get { throw new NotImplementedException (); }
			set { throw new NotImplementedException (); }
		}

		public bool HasError {
			get { throw new NotImplementedException (); }
		}

		public string Status {
			get { throw new NotImplementedException (); }
		}

		public PhoneStatus PhoneStatus {
			get { return PhoneStatus.Unknown; }
		}

		public event EventHandler<PhoneStatusChangedEventArgs> PhoneStatusChanged;

		public string InternalStoragePath {
			get { return "FlashDisk"; }
		}
		public string RemovableStoragePath {
			get { return "SD Card"; }
		}

		public bool HasConnection {
			get { throw new NotImplementedException (); }
		}

		public string DeviceID {
			get {
				// The library fills a 50-char buffer whose unused tail stays NUL, and Trim removes
				// those NULs, so "A1B2" followed by 46 NULs comes back as "A1B2".
				char [] chLista = new char [50];	 
				Calib.SystemLibNet.Api.SysGetDeviceIDCode(chLista);
				string szSerial = new string(chLista);
				return szSerial.Trim(char.MinValue);
			}
		}

		public string GPSPort {
			get { throw new NotImplementedException (); }
		}

		public int GPSBaudRate {
			get { throw new NotImplementedException (); }
		}

		public bool	IsScanning {
			get { throw new NotImplementedException (); }
		}

		public bool RFIDScan ()
		{
			throw new NotImplementedException ();
		}

		public bool StartRFIDScanner ()
		{
			throw new NotImplementedException ();
		}

		public bool StopRFIDScanner ()
		{
			throw new NotImplementedException ();
		}

		public bool Connect()
		{
			// Takes LED control away from the WWAN subsystem before the LED calls below;
			// Disconnect gives it back.
			SetWWANLEDControl(false);

			// set connection LED - trying to connect
			Calib.SystemLibNet.Api.SysSetLED(2, 512, 2, 2);
			
			// Returns early with a green LED when this test finds a connection.
			_Connected = ConnectionHelper.TestConnection();
			
			if(_Connected)
			{
				// turn connection LED to green
				SetConnectionLEDState(true);
				
				return true;
			}
			
			//
			// set up connection profile to GPRS
			//
			OpenNETCF.Net.RasEntry entry = OpenNETCF.Net.Ras.Entries["GPRS"];
			
			if(entry == null)
			{
				GprsHelper.CreateRasEntry("GPRS", "internet", "*99***1#");
			}
			else
			{
				entry.Hangup();
				
				// hangup can take a while
				GprsHelper.TurnOffWanModule();
			}
			
			//
			// connect via GPRS
			//
			
			GprsHelper.TurnOnWanModule();
			// The return values of the power-on and the dial are ignored; the outcome is judged
			// only by WaitForConnection.
			GprsHelper.ConnectGprs("GPRS", "web", "web");
			
			// Waits for up to 45 seconds; the result decides both the return value and the
			// LED colour.
			_Connected = ConnectionHelper.WaitForConnection(45);
			
			// turn connection LED to green when connected, red otherwise
			SetConnectionLEDState(_Connected);
			
			return _Connected;
		}
		private void SetConnectionLEDState(bool connected)
		{
			// The LED colour is chosen by ID, and the remaining arguments are the same for both
			// colours.
			int ledID = connected ? 2 : 1;  // ID 1 - red, 2 - green
			Calib.SystemLibNet.Api.SysSetLED(ledID, 1, 255, 0);
		}

		/// <summary>
		/// Set this to false while we are in WWAN so that the application can control the
		/// connection LED. Set it back to true once WWAN has been switched off.
		/// </summary>
		/// <param name="enabled"></param>
		private void SetWWANLEDControl(bool enabled)
		{
			// The library flag is the inverse of enabled, so Connect's false passes true and
			// Disconnect's true passes false.
			Calib.SystemLibNet.Api.SysSetLEDState(5, !enabled);
		}

		public void Disconnect()
		{
			// DisconnectGprs returns false without calling the library when no handle is tracked,
			// so the module is powered off in every case.
			GprsHelper.DisconnectGprs();
			GprsHelper.TurnOffWanModule();
			_Connected = false;
			
			SetWWANLEDControl(true);
		}

		public bool PhoneEnabled {
			get { return false; }
		}

		public void PhoneInitialise ()
		{
		}

		public void PhoneClose ()
		{
		}

		public void PhoneDial (string number)
		{
		}

		public bool PhoneAnswer ()
		{
			return false;
		}

		public bool PhoneHangup ()
		{
			return false;
		}

		public void GsmSetMicGain (float gain)
		{
		}

		public void GsmSetSpeakerGain (float gain)
		{
		}
		public bool HasGPS {
			get { return false; }
		}

		public PelmeDor.Mobile.Common.Gps.IGps GPS {
			get { return null; }
		}

		public bool HasCamera {
			get { return true; }
		}

		public bool HasPrinter {
			get { return false; }
		}

		public PelmeDor.Mobile.Common.Printer.IPrinter Printer {
			get { return null; }
		}

		public DialogResult ShowKeyboard (Control control, bool isNumeric)
		{
			throw new NotImplementedException ();
		}

		public void HideKeyboard ()
		{
			throw new NotImplementedException ();
		}

		public void MakeFullScreen (Form f, bool bEnable)
		{
			// Enabling hides the task bar and, for a non-null form, stretches the form to the
			// screen. Disabling only restores the task bar and leaves the form's size as it is.
			if(bEnable)
			{
				WinAPI.HideTaskBar();
				if(f != null)
				{
					WinAPI.MoveToFullScreen(f);
				}
			}
			else
			{
				WinAPI.ShowTaskBar();
			}

			return;
		}

		/// <summary>
		/// These are fixed values, not read from the display.
		/// </summary>
		public int ScreenWidth {
			get { return 240; }
		}

		public int ScreenHeight {
			get { return 320; }
		}

		public void SetScreenBrightness (float b)
		{
		}

		public void SuspendDevice ()
		{
			throw new NotImplementedException ();
		}

		public void ResumeDevice ()
		{
			throw new NotImplementedException ();
		}

		public void SoftReset()
		{
			Calib.SystemLibNet.Api.SysSoftReset();
		}

		public void HardReset ()
		{
			throw new NotImplementedException ();
		}

		public InputModes GetInputMode ()
		{
			// The library's integer is cast straight to InputModes, so values outside the enum
			// pass through unchanged.
			return (InputModes)Calib.SystemLibNet.Api.SysGetInputMode();
		}

		public void SetInputMode (InputModes InputMode)
		{
			Calib.SystemLibNet.Api.SysSetInputMode((int)InputMode);
		}
		
		public bool AutoPowerOffEnabled {
			
			get
			{
				// Only a return of 1 reports enabled; every other value gives false.
				int apo = Calib.SystemLibNet.Api.SysGetAPO();
				
				if(apo != 1)	// apo supported and enabled
					return false;
				
				return true;
			}
			
			set
			{
				if(value)
					Calib.SystemLibNet.Api.SysEnableAPO();
				else
					Calib.SystemLibNet.Api.SysDisableAPO();
			}
		}

		public void SetWLANState(bool enable)
		{
			DeviceHelper.SetWLANState(enable);
		}
		
		public bool GetWLANState()
		{
			return DeviceHelper.GetWLANState();
		}

		public bool Connected {
			get { 
				return _Connected;
			}
		}
		#endregion

	}
}
