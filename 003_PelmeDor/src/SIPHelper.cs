using System.Runtime.InteropServices;
using System.Diagnostics;
using Oxbow.Tools;

    public class SIPHelper
    {
        [DllImport("coredll.dll")]
        private static extern bool SipGetInfo(SIPINFO sipInfo);

        [DllImport("coredll.dll")]
        private static extern bool SipSetInfo(SIPINFO sipInfo);

        // Correctly sets the SIP location based on the passed co-ords
        public static void SetLocation(int top, int left)
        {
            SIPINFO info = new SIPINFO();
            // Reads the current state first so that the fields not changed here are written back
            // as they were. The panel moves and keeps its size: right and bottom move with it.
            SipGetInfo(info);
            info.rcSipRect.right += left - info.rcSipRect.left;
            info.rcSipRect.bottom += top - info.rcSipRect.top;
            info.rcSipRect.top = top;  // top
            info.rcSipRect.left = left; // left
            SipSetInfo(info);                
        }


        // Gets the location of the current SIP and returns it in a SIPINFO stucture
        public static SIPINFO GetLocation()
        {
            SIPINFO info = new SIPINFO();
            SipGetInfo(info);
            // for debug purposes - getting undocumented values
            if (Debugger.IsAttached)
            {
                TextLogger.Log(string.Format("SIPINFO GetLocation fdwFlags {0}", 
                    info.fdwFlags));
            }
            return info;
        }

        // Sets the SIP location based on the passed SIPINFO structure
        public static void SetLocation(SIPINFO sipInfo)
        {
            SipSetInfo(sipInfo);
        }


        /// <summary>
        /// A class rather than a struct, so the P/Invoke passes it by reference and SipGetInfo
        /// fills this instance. The field order must match the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SIPINFO
        {
            public int cbSize;
            public int fdwFlags;
            public RECT rcVisibleDesktop;
            public RECT rcSipRect;
            public int dwImDataSize;
            public int pvImData;

            public SIPINFO()
            {
                // The native call checks cbSize, so it is set to the managed size of the whole
                // layout.
                cbSize = Marshal.SizeOf(typeof(SIPINFO));
            }
        }

        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
