using System;
using System.Reflection;
using System.Windows.Forms;

using UpdateClient;
using PelmeDor.Mobile.Common;
using System.Diagnostics;

using Oxbow.Tools;

using System.Threading;

/// <summary>
/// Asks the update service whether this device needs a new version, and with the user's consent
/// soft-resets it so UpdateClient installs the update.
/// </summary>
public class UpdateClientDriver
{
    /// <summary>
    /// ShowNoUpdateMessage only controls the "No new version required" box; a failed check is
    /// logged, not shown.
    /// </summary>
    public static void UpdateClientAsRequired( bool ShowNoUpdateMessage )
    {
        Assembly assembly = Assembly.GetExecutingAssembly();

        string DeviceID = PelmeDor.Mobile.WasteAnalyser.Program.Device.DeviceID;
        string UpdateService = FileSettings.Get("UpdateService");
        bool NewVersionRequired = false;
        string VersionRequired = "";

        // Set the assembly version used to decide whether a new version
        // is installed
        SoftwareUpdateConfigTxt.Version = GetAssembly.Mgr.Version( assembly );

        Exception ex;
        string strUserMessage;
        string updateUrl;

        // Ask the update server whether there is a new version required
        SoftwareUpdater.NewVersionRequired(DeviceID, UpdateService, out NewVersionRequired, out VersionRequired, out updateUrl, out strUserMessage, out ex);

        if (NewVersionRequired)
        {
            // prompt the user with the new version information and offer the user the 
            // choice to install the new version now.
            if (MessageBox.Show("Do you want to install the new version now? (This will restart your device)", "New Version Found", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Under a debugger a second confirmation is needed before the device is reset.
                if (Debugger.IsAttached)
                {
                    if (MessageBox.Show("You are debugging do you really want to reboot the hand held?", "Are you testing the updater?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // Re-booting the device starts the UpdateClient after the current process has
                        // been shut down.  the update client then updates all the software as required
                        PelmeDor.Mobile.WasteAnalyser.Program.Device.SoftReset();
                    }
                }
                else
                {
                    // Re-booting the device starts the UpdateClient after the current process has
                    // been shut down.  the update client then updates all the software as required
                    PelmeDor.Mobile.WasteAnalyser.Program.Device.SoftReset();
                }
            }
        }
        else
        {
            // If there has been an error show a suitable message
            if (ex != null)
            {
                // Reached only when no new version is required and the check returned an
                // exception.
                TextLogger.Log("About to log UpdateClient.SoftwareUpdater.NewVersionRequired exception");
                TextLogger.Log(ex);
                TextLogger.Log("Finished to logging UpdateClient.SoftwareUpdater.NewVersionRequired exception");
            }
            // Otherwise tell the user no new version is required
            else
            {
                if (ShowNoUpdateMessage)
                {
                    MessageBox.Show("No new version required", "New Version Checked");
                }
            }
        }
    }

    /// <summary>
    /// Returns at once; the check and any message boxes run on a thread-pool thread.
    /// </summary>
    public static void DoUpdateCheckInASeparateThread(bool ShowNoUpdateMessage)
    {
        TaskInfo taskInfo = new TaskInfo(ShowNoUpdateMessage);
        // WaitCallback takes an object, so this resolves to the private object overload, not the
        // public bool one.
        ThreadPool.QueueUserWorkItem(UpdateClientAsRequired, taskInfo);
    }

    /// <summary>
    /// Carries the flag through the single object argument of the thread-pool callback.
    /// </summary>
    private class TaskInfo
    {
        public bool ShowNoUpdateMessage;
        public TaskInfo(bool Value)
        {
            ShowNoUpdateMessage = Value;
        }
    }
    /// <summary>
    /// Any argument other than a TaskInfo throws InvalidCastException here.
    /// </summary>
    private static void UpdateClientAsRequired(object parameter)
    {
        TaskInfo taskInfo = (TaskInfo)parameter;
        UpdateClientAsRequired(taskInfo.ShowNoUpdateMessage);
    }



}
