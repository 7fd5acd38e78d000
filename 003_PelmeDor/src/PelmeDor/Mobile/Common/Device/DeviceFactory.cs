/*
 * Works out which handheld model the program runs on and creates the matching device driver
 * object. GetPlatformName reads the platform name from the OS, and GetDeviceTypeFromPlatformName
 * maps that name to a DeviceType. GetDevice turns the type into an IDevice: either the built-in
 * DefaultDevice, or a class loaded by reflection from a driver DLL that GetDeviceClass locates.
 * GetDevice also stores its result in DeviceInfo.CurrentDevice, which other code reads later, so
 * it must run before anything that needs the current device.
 */
using System;
using System.Reflection;
using System.IO;
using OpenNETCF.WindowsCE;

namespace PelmeDor.Mobile.Common.Device
{
    public class DeviceFactory
    {
        /// <summary>
        /// Not every value is reachable both ways: detection by platform name never yields
        /// DEFAULT_DEVICE or any Casio model but CASIO_DTX30, and GetDeviceClass has no driver for
        /// CASIO_DT700, CASIO_iDTRON, CASIO_ITX30 or UNKNOWN.
        /// </summary>
        public enum DeviceType
        {
            UNKNOWN,
            DEFAULT_DEVICE,
            PSION_WORKABOUTPRO,
            MOTIA_MDT5000,
            MOTIA_MDT2450,
            MOTIA_MDT5700,
            WAVEON_W7386,
            VATOP_VTGPS5046,
            CASIO_DTX30,
            CASIO_IT800,
            CASIO_IT3000,
            CASIO_IT9000,
            BARCODEYES_PD490,
            CASIO_G500,
            CASIO_DT700,
            CASIO_iDTRON,
            CASIO_ITX30
        }

        public static string GetPlatformName()
        {
            return DeviceManagement.PlatformName;
        }

        /// <summary>
        /// The match is exact and case-sensitive; iMDT5000 and MDT both give MOTIA_MDT5000, and any
        /// name not listed gives UNKNOWN.
        /// </summary>
        public static DeviceType GetDeviceTypeFromPlatformName(string platformName)
        {
            switch (platformName)
            {
                case "iMDT5000":
                case "MDT":
                    {
                        return DeviceType.MOTIA_MDT5000;
                    }
                case "MDT2450":
                    {
                        return DeviceType.MOTIA_MDT2450;
                    }
                case "iMDT5700":
                    {
                        return DeviceType.MOTIA_MDT5700;
                    }
                case "Intel(R) PXA255":
                    {
                        return DeviceType.WAVEON_W7386;
                    }
                case "SMDK2450 Board":
                    {
                        return DeviceType.VATOP_VTGPS5046;
                    }
                case "DT-X30":
                    {
                        return DeviceType.CASIO_DTX30;
                    }
                // Only PocketPC goes on to probe the file system: a FlashDisk folder gives
                // PSION_WORKABOUTPRO, otherwise the switch is left and the Storage check below
                // decides.
                case "PocketPC":
                    {
                        if (Directory.Exists("FlashDisk"))
                        {
                            return DeviceType.PSION_WORKABOUTPRO;
                        }
                        break;
                    }
                default:
                    {
                        return DeviceType.UNKNOWN;
                    }
            }
            // E.g. PocketPC without FlashDisk but with Storage gives MOTIA_MDT5700; with neither
            // folder it gives BARCODEYES_PD490, so this path never returns UNKNOWN.
            if (Directory.Exists("Storage"))
            {
                return DeviceType.MOTIA_MDT5700; //MDT5700 or other AE device
            }
            else
            {
                return DeviceType.BARCODEYES_PD490;
            }
        }

        /// <summary>
        /// Returns null when the type has no driver class, the DLL lacks the named type, or the
        /// created object does not implement IDevice; a missing DLL makes Assembly.LoadFrom throw,
        /// and that exception reaches the caller.
        /// </summary>
        public static IDevice GetDevice(DeviceType deviceType)
        {
            IDevice curDevice = null;
            if (deviceType == DeviceType.DEFAULT_DEVICE)
            {
                curDevice = new DefaultDevice();
            }
            else
            {
                Type curDeviceType = GetDeviceClass(deviceType);
                if (curDeviceType != null)
                {
                    curDevice = Activator.CreateInstance(curDeviceType) as IDevice;
                }
            }

            // Overwrites the shared current device even with null, so a failed lookup clears any
            // device set before.
            DeviceInfo.CurrentDevice = curDevice;
            return curDevice;
        }

        /// <summary>
        /// Each case loads a driver assembly by file name and asks it for one fully qualified type
        /// name; Assembly.GetType returns null rather than throwing when that name is absent, and
        /// GetDevice passes this on as a null device.
        /// </summary>
        private static Type GetDeviceClass(DeviceType deviceType)
        {
            // Location is the assembly's own path, so the driver DLLs must sit beside this
            // library.
            string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            switch (deviceType)
            {
                case DeviceType.PSION_WORKABOUTPRO:
                    {
                        Assembly assemblyPsion = Assembly.LoadFrom(appPath + @"\PsionWorkaboutPro.dll");
                        return assemblyPsion.GetType("PelmeDor.Mobile.PSION_WORKABOUT_PROClass");
                    }
                case DeviceType.MOTIA_MDT5000:
                    {
                        Assembly assemblyMotia = Assembly.LoadFrom(appPath + @"\MotiaMDT5000.dll");
                        return assemblyMotia.GetType("PelmeDor.Mobile.MotiaMDT5000Class");
                    }
                case DeviceType.MOTIA_MDT2450:
                    {
                        Assembly assemblyMotia = Assembly.LoadFrom(appPath + @"\MotiaMDT2450.dll");
                        return assemblyMotia.GetType("PelmeDor.Mobile.MotiaMDT2450Class");
                    }
                case DeviceType.MOTIA_MDT5700:
                    {
                        Assembly assemblyMotia = Assembly.LoadFrom(appPath + @"\MotiaMDT5700.dll");
                        return assemblyMotia.GetType("PelmeDor.Mobile.MotiaMDT5700Class");
                    }
                case DeviceType.WAVEON_W7386:
                    {
                        Assembly assemblyWaveon = Assembly.LoadFrom(appPath + @"\WaveonW7386.dll");
                        return assemblyWaveon.GetType("PelmeDor.Mobile.WaveonW7386.WaveonW7386Class");
                    }
                case DeviceType.VATOP_VTGPS5046:
                    {
                        Assembly assemblyVatop = Assembly.LoadFrom(appPath + @"\VT-GPS5046.dll");
                        return assemblyVatop.GetType("PelmeDor.Mobile.VTGPS5046.VTGPS5046Class");
                    }
                case DeviceType.CASIO_DTX30:
                    {
                        Assembly assemblyCasio = Assembly.LoadFrom(Path.Combine(appPath, "CasioDTX30.dll"));
                        return assemblyCasio.GetType("PelmeDor.Mobile.Devices.CasioDTX30.CasioDTX30");
                    }
                case DeviceType.CASIO_IT800:
                    {
                        Assembly assemblyCasio = Assembly.LoadFrom(Path.Combine(appPath, "CasioIT800.dll"));
                        return assemblyCasio.GetType("PelmeDor.Mobile.Devices.Casio.IT800.CasioIT800");
                    }
                case DeviceType.CASIO_IT3000:
                    {
                        Assembly assemblyCasio = Assembly.LoadFrom(appPath + @"\CasioIT3000Series.dll");
                        // CASIO_IT3000 maps to the CasioIT3100 class inside the series assembly.
                        return assemblyCasio.GetType("PelmeDor.Mobile.Devices.Casio.IT3000Series.CasioIT3100");
                    }
                case DeviceType.CASIO_IT9000:
                    {
                        Assembly assemblyCasio = Assembly.LoadFrom(appPath + @"\CasioIT9000.dll");
                        return assemblyCasio.GetType("PelmeDor.Mobile.Devices.Casio.IT9000.CasioIT9000");
                    }
                case DeviceType.BARCODEYES_PD490:
                    {
                        Assembly assemblyBarcodeYes = Assembly.LoadFrom(appPath + @"\BarcodeYesPD490.dll");
                        return assemblyBarcodeYes.GetType("PelmeDor.Mobile.BarcodeYesPD490Class");
                    }
                case DeviceType.CASIO_G500:
                    {
                        Assembly assemblyCasio = Assembly.LoadFrom(Path.Combine(appPath, "CasioG500.dll"));
                        return assemblyCasio.GetType("PelmeDor.Mobile.Devices.Casio.G500.CasioG500");
                    }
            }
            // Reached for every type without a case, including UNKNOWN.
            return null;
        }
    }
}
