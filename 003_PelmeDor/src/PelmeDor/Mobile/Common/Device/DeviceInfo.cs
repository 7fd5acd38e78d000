/*
 * Holds the program's current device object and wraps OpenNETCF calls for OS version checks,
 * device identifiers and power actions.
 */
using System;
using OpenNETCF;
using OpenNETCF.WindowsCE;

namespace PelmeDor.Mobile.Common.Device
{
	public static class DeviceInfo
	{
        /// <summary>
        /// Set by DeviceFactory.GetDevice and null until then.
        /// </summary>
        public static IDevice CurrentDevice;

        /// <summary>
        /// Determines whether this device is running Windows CE.
        /// </summary>
		public static bool IsWindowsCE 
		{ 
			get 
			{
				// Windows CE below version 5.2 counts as plain CE and 5.2 or above as Windows
				// Mobile, so on a CE platform exactly one of the two properties is true; elsewhere
				// both are false.
				return Environment2.OSVersion.Platform == PlatformID.WinCE && Environment2.OSVersion.Version < new Version(5, 2);
			}
		}

        /// <summary>
        /// Determines whether this device is running Windows Mobile.
        /// </summary>
        public static bool IsWindowsMobile
        {
            get
            {
                return Environment2.OSVersion.Platform == PlatformID.WinCE && Environment2.OSVersion.Version >= new Version(5, 2);
            }
        }

        public static string GetDeviceGuid()
        {
            return DeviceManagement.GetDeviceGuid().ToString();
        }

        public static string GetDeviceId()
        {
            return DeviceManagement.GetDeviceID();
        }
        
        public static void Suspend()
        {
            PowerManagement.Suspend();
        }

	    /// <summary>
	    /// Any failure of the reset is swallowed, as in HardReset, while Suspend lets exceptions
	    /// through.
	    /// </summary>
	    public static void SoftReset()
	    {
	        try
	        {
	            PowerManagement.SoftReset();
	        }
	        catch
	        {
	        }
	    }

	    public static void HardReset()
	    {
	        try
	        {
	            PowerManagement.HardReset();
	        }
	        catch{}
	    }
	}
}
