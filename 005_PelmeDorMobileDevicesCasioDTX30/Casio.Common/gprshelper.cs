/*
 * Powers the WAN module and manages RAS dial-up for a GPRS link through the Calib WAN library and
 * coredll RAS calls. A connection follows the order shown in Test: power the module on, create the
 * phonebook entry, dial it, hang up, then power off. ConnectGprs stores the RAS handle in a static
 * field that DisconnectGprs later reads and clears, so only one connection is tracked at a time.
 * UnlockSim and GetIMSI work on the SIM separately from that sequence.
 */
using System;
using Calib.WANGPRSLibNet;
using Calib.WANGPRSLibNet.Def;
using System.Runtime.InteropServices;
using System.IO.Ports;
using MobileCommon.Network;
using PelmeDor.Mobile.Common;

namespace PelmeDor.Mobile.Devices.Casio.Common
{
	public class GprsHelper
	{
		/// <summary>
		/// Handle of the current RAS connection, where IntPtr.Zero means none is tracked.
		/// ConnectGprs writes it, and only a fully successful DisconnectGprs resets it.
		/// </summary>
		private static IntPtr g_hRasConn = IntPtr.Zero;
		
		/* RAS specific error code */
		private const int ERROR_ALREADY_EXISTS = 183;
		private const int ERROR_INVALID_NAME = 0x7B;
		private const int ERROR_SUCCESS = 0;
		
		/// <summary>
		/// Both RAS imports are called with IntPtr.Zero as the phonebook, which selects the default
		/// phonebook.
		/// </summary>
		[DllImport("coredll.dll")]
		static extern int RasValidateEntryName(IntPtr lpszPhonebook, string lpszEntry);
		[DllImport("coredll.dll")]
		static extern int RasDeleteEntry(IntPtr lpszPhonebook, string lpszEntry);
	
		public static void Test()
		{
			/*
			*	Turn on Wan module.
			*/
			TurnOnWanModule();
			
			/* Setup the connection */
			CreateRasEntry("GPRS", "internet", "*99***1#");
			
			/* Do the connection setup. */
			ConnectGprs("GPRS", "web", "web");
			
			/* Disconnect the GPRS. */
			DisconnectGprs();
			
			
			/*
			*	Turn off Wan module.
			*/
			TurnOffWanModule();
			return;
		}
		
		public static bool TurnOnWanModule()
		{
			// A return of 0 means success; the code is turned into text only for the log message.
			int ret = Api.WanSetPowerStatus(PowerStatus.PoweringOn);
			
			Log("TurnOnWanModule - " + GetWanErrorAsString(ret));
			
			if(ret == 0)
				return true;
				
			return false;
		}
		
		public static bool TurnOffWanModule()
		{
			int ret = Api.WanSetPowerStatus(PowerStatus.PoweringOff);
						
			Log("TurnOffWanModule - " + GetWanErrorAsString(ret));
			
			if(ret == 0)
				return true;
				
			return false;
		}
			
		public static bool UnlockSim(string pin)
		{
			bool	nRet = false;
			IntPtr	hAPI = IntPtr.Zero;
			SimLockStatus psLStatus = SimLockStatus.SIM_UNLOCK;

			// Each step runs only if the previous one returned 0, and any non-zero return leaves
			// the result false.
			if (Api.WanSimInitialize(out hAPI) != 0)
			{
				nRet = false;
			}
			else if (Api.WanSimGetPhoneLockedState(hAPI, out psLStatus) != 0)
			{
				nRet = false;
			}
			else if (psLStatus == SimLockStatus.SIM_LOCK)
			{
				if (Api.WanSimUnlockPhone(hAPI, pin, "") != 0)
				{
					nRet = false;
				}
				else
				{
					nRet = true;
				}
			}
			else if (psLStatus == SimLockStatus.SIM_UNLOCK)
			{
				nRet = true;
			}
			else
			{
				nRet = false;
			}

			// Once initialisation has produced a handle, it is released on every path, including
			// when a later step failed.
			if (hAPI != IntPtr.Zero)
			{
				Api.WanSimDeinitialize(hAPI);
			}
			return nRet;
		}

		/// <summary>
		/// True when RasValidateEntryName reports that an entry of this name already exists.
		/// </summary>
		public static bool CheckRasEntryExists(string rasEntryName)
		{
			return RasValidateEntryName(IntPtr.Zero, rasEntryName) == ERROR_ALREADY_EXISTS;
		}

		/// <summary>
		/// Reads the SIM's IMSI on the WAN module's AT port (setting ModemPort); empty when it
		/// cannot be read.
		/// </summary>
		public static string GetIMSI()
		{
			try
			{
				ATModem modem = new ATModem(new SerialPort(ATModem.GetPortName(FileSettings.Get("ModemPort"))));
				try { return modem.GetIMSI(); }
				finally { modem.Close(); }
			}
			catch
			{
				return "";
			}
		}

		public static bool CreateRasEntry(string rasEntryName, string apn, string telephone)
		{
			bool nRet = false;
			int retCode = 0;
			
			// RasValidateEntryName returns 0 when the name is free. An existing entry is deleted
			// so that it can be re-created, and an invalid name stops here. Any other non-zero
			// code is not handled and falls through to creation.
			if ((retCode = RasValidateEntryName(IntPtr.Zero, rasEntryName)) != ERROR_SUCCESS)
			{
				if (retCode == ERROR_ALREADY_EXISTS)
				{
					Log("RAS Entry already exists. - It will be deleted and re-created.");
					// delete the existing one.
					if ((retCode = RasDeleteEntry(IntPtr.Zero, rasEntryName)) != ERROR_SUCCESS)
					{
						Log("Error deleting RAS entry - " + GetWanErrorAsString(retCode));
						return nRet;
					}
					Log("RAS entry deleted.");
				}
				else if (retCode == ERROR_INVALID_NAME)
				{
					Log("Invalid RAS entry name.");
					return nRet;
				}
				
			}
			else
			{
				Log("RAS entry does not exist.");
			}
			
			// Create the RAS entry.
			if ((retCode = Api.WanSetRasSetting(rasEntryName, telephone, apn)) == 0)
			{
				nRet = true;
			}
			return nRet;
		}
		
		
		public static bool ConnectGprs(string rasEntryName, string userName, string password)
		{
			bool nRet = false;
			int pnExtendedInfo = 0;
			RasDialParams dialParams = new RasDialParams(rasEntryName);
			dialParams.UserName = userName;
			dialParams.Password = password;

			// Success needs both a return of 0 and zero extended info; if either check fails, the
			// result is false.
			if (Api.WanRasConnect(out pnExtendedInfo, dialParams, RasDialNotifierType.WINDOW_MSG, IntPtr.Zero, out g_hRasConn) == 0)
			{
				if (pnExtendedInfo != 0)
				{
					nRet = false;
				}
				else
				{
					nRet = true;
				}
			}
			else
			{
				nRet = false;
			}

			return nRet;
		}
		
		public static bool DisconnectGprs()
		{
			if (g_hRasConn == IntPtr.Zero)
			{
				return false;
			}

			bool nRet;
			int pnExtendedInfo = 0;
			// The handle is cleared only when both checks pass, so a later call after a failed
			// disconnect retries with the same handle.
			if (Api.WanRasDisconnect(out pnExtendedInfo, g_hRasConn) == 0)
			{
				if (pnExtendedInfo != 0)
				{
					nRet = false;
				}
				else
				{
					g_hRasConn = IntPtr.Zero;
					nRet = true;
				}
			}
			else
			{
				nRet = false;
			}

			return nRet;
		}
		
		#region misc
		static void Log(string message)
		{
		}

		static string GetWanErrorAsString(int returnCode)
		{
			// Turns a WAN library return code into a name for log messages; codes not listed give
			// a fixed placeholder text.
			switch (returnCode)
			{
				case -286331154:
					return "NOT_IMPLEMENT";
				case 0:
					return "SUCCESS";
				case 1:
					return "BUFFER_ERROR 1";
				case 2:
					return "BADPARAM";
				case 3:
					return "BUFFER_ERROR 3";
				case 4:
					return "BUSY";
				case 5:
					return "FAIL";
				case 6:
					return "ILLEGAL_HANDLE";
				case 7:
					return "INCORRECT_PASSWORD";
				case 8:
					return "MODULE_NOT_READY";
				case 9:
					return "MORE_OPERATOR";
				case 10:
					return "NOMAIL";
				case 11:
					return "NOSIM";
				case 12:
					return "OPERATION_NOT_ALLOW";
				case 13:
					return "NO_OPERATOR";
				case 14:
					return "NETWORK_NOT_AVAILABLE";
				default:
					return "* unknown return value *";
			}
		}
		#endregion
	}
}
