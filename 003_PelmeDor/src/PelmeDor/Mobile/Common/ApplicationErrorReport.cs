/*
 * Captures an exception, a message for the user, the time and the current device's identifier, and
 * wraps such a report as event arguments.
 */
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Device;
using OpenNETCF.WindowsCE;
using System;

namespace PelmeDor.Mobile.Common
{
    public class ApplicationErrorReport
    {
        public ApplicationErrorReport(Exception Ex, string UserMessage)
        {
            this.Exception = Ex;
            this.Message = UserMessage;
            this.Timestamp = DateTime.Now;
            // DeviceInfo.CurrentDevice must already be set, by DeviceFactory.GetDevice, or this
            // line throws NullReferenceException; SoftwareVersion is not set here and stays null
            // until assigned.
            this.DeviceIdentifier = DeviceInfo.CurrentDevice.DeviceID;
            
        }
        public string DeviceIdentifier { get; set; }
        public DateTime Timestamp { get; set; }
        public string SoftwareVersion { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }

    }

    public class ApplicationErrorReport_EventArgs : EventArgs
    {
        public ApplicationErrorReport_EventArgs(ApplicationErrorReport thisApplicationErrorReport)
        {
            ApplicationErrorReport = thisApplicationErrorReport;
        }
        public ApplicationErrorReport ApplicationErrorReport { get; set; }
    }
}
