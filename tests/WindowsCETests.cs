/*
 * Runs the device layer's Windows CE calls for windows, the input panel, power, screen capture and
 * the phonebook, along with the GPS driver. Results are checked through the same native calls or
 * against Linux power-supply files. Each test gets a new instance. The instance remembers the
 * current device when it is built and restores it in Dispose, along with clearing GPS_POSITION,
 * the environment variable the GPS tests use to supply a fix.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Common.Gps;
using PelmeDor.Mobile.Common.Power;
using PelmeDor.Mobile.Common.Screen;
using PelmeDor.Mobile.Devices.Casio.Common;
using Xunit;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// The parts that call into Windows CE (coredll.dll) and its GPS driver (gpsapi.dll), over the
    /// stand-in libcoredll.so and libgpsapi.so.
    /// </summary>
    public class WindowsCETests : IDisposable
    {
        /// <summary>
        /// The field initialiser runs when the instance is built, before any test changes the
        /// current device.
        /// </summary>
        private readonly IDevice previousDevice = DeviceInfo.CurrentDevice;

        /// <summary>
        /// Returns a window handle as an int, which is 0 when no window matches.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int FindWindow(string className, string windowName);

        /// <summary>
        /// The return value is nonzero if the window was visible before the call; command 0 hides
        /// the window and 5 shows it.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int ShowWindow(int hWnd, int nCmdShow);

        public void Dispose()
        {
            // Cleared so that a fix set by one test does not carry into the next.
            Environment.SetEnvironmentVariable("GPS_POSITION", null);
            DeviceInfo.CurrentDevice = previousDevice;
        }

        [Theory]
        [InlineData(DeviceFactory.DeviceType.CASIO_IT800)]
        [InlineData(DeviceFactory.DeviceType.CASIO_G500)]
        [InlineData(DeviceFactory.DeviceType.CASIO_DTX30)]
        public void Initialise_OpensTheGpsAndDeInitialise_ClosesIt(DeviceFactory.DeviceType type)
        {
            // The position is given as latitude,longitude and is set before Initialise.
            Environment.SetEnvironmentVariable("GPS_POSITION", "53.5,-1.25");
            IDevice device = DeviceFactory.GetDevice(type);

            Assert.True(device.Initialise());
            // A device without GPS passes here; a device with GPS must already hold a fix once
            // Initialise returns.
            Assert.True(!device.HasGPS || device.GPS.LastGpsData != null);
            Assert.True(device.DeInitialise());
            // DeInitialise clears the last fix.
            Assert.True(!device.HasGPS || device.GPS.LastGpsData == null);
            if (type == DeviceFactory.DeviceType.CASIO_G500)
            {
                // The G500 puts the input panel back at the top of the screen.
                Assert.Equal(60, SIPHelper.GetLocation().rcSipRect.top);
            }
        }

        [Fact]
        public void GPSFixInNMinutes_GivesTheDriversFixOrNothingWithoutOne()
        {
            IDevice device = DeviceFactory.GetDevice(DeviceFactory.DeviceType.CASIO_G500);
            device.Initialise();
            try
            {
                // GPS_POSITION has not been set yet, so no fix is reported.
                Assert.Null(GPSManager.GPSFixInNMinutes);

                Environment.SetEnvironmentVariable("GPS_POSITION", "53.5,-1.25");
                GpsData fix = GPSManager.GPSFixInNMinutes;
                Assert.Equal(53.5, fix.Latitude);
                Assert.Equal(-1.25, fix.Longitude);
                // The timestamp must be UTC and fall within the last minute.
                Assert.InRange(fix.Timestamp, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            }
            finally
            {
                device.DeInitialise();
            }
        }

        [Fact]
        public void DTX30_MakeFullScreen_FillsTheScreenAndHidesTheTaskBarUntilTurnedOff()
        {
            IDevice device = DeviceFactory.GetDevice(DeviceFactory.DeviceType.CASIO_DTX30);
            using (Form form = new Form())
            {
                form.Location = new Point(30, 40);
                device.MakeFullScreen(form, true);

                // Full screen moves the form to the origin and sizes it to 240 by 320.
                Assert.Equal(Point.Empty, form.Location);
                Assert.Equal(new Size(240, 320), form.Size);
                // Hiding the task bar again returns 0, which shows it was already hidden.
                Assert.Equal(0, ShowWindow(FindWindow("HHTaskBar", null), 0));

                device.MakeFullScreen(form, false);
                // After full screen is turned off, showing the bar returns nonzero, which shows it
                // was visible again.
                Assert.NotEqual(0, ShowWindow(FindWindow("HHTaskBar", null), 5));
            }
        }

        [Fact]
        public void GetPowerStatus_ReportsThisMachinesBatteryOrMainsWithoutOne()
        {
            string root = "/sys/class/power_supply";
            // This is the first power supply whose type file reads Battery, or null when the
            // folder is missing or holds none.
            string battery = (Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0])
                .FirstOrDefault(supply => File.ReadAllText(Path.Combine(supply, "type")).Trim() == "Battery");

            PelmeDor.Mobile.Common.Power.PowerStatus status = PowerHelper.GetPowerStatus();

            if (battery == null)
            {
                // Without a battery, the status must report mains power and the fixed value 255.
                Assert.True(status.ACPower);
                Assert.Equal(255, status.BatteryLifePercent);
            }
            else
            {
                // With a battery, the percent must equal the number in its capacity file.
                Assert.Equal(int.Parse(File.ReadAllText(Path.Combine(battery, "capacity"))), status.BatteryLifePercent);
            }
        }

        [Fact]
        public void CaptureScreen_WritesAJpegOfTheSizeAskedFor()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
            try
            {
                // Asks for a 120 by 160 image, which the assertions below check for size and JPEG
                // format.
                ScreenCaptureHelper.CaptureScreen(file, 120, 160);

                using (Image capture = Image.FromFile(file))
                {
                    Assert.Equal(ImageFormat.Jpeg, capture.RawFormat);
                    Assert.Equal(new Size(120, 160), capture.Size);
                }
            }
            finally
            {
                // The file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void CreateRasEntry_WritesThePhonebookEntryThatCheckRasEntryExistsFinds()
        {
            // A unique name means no entry from an earlier run can already exist.
            string name = "WindowsCETests" + Guid.NewGuid().ToString("N");
            Assert.False(GprsHelper.CheckRasEntryExists(name));

            Assert.True(GprsHelper.CreateRasEntry(name, "internet", "*99#"));
            Assert.True(GprsHelper.CheckRasEntryExists(name));
            // An entry of the same name is deleted and written again.
            Assert.True(GprsHelper.CreateRasEntry(name, "web", "*99***1#"));
            // The entry must still be found after it is rewritten with different settings.
            Assert.True(GprsHelper.CheckRasEntryExists(name));
        }
    }
}
