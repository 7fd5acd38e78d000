using System;
using PelmeDor.Mobile.Common.Device;
using MobileCommon.Phone;

namespace PelmeDor.Mobile.Devices.Casio.Common
{
    /// <summary>
    /// Base of the IT800 and G500 drivers: the four IDevice events, which the drivers hand on
    /// through base.X. Nothing raises them.
    /// </summary>
    public class DefaultCasioDummyIDeviceImplementation
    {
        public event EventHandler ScanTrigger;

        public event EventHandler NetworkConnectionChange;

        public event EventHandler<RfidArgs> RfidStatus;

        public event EventHandler<PhoneStatusChangedEventArgs> PhoneStatusChanged;
    }
}
