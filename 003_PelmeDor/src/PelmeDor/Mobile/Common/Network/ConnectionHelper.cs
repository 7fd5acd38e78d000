/*
 * Checks network reachability with a test HTTP request and manages two sleep delays that callers
 * put into their connection loop. One delay, SleepMilliSecondsConnectionUsePause, holds until
 * changed or reset to DefaultSleepMilliSecondsTemporaryPause. The other,
 * SleepMilliSecondsShortAutoResettingPause, is armed by
 * SetAShortPauseInTheUseOfTheServerConnectionThread and spent by the next
 * DoAPauseInUsingTheConnectionThreadAsRequired. All delays start at zero, so no sleep happens
 * until they are set.
 */
using System;
using System.Net;
using System.Threading;

namespace PelmeDor.Mobile.Common.Network
{
    public class ConnectionHelper
    {
        private const int COMMS_PAUSE_MILLISECONDS = 2000;
        public static int DefaultSleepMilliSecondsTemporaryPause;
        public static int SleepMilliSecondsShortAutoResettingPause;
        public static int SleepMilliSecondsConnectionUsePause;

        private static IConnectionManager connectionManager = null;
        public static IConnectionManager ConnectionManager
        {
            get
            {
                // Created on first read as a WMConnectionManager.
                if (connectionManager == null)
                {
                    connectionManager = new WMConnectionManager();
                }
                return ConnectionHelper.connectionManager;
            }
        }

        /// <summary>
        /// Wait until a connect is established or until the timeout expires. 
        /// </summary>
        /// <param name="seconds">Number of seconds to wait for a connection.</param>
        /// <returns></returns>
        public static bool WaitForConnection(int seconds)
        {
            // The deadline is checked only after a failed test, so a call always tests at least
            // once. Since each test takes up to 10 s and is followed by a 5 s sleep, the call can
            // run past the deadline: with seconds = 12, tests start near 0 s and 15 s, and false
            // comes only after the second one fails.
            DateTime giveUpTime = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                bool connectionExists = TestConnection();
                if (connectionExists)
                {
                    return true;
                }
                else
                {
                    if (DateTime.Now > giveUpTime)
                    {
                        return false;
                    }
                    else
                    {
                        Thread.Sleep(5000);
                        continue;
                    }
                }
            }
        }

        public static bool TestConnection()
        {
            return ConnectionHelper.TestConnectionUsingWebRequest("http://www.google.co.uk", 10 * 1000);
        }

        public static bool TestConnectionUsingWebRequest(string url, int requestTimeout)
        {
            try
            {
                WebRequest webRequest = HttpWebRequest.Create(url);
                webRequest.Timeout = requestTimeout;
                // Any response GetResponse returns counts as connected; every exception, a timeout
                // included, gives false.
                using (WebResponse webResponse = webRequest.GetResponse()) { }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void DoAPauseInUsingTheConnectionThreadAsRequired()
        {
            ConnectionHelper.AsRequiredDoATemporaryPauseInUsingTheConnectionThread();
            ConnectionHelper.DoAShortPauseInUsingTheConnectionThreadAsRequiredThenAutoReset();
        }

        public static void AsRequiredDoATemporaryPauseInUsingTheConnectionThread()
        {
            if (SleepMilliSecondsConnectionUsePause > 0)
            {
                Thread.Sleep(SleepMilliSecondsConnectionUsePause);
            }
        }

        private static void DoAShortPauseInUsingTheConnectionThreadAsRequiredThenAutoReset()
        {
            if (ConnectionHelper.SleepMilliSecondsShortAutoResettingPause > 0)
            {
                Thread.Sleep(ConnectionHelper.SleepMilliSecondsShortAutoResettingPause);
                // Clearing it here makes the short pause one-shot: after
                // SetAShortPauseInTheUseOfTheServerConnectionThread, the next call sleeps 2000 ms
                // and later calls do not.
                ConnectionHelper.SleepMilliSecondsShortAutoResettingPause = 0;
            }
        }

        public static void ResetTemporaryPauseBackToDefault()
        {
            SleepMilliSecondsConnectionUsePause = DefaultSleepMilliSecondsTemporaryPause;
        }

        public static void SetAShortPauseInTheUseOfTheServerConnectionThread()
        {
           ConnectionHelper.SleepMilliSecondsShortAutoResettingPause = COMMS_PAUSE_MILLISECONDS;
        }
    }
}
