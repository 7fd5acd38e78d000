// Stand-in for the over-the-air update client library: asks the update service which client
// version is required and compares it with the version running. The service answers a GET of its
// URL with the version as plain text (stubs/SyncServer serves it at .../Update).
using System;
using System.IO;
using System.Net;
using System.Reflection;

namespace UpdateClient
{
    public static class SoftwareUpdateConfigTxt
    {
        /// <summary>
        /// The version running, which the required version is compared with.
        /// </summary>
        public static string Version { get; set; }
    }

    public static class GetAssembly
    {
        public static class Mgr
        {
            public static string Version(Assembly assembly)
            {
                return assembly.GetName().Version.ToString();
            }
        }
    }

    public static class SoftwareUpdater
    {
        /// <summary>
        /// A new version is required when the service's version is above the running one. Any
        /// failure comes back in ex, with no new version required.
        /// </summary>
        public static void NewVersionRequired(string deviceId, string updateServiceUrl, out bool newVersionRequired, out string versionRequired, out string updateUrl, out string userMessage, out Exception ex)
        {
            newVersionRequired = false;
            versionRequired = "";
            updateUrl = "";
            userMessage = "";
            ex = null;
            try
            {
                string url = updateServiceUrl + "?deviceId=" + Uri.EscapeDataString(deviceId ?? "");
                using (WebResponse response = WebRequest.Create(url).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    versionRequired = reader.ReadToEnd().Trim();
                }
                newVersionRequired = new Version(versionRequired) > new Version(SoftwareUpdateConfigTxt.Version);
                if (newVersionRequired)
                {
                    updateUrl = updateServiceUrl;
                    userMessage = string.Format("Version {0} is required (this is {1}).", versionRequired, SoftwareUpdateConfigTxt.Version);
                }
            }
            catch (Exception e)
            {
                newVersionRequired = false;
                ex = e;
            }
        }
    }
}
