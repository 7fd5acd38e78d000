/*
 * Turns .NET Compact Framework diagnostic logging on and off by writing DWORD values under its
 * Logging key in HKEY_LOCAL_MACHINE, and can dump the current values to a text file. EnableLogging
 * and DisableLogging set the general switch and its options. Each Set*Logging method flips the
 * Enabled value of one subkey (Interop, Loader or Network) and reports the outcome in a message
 * box. Registry.SetValue takes the whole path with the root name in front and creates missing
 * keys, so these writes don't depend on each other. WriteLoggingSettings, however, reads all four
 * keys and expects each to exist already.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MobileCommon
{
    public class RemoteLogging
    {
        /// <summary>
        /// Writes all four values on every call, so options from an earlier call are replaced
        /// rather than merged; each bool becomes 1 or 0. Unlike the Set*Logging methods, it shows
        /// no message and lets registry exceptions reach the caller.
        /// </summary>
        public static void EnableLogging(bool useApp, bool usePid, bool useFlush)
        {
            const string BASE_KEY_NAME = "HKEY_LOCAL_MACHINE";
            const string SUB_KEY_NAME = "SOFTWARE\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging";

            string fullKeyName = BASE_KEY_NAME + "\\" + SUB_KEY_NAME;

            Registry.SetValue(fullKeyName, "Enabled", 1);

            if (useApp)
            {
                Registry.SetValue(fullKeyName, "UseApp", 1);
            }
            else
            {
                Registry.SetValue(fullKeyName, "UseApp", 0);
            }

            if (usePid)
            {
                Registry.SetValue(fullKeyName, "UsePid", 1);
            }
            else
            {
                Registry.SetValue(fullKeyName, "UsePid", 0);
            }

            if (useFlush)
            {
                Registry.SetValue(fullKeyName, "UseFlush", 1);
            }
            else
            {
                Registry.SetValue(fullKeyName, "UseFlush", 0);
            }
        }

        /// <summary>
        /// Writes only the Interop subkey's Enabled value and leaves the general Enabled value from
        /// EnableLogging as it is. An exception from the write is caught and shown as its message
        /// instead of being thrown. The confirmation message appears only after a successful write.
        /// </summary>
        public static void SetInteropLogging(bool logOn)
        {
            const string BASE_KEY_NAME = "HKEY_LOCAL_MACHINE";
            const string SUB_KEY_NAME = "Software\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging\\Interop";

            string fullKeyName = BASE_KEY_NAME + "\\" + SUB_KEY_NAME;

            int value;

            if (logOn)
            {
                value = 1;
            }
            else
            {
                value = 0;
            }

            try
            {
                Registry.SetValue(fullKeyName, "Enabled", value);

                if (logOn)
                {
                    MessageBox.Show("Interop Logging On");
                }
                else
                {
                    MessageBox.Show("Interop Logging Off");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as SetInteropLogging, for the Loader subkey.
        /// </summary>
        public static void SetLoaderLogging(bool logOn)
        {
            const string BASE_KEY_NAME = "HKEY_LOCAL_MACHINE";
            const string SUB_KEY_NAME = "Software\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging\\Loader";

            string fullKeyName = BASE_KEY_NAME + "\\" + SUB_KEY_NAME;

            int value;

            if (logOn)
            {
                value = 1;
            }
            else
            {
                value = 0;
            }

            try
            {
                Registry.SetValue(fullKeyName, "Enabled", value);

                if (logOn)
                {
                    MessageBox.Show("Loader Logging On");
                }
                else
                {
                    MessageBox.Show("Loader Logging Off");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as SetInteropLogging, for the Network subkey.
        /// </summary>
        public static void SetNetworkLogging(bool logOn)
        {
            const string BASE_KEY_NAME = "HKEY_LOCAL_MACHINE";
            const string SUB_KEY_NAME = "Software\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging\\Network";

            string fullKeyName = BASE_KEY_NAME + "\\" + SUB_KEY_NAME;

            int value;

            if (logOn)
            {
                value = 1;
            }
            else
            {
                value = 0;
            }

            try
            {
                Registry.SetValue(fullKeyName, "Enabled", value);

                if (logOn)
                {
                    MessageBox.Show("Networking Logging On");
                }
                else
                {
                    MessageBox.Show("Networking Loggin Off");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clears only the general Enabled value; the Interop, Loader and Network subkeys keep the
        /// Enabled values the Set*Logging methods last wrote. Nothing is caught here, so the
        /// message box appears only if the write succeeds.
        /// </summary>
        public static void DisableLogging()
        {
            const string BASE_KEY_NAME = "HKEY_LOCAL_MACHINE";
            const string SUB_KEY_NAME = "SOFTWARE\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging";

            string fullKeyName = BASE_KEY_NAME + "\\" + SUB_KEY_NAME;

            Registry.SetValue(fullKeyName, "Enabled", 0);

            MessageBox.Show("Logging Disabled");
        }

        /// <summary>
        /// Writes each value name and value of the general key and its three subkeys as "name:
        /// value" lines, in one titled section per key with blank lines between them. The file name
        /// has no directory, and the false argument makes the StreamWriter overwrite an existing
        /// file instead of appending to it.
        /// </summary>
        public static void WriteLoggingSettings()
        {
            StreamWriter sw = new StreamWriter("logsettings.txt", false);

            sw.WriteLine("General Logging Settings:");

            // Registry.LocalMachine already stands for HKEY_LOCAL_MACHINE, so only the subkey path
            // is given here, unlike the SetValue calls above.
            RegistryKey generalKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging");

            string[] valueNames = generalKey.GetValueNames();

            for (int i = 0; i < valueNames.Length; i++)
            {
                sw.WriteLine("{0}: {1}", valueNames[i], generalKey.GetValue(valueNames[i]));
            }

            sw.WriteLine();
            sw.WriteLine("Interop Logging:");

            RegistryKey interopKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging\\Interop");
            string[] interopValueNames = interopKey.GetValueNames();

            for (int i = 0; i < interopValueNames.Length; i++)
            {
                sw.WriteLine("{0}: {1}", interopValueNames[i], interopKey.GetValue(interopValueNames[i]));
            }

            sw.WriteLine();
            sw.WriteLine("Loader Logging:");

            RegistryKey loaderKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging\\Loader");
            string[] loaderValueNames = loaderKey.GetValueNames();

            for (int i = 0; i < loaderValueNames.Length; i++)
            {
                sw.WriteLine("{0}: {1}", loaderValueNames[i], loaderKey.GetValue(loaderValueNames[i]));
            }

            sw.WriteLine();
            sw.WriteLine("Networking Logging:");

            RegistryKey networkKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETCompactFramework\\Diagnostics\\Logging\\Network");
            string[] networkValueNames = networkKey.GetValueNames();

            for (int i = 0; i < networkValueNames.Length; i++)
            {
                sw.WriteLine("{0}: {1}", networkValueNames[i], networkKey.GetValue(networkValueNames[i]));
            }

            sw.Close();
        }
    }
}
