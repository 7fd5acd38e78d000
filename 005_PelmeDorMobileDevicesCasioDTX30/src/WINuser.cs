namespace PelmeDor.Mobile.Devices.CasioDTX30
{
	//******************************************************
	//				WINUSER
	//******************************************************
	/// <summary>
	/// Contains constants used with the coredll.dll window and system metrics calls
	/// </summary>
	internal class WINUSER
	{
		#region ShowWindow
		/// <summary>
		/// Values passed to ShowWindow as nCmdShow.
		/// </summary>
		public const int SW_HIDE                     = 0;
		public const int SW_SHOW                     = 5;
		public const int SW_SHOWNA                   = 8;
		public const int SW_SHOWNORMAL               = 1;
		#endregion
		
		#region GetSystemMetrics
		/// <summary>
		/// Indices passed to GetSystemMetrics: screen width, screen height, caption bar height.
		/// </summary>
		public const int SM_CXSCREEN = 0;
		public const int SM_CYSCREEN = 1;
		public const int SM_CYCAPTION = 4;
		#endregion
	
	}
}
