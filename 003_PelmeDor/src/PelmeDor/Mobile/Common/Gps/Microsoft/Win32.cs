/*
 * Allocates and frees zero-filled native memory through the LocalAlloc and LocalFree exports of
 * coredll.dll, with Utils turning their failure results into exceptions.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace PelmeDor.Mobile.Common.Gps.Microsoft
{
    public class Utils
    {
        #region Public Methods

        public static IntPtr LocalAlloc(int byteCount)
        {
            IntPtr hMem = Win32.LocalAlloc(Win32.LMEM_ZEROINIT, byteCount);

            // A null handle means the allocation failed.
            if (hMem == IntPtr.Zero)
            {
                throw new OutOfMemoryException();
            }

            return hMem;
        }

        public static void LocalFree(IntPtr hMem)
        {
            IntPtr retVal = Win32.LocalFree(hMem);
            // LocalFree returns null on success and the handle back on failure, so any other
            // result throws.
            if (retVal != IntPtr.Zero)
            {
                throw new ArgumentException();
            }
        }

        #endregion  // Public Methods
    }

    //=======================================================================
    public class Win32
    {
        #region Public Constants

        public const int LMEM_ZEROINIT = 0x0040;

        #endregion  // Public Constants

        #region Public Methods

        /// <summary>
        /// The exports are bound by ordinal rather than by name.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "#33", SetLastError = true)]
        public static extern IntPtr LocalAlloc(int flags, int byteCount);

        [DllImport("coredll.dll", EntryPoint = "#36", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);

        #endregion // Public Methods
    }
}
