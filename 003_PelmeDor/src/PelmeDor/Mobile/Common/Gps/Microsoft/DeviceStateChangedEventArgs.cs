namespace PelmeDor.Mobile.Common.Gps.Microsoft
{
	using System;

	/// <summary>
	/// The event arguments for the DeviceStateChanged event.
	/// </summary>
	public class DeviceStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Set once in the constructor and read-only afterwards, so handlers all see the same
		/// state.
		/// </summary>
		private GpsDeviceState deviceState;

		/// <summary>
		/// Initializes a new instance of the DeviceStateChangedEventArgs class.
		/// </summary>
		/// <param name="deviceState">The state of the device.</param>
		public DeviceStateChangedEventArgs(GpsDeviceState deviceState)
		{
			this.deviceState = deviceState;
		}

		/// <summary>
		/// The state of the device.
		/// </summary>
		public GpsDeviceState DeviceState
		{
			get 
			{
				return this.deviceState;
			}
		}
	}
}
