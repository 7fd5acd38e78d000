using System;

namespace PelmeDor.Mobile.Common.Forms.Utilities
{
    /// <summary>
    /// The over-the-air update a program offers from frmUtilities.
    /// </summary>
    public static class Updater
    {
        /// <summary>
        /// Set by a program that can update itself; while null, frmUtilities hides its update
        /// button. The argument says whether to tell the user that no update is needed.
        /// </summary>
        public static Action<bool> ClientUpdateMethod;

        /// <summary>
        /// A check asked for from the Update Version button says when no new version is needed.
        /// </summary>
        public static bool ShowNoUpdateMessage = true;
    }
}
