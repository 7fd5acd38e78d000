/*
 * Tests the device drivers that DeviceFactory.GetDevice loads by type. Each test checks that the
 * returned IDevice becomes DeviceInfo.CurrentDevice and reports its own type and id. The settings
 * tests set WLAN, auto power-off and input mode and read each one back, and another test sizes a
 * real Form to the driver's screen. The DTX30 tests turn WLAN on and run Connect through a
 * loopback HTTP proxy whose answers can be switched off. The GprsHelper tests go through a fixed
 * order: power the module on, create an entry, connect, disconnect, then power off.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using PelmeDor.Mobile.Common.Device;
using PelmeDor.Mobile.Devices.Casio.Common;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// The Casio drivers as the program starts them: DeviceFactory.GetDevice loads each from its
    /// DLL beside PelmeDor.Mobile.Common.dll, over the Calib stand-in's device state.
    /// </summary>
    public class DriverTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this holds the device that was current
        /// before that test's Load replaced the global; Dispose puts it back.
        /// </summary>
        private readonly IDevice previousDevice = DeviceInfo.CurrentDevice;

        public void Dispose()
        {
            DeviceInfo.CurrentDevice = previousDevice;
        }

        /// <summary>
        /// Both asserts fail the test at load time. Null means no driver came back for the type,
        /// and the Same check shows GetDevice also made the driver the current device.
        /// </summary>
        private static IDevice Load(DeviceFactory.DeviceType type)
        {
            IDevice device = DeviceFactory.GetDevice(type);
            Assert.NotNull(device);
            Assert.Same(device, DeviceInfo.CurrentDevice);
            return device;
        }

        [Theory]
        [InlineData(DeviceFactory.DeviceType.CASIO_IT800, "CasioIT800")]
        [InlineData(DeviceFactory.DeviceType.CASIO_G500, "CasioG500")]
        [InlineData(DeviceFactory.DeviceType.CASIO_DTX30, "CasioDTX30")]
        public void GetDevice_LoadsTheDriverFromItsDll(DeviceFactory.DeviceType type, string dll)
        {
            IDevice device = Load(type);

            // Comparing the assembly name proves the driver came from its own DLL, not from a
            // built-in default.
            Assert.Equal(dll, device.GetType().Assembly.GetName().Name);
            Assert.Equal(type, device.DeviceType);
            // The G500 replaces an id shorter than 6 characters with a fixed one.
            string name = Environment.MachineName;
            // For example, on a machine named "PC1" (3 characters) the G500 case expects the fixed
            // id, while the other two types still expect "PC1". A name of 6 or more characters
            // keeps the machine name for all three types.
            bool fixedId = type == DeviceFactory.DeviceType.CASIO_G500 && name.Length < 6;
            Assert.Equal(fixedId ? "IT9000PROTOTYPE" : name, device.DeviceID);
        }

        [Theory]
        [InlineData(DeviceFactory.DeviceType.CASIO_IT800)]
        [InlineData(DeviceFactory.DeviceType.CASIO_G500)]
        [InlineData(DeviceFactory.DeviceType.CASIO_DTX30)]
        public void DeviceSettings_ReadBackWhatTheDriverSet(DeviceFactory.DeviceType type)
        {
            IDevice device = Load(type);

            // False is set first and then true, so each read-back must change value; a getter that
            // returns a constant fails one of the two passes.
            foreach (bool on in new[] { false, true })
            {
                device.SetWLANState(on);
                Assert.Equal(on, device.GetWLANState());
                device.AutoPowerOffEnabled = on;
                Assert.Equal(on, device.AutoPowerOffEnabled);
            }
            // The cast value is set and read back, then INPUT_NORMAL is set and read back, so the
            // test ends with the driver in normal mode.
            device.SetInputMode((InputModes)2);
            Assert.Equal((InputModes)2, device.GetInputMode());
            device.SetInputMode(InputModes.INPUT_NORMAL);
            Assert.Equal(InputModes.INPUT_NORMAL, device.GetInputMode());
        }

        [Theory]
        [InlineData(DeviceFactory.DeviceType.CASIO_IT800, 480, 640)]
        [InlineData(DeviceFactory.DeviceType.CASIO_G500, 480, 800)]
        public void MakeFullScreen_SizesTheFormToTheScreen(DeviceFactory.DeviceType type, int width, int height)
        {
            IDevice device = Load(type);
            using (Form form = new Form())
            {
                // A non-zero location shows whether MakeFullScreen moved the form. A new Form
                // starts with a Sizable border, which the next assert relies on.
                form.Location = new Point(30, 40);
                // Turning full screen off leaves the form as it is.
                device.MakeFullScreen(form, false);
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
                Assert.Equal(new Point(30, 40), form.Location);

                device.MakeFullScreen(form, true);

                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                // In full screen the form is borderless at the top-left corner; for the IT800 case
                // that means a 480 by 640 form at (0, 0).
                Assert.Equal(Point.Empty, form.Location);
                Assert.Equal(new Size(width, height), form.Size);
                Assert.Equal(new Size(device.ScreenWidth, device.ScreenHeight), form.Size);
            }
        }

        [Fact]
        public void DTX30_InitialisePowersWlanOn()
        {
            IDevice device = Load(DeviceFactory.DeviceType.CASIO_DTX30);
            // WLAN is turned off first, so a true read afterwards can only come from Initialise.
            device.SetWLANState(false);

            Assert.True(device.Initialise());
            Assert.True(device.GetWLANState());
        }

        /// <summary>
        /// Connect tests the link with a web request; this machine's "internet" is a proxy on
        /// 127.0.0.1 that answers every request while linkUp is set and drops it otherwise.
        /// </summary>
        [Fact]
        public void DTX30_ConnectTestsTheLinkAndDialsWhenItIsDown()
        {
            IDevice device = Load(DeviceFactory.DeviceType.CASIO_DTX30);
            // This captured local is shared by the listener thread, the test thread and the timer
            // callback; it decides whether a request gets an answer.
            bool linkUp = true;
            TcpListener web = new TcpListener(IPAddress.Loopback, 0);
            web.Start();
            new Thread(() =>
            {
                // When web.Stop runs in the finally block, AcceptTcpClient throws SocketException,
                // which ends this loop. IsBackground keeps the thread from holding the process
                // open.
                try
                {
                    while (true)
                    {
                        // Each connection carries one request. The header lines are read up to the
                        // blank line that ends them, and the empty 200 answer is written only
                        // while linkUp is set. Otherwise the using blocks close the connection
                        // unanswered, and the client's request fails.
                        using (TcpClient client = web.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            StreamReader reader = new StreamReader(stream);
                            while (!string.IsNullOrEmpty(reader.ReadLine()))
                            {
                            }
                            if (linkUp)
                            {
                                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                                stream.Write(answer, 0, answer.Length);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            // DefaultWebProxy applies to the whole process, so the old proxy is saved here and
            // restored in finally; otherwise later web requests would keep going to this listener.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)web.LocalEndpoint).Port + "/");
            try
            {
                // With the link up, the test request succeeds and Connect returns true without
                // dialling.
                Assert.True(device.Connect());
                Assert.True(device.Connected);
                device.Disconnect();
                Assert.False(device.Connected);

                // Connected earlier, then the link dropped: Connect dials GPRS again and waits
                // for the link to come back.
                Assert.True(device.Connect());
                linkUp = false;
                // The timer fires once, after 1000 ms (its period is Infinite), and sets linkUp
                // back. Connect can therefore only return true if it keeps trying for about a
                // second.
                using (new System.Threading.Timer(state => linkUp = true, null, 1000, Timeout.Infinite))
                {
                    Assert.True(device.Connect());
                }
                Assert.True(GprsHelper.DisconnectGprs());
                device.Disconnect();
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                web.Stop();
            }
        }

        [Fact]
        public void DeviceHelper_MapsTheModelToItsDeviceType()
        {
            // Expects this machine's model to map to CASIO_DTX30.
            Assert.Equal(DeviceFactory.DeviceType.CASIO_DTX30, DeviceHelper.GetDeviceType());
        }

        [Fact]
        public void ConnectGprs_NeedsThePoweredModuleAndAnExistingEntry()
        {
            // With the module powered, connecting to a missing entry fails, and disconnecting
            // while nothing is connected returns false.
            Assert.True(GprsHelper.TurnOnWanModule());
            Assert.False(GprsHelper.ConnectGprs("NoSuchEntry", "web", "web"));
            Assert.False(GprsHelper.DisconnectGprs());

            // After the entry is created, the same connect call succeeds. The second disconnect
            // returns false because the first one already closed the link.
            Assert.True(GprsHelper.CreateRasEntry("DriverTests", "internet", "*99#"));
            Assert.True(GprsHelper.ConnectGprs("DriverTests", "web", "web"));
            Assert.True(GprsHelper.DisconnectGprs());
            Assert.False(GprsHelper.DisconnectGprs());

            // The SIM is unlocked already; its handle is given back all the same.
            FieldInfo simHandles = typeof(Calib.WANGPRSLibNet.Api).GetField("simHandles", BindingFlags.NonPublic | BindingFlags.Static);
            // The private static simHandles collection of Calib.WANGPRSLibNet.Api is read through
            // reflection; it must be empty once UnlockSim has returned.
            Assert.True(GprsHelper.UnlockSim("0000"));
            Assert.Empty((System.Collections.IEnumerable)simHandles.GetValue(null));

            // After power-off, the entry that connected before now fails, so ConnectGprs depends
            // on the module state as well as on the entry.
            Assert.True(GprsHelper.TurnOffWanModule());
            Assert.False(GprsHelper.ConnectGprs("DriverTests", "web", "web"));
        }

        [Fact]
        public void GetIMSI_IsEmptyWithoutAModem()
        {
            // With no modem present, GetIMSI returns an empty string, not null and not an
            // exception.
            Assert.Equal("", GprsHelper.GetIMSI());
        }
    }
}
