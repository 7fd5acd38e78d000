/*
 * Maps the model code reported by the Calib system library to a DeviceFactory device type, and
 * wraps the library's WLAN power calls; each method is static and makes a single library call.
 */
using PelmeDor.Mobile.Common.Device;

namespace PelmeDor.Mobile.Devices.Casio.Common
{
    public class DeviceHelper
    {
        /// <summary> 
        /// Return the current device
        /// </summary>
        public static DeviceFactory.DeviceType GetDeviceType()
        {
			int Model = 0, Country = 0, Language = 0;
			Calib.SystemLibNet.Api.SysGetModelName(ref Model, ref Country, ref Language);
			// Model codes 10 and 11 both give CASIO_DTX30, and any code not listed falls through
			// to UNKNOWN.
			switch(Model)
			{
				case 4:
					return DeviceFactory.DeviceType.CASIO_DT700;
				case 10:
					return DeviceFactory.DeviceType.CASIO_DTX30;
				case 11:
					return DeviceFactory.DeviceType.CASIO_DTX30;
				case 13:
					return DeviceFactory.DeviceType.CASIO_IT800;
				case 20:
					return DeviceFactory.DeviceType.CASIO_iDTRON;
				case 22:
					return DeviceFactory.DeviceType.CASIO_ITX30;

			}
            return DeviceFactory.DeviceType.UNKNOWN;
        }
        
        public static void SetWLANState(bool enable)
        {
			if(enable)
				Calib.SystemLibNet.Api.SysEnableWLAN();
			else
				Calib.SystemLibNet.Api.SysDisableWLAN();
        }
        
        public static bool GetWLANState()
        {
        	int ret = Calib.SystemLibNet.Api.SysGetWLAN();
			// Only a return of -1 counts as on; 0 and every other value report false.
			if(ret == -1)
				return true;
        	else
				return false;
        }

    }
    
   
}
