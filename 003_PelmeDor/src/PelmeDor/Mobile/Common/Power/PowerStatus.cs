/*
 * Reads the device's power state through the native GetSystemPowerStatusEx call into a
 * sequential-layout class. It then copies AC state, battery percentage and remaining time into a
 * plain PowerStatus object; when the call does not return 1, that object keeps its default values.
 */
using System;
using System.Runtime.InteropServices;

namespace PelmeDor.Mobile.Common.Power
{
    /// <summary>
    /// The native call fills fields by position, so their order and the Reserved bytes must stay as
    /// declared.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SYSTEM_POWER_STATUS_EX
    {
        public byte ACLineStatus;
        public byte BatteryFlag;
        public byte BatteryLifePercent;
        public byte Reserved1;
        public uint BatteryLifeTime;
        public uint BatteryFullLifeTime;
        public byte Reserved2;
        public byte BackupBatteryFlag;
        public byte BackupBatteryLifePercent;
        public byte Reserved3;
        public uint BackupBatteryLifeTime;
        public uint BackupBatteryFullLifeTime;
    }

    public class PowerStatus
    {
        public bool ACPower;
        public int BatteryLifePercent;
        public TimeSpan BatteryLifeTime;
    }
    public class PowerHelper
    {
        [DllImport("coredll")]
        static extern uint GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX lpSystemPowerStatus, bool fUpdate);

        public static PowerStatus GetPowerStatus()
        {
            PowerStatus status = new PowerStatus();
            SYSTEM_POWER_STATUS_EX ps = new SYSTEM_POWER_STATUS_EX();

            if (1 == GetSystemPowerStatusEx(ps, false))
            {
                // Any value other than 1 counts as no AC power.
                status.ACPower = (ps.ACLineStatus == 1);

                status.BatteryLifePercent = ps.BatteryLifePercent;
                // The count is read as seconds, so 3600 becomes one hour.
                status.BatteryLifeTime = TimeSpan.FromSeconds(ps.BatteryLifeTime);
            }

            return status;
        }
    }
}
