/*
 * Wraps the coredll window calls used for full-screen mode: finding the task bar window by class
 * name to hide or show it, sizing a form to the screen, and getting a control's window handle
 * through mouse capture.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PelmeDor.Mobile.Devices.CasioDTX30
{
	public class WinAPI
	{
		[DllImport("coredll.dll")]
		private static extern IntPtr SetCapture (IntPtr hWnd);

		[DllImport("coredll.dll")]
		private static extern IntPtr GetCapture();

		[DllImport("CoreDll.dll")]
		private extern static int FindWindow(char[] className, char[] windowName);
		
		[DllImport("CoreDll.dll")]
		private extern static int ShowWindow(int hWnd, int nCmdShow);

		[DllImport("CoreDll.dll")]
		private extern static int EnableWindow(int hWnd, bool bEnable);

		[DllImport("CoreDll.dll")]
		private extern static int MoveWindow(int hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

		[DllImport("CoreDll.dll")]
		private extern static int GetSystemMetrics(int nIndex);
		
		public WinAPI ()
		{
		}
		
		public static IntPtr GetHWnd(Control ctrl)
		{
			// Capturing the mouse makes the control's window the capture window, whose handle
			// GetCapture then returns; the previous capture is restored afterwards.
			IntPtr prevHWnd = GetCapture();
			ctrl.Capture = true;
			IntPtr hwnd = GetCapture();
			ctrl.Capture = false;
			SetCapture(prevHWnd);
			return hwnd;
		}
		
		public static bool HideTaskBar()
		{
			string	tb = "HHTaskBar";
			int taskBar = WinAPI.FindWindow(tb.ToCharArray(), null);

			// FindWindow returns 0 when no window has that class, and the method then returns
			// false without changing anything.
			if(taskBar != 0)
			{
				WinAPI.EnableWindow(taskBar, false);
				WinAPI.ShowWindow(taskBar, WINUSER.SW_HIDE);
				return true;
			}
			return false;
		}
		
		public static bool ShowTaskBar()
		{
			string	tb = "HHTaskBar";
			int taskBar = WinAPI.FindWindow(tb.ToCharArray(), null);

			if(taskBar != 0)
			{
				WinAPI.EnableWindow(taskBar, true);
				WinAPI.ShowWindow(taskBar, WINUSER.SW_SHOW);
				return true;
			}
			return false;
		}
		
		public static void MoveToFullScreen(Form theForm)
		{
			// The form is placed at the top-left corner and sized to the full screen width and
			// height.
			int sX = GetSystemMetrics(WINUSER.SM_CXSCREEN);
			int sY = GetSystemMetrics(WINUSER.SM_CYSCREEN);
			int captionOffset = GetSystemMetrics(WINUSER.SM_CYCAPTION);
			
			theForm.Location = new System.Drawing.Point(0, 0);
			theForm.Size = new System.Drawing.Size(sX, sY);
		}
		
	}
}
