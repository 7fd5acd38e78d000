using System.Collections.Generic;
using Microsoft.Win32;

namespace MobileCommon.Network.WindowsCE
{
    /// <summary>
    /// Provides helper methods to wipeout all dialing rules from the Windows CE registry.
    /// </summary>
    public class CEDialingLocationHelper
    {
        /// <summary>
        /// Clears the dialing rules by setting all three patterns of every location to "G".
        /// </summary>
        public static void RemoveAllDialingPatterns()
        {
            // get all deling locations
            List<CEDialingLocation> locations = CEDialingLocation.GetDialingLocations();
            
            // reset all locations
            foreach (CEDialingLocation location in locations)
            {
                // Create returns null for values with fewer than five strings; those entries are
                // left unchanged.
                if (location == null)
                    continue;

                location.LocalDialingPattern = "G";
                location.LongDistanceDialingPattern = "G";
                location.InternationalDialingPattern = "G";
                location.Save();
            }
        }
    }

    public class CEDialingLocation
    {
        /// <summary>
        /// Gets or sets the registry value name.
        /// </summary>
        /// <value>The registry value name.</value>
        public string RegistryValueName { get; set; }
        /// <summary>
        /// Gets or sets the name of the location.
        /// </summary>
        /// <value>The name of the location.</value>
        public string LocationName { get; set; }
        /// <summary>
        /// Gets or sets the local dialing pattern.
        /// </summary>
        /// <value>The local dialing pattern.</value>
        public string LocalDialingPattern { get; set; }
        /// <summary>
        /// Gets or sets the long distance dialing pattern.
        /// </summary>
        /// <value>The long distance dialing pattern.</value>
        public string LongDistanceDialingPattern { get; set; }
        /// <summary>
        /// Gets or sets the international dialing pattern.
        /// </summary>
        /// <value>The international dialing pattern.</value>
        public string InternationalDialingPattern { get; set; }
        /// <summary>
        /// Gets or sets the local area code.
        /// </summary>
        /// <value>The local area code.</value>
        public string LocalAreaCode { get; set; }
        /// <summary>
        /// Gets or sets the value5.
        /// </summary>
        /// <value>The value5.</value>
        public string Value5 { get; set; }
        /// <summary>
        /// Gets or sets the value6.
        /// </summary>
        /// <value>The value6.</value>
        public string Value6 { get; set; }
        /// <summary>
        /// Gets or sets the value7.
        /// </summary>
        /// <value>The value7.</value>
        public string Value7 { get; set; }

        /// <summary>
        /// Update underling data store with current object details
        /// </summary>
        public void Save()
        {
            string[] settings;
            // Writes 5 or 8 strings, matching the length Create read, so the value keeps its
            // original shape.
            if (Value5 == null)
                settings = new[] { LocationName, LocalDialingPattern, LongDistanceDialingPattern, InternationalDialingPattern, LocalAreaCode };

            else
                settings = new[] { LocationName, LocalDialingPattern, LongDistanceDialingPattern, InternationalDialingPattern, LocalAreaCode , Value5, Value6, Value7 };

            // Overwrites the whole multi-string value with the settings array.
            Registry.SetValue(@"HKEY_CURRENT_USER\ControlPanel\Dial\Locations", RegistryValueName, settings);
        }


        /// <summary>
        /// Gets the dialing locations currently known by CE dal dialing location service.
        /// </summary>
        /// <returns></returns>
        public static List<CEDialingLocation> GetDialingLocations()
        {
            // get the locations from the registry
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Dial\Locations", true);

            // The key is opened writable; OpenSubKey returns null when the key is missing, which
            // would make this call throw.
            string[] locations = regKey.GetValueNames();
            var resultList = new List<CEDialingLocation>();
            foreach (string location in locations)
            {
                string[] values = regKey.GetValue(location) as string[];

                // A null result is still added, so callers must skip null entries.
                resultList.Add(Create(location, values));
            }
            regKey.Close();
            return resultList;
        }

        /// <summary>
        /// Create a new <see cref="CEDialingLocation"/> with the specified registryValueName and values. 
        /// Currently only supports 5, and 8 items in values.
        /// </summary>
        /// <param name="registryValueName">Registry value name.</param>
        /// <param name="values">Valid collection of values. Has minimum of 5 elements.</param>
        /// <returns><b>null</b> when unable to determine number of items in the collection, otherwise new <see cref="CEDialingLocation"/> object.</returns>
        private static CEDialingLocation Create(string registryValueName, string[] values)
        {
            // Fewer than five strings cannot fill the fixed fields, so no object is built.
            if (values == null || values.Length < 5)
                return null;

            var location = new CEDialingLocation();

            location.RegistryValueName = registryValueName;
            location.LocationName = values[0];
            location.LocalDialingPattern = values[1];
            location.LongDistanceDialingPattern = values[2];
            location.InternationalDialingPattern = values[3];
            location.LocalAreaCode = values[4];
            
            // ---
            // Value5-7 are for different builds of CE, the first ones that we tested had aditional 3 members
            // not sure what that is about.
            if (values.Length > 7) //Set only when we have 8 items
            {
                location.Value5 = values[5];
                location.Value6 = values[6];
                location.Value7 = values[7];
            } else //Set all null when we have less than 8
            {
                location.Value5 = null;
                location.Value6 = null;
                location.Value7 = null;
            }

            return location;
        }
    }
}
