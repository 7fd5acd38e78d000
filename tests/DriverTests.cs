using System;
using System.Drawing;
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
        private readonly IDevice previousDevice = DeviceInfo.CurrentDevice;

        public void Dispose()
        {
            DeviceInfo.CurrentDevice = previousDevice;
        }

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

            Assert.Equal(dll, device.GetType().Assembly.GetName().Name);
            Assert.Equal(type, device.DeviceType);
            // The G500 replaces an id shorter than 6 characters with a fixed one.
            string name = Environment.MachineName;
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

            foreach (bool on in new[] { false, true })
            {
                device.SetWLANState(on);
                Assert.Equal(on, device.GetWLANState());
                device.AutoPowerOffEnabled = on;
                Assert.Equal(on, device.AutoPowerOffEnabled);
            }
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
                form.Location = new Point(30, 40);
                device.MakeFullScreen(form, true);

                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                Assert.Equal(Point.Empty, form.Location);
                Assert.Equal(new Size(width, height), form.Size);
                Assert.Equal(new Size(device.ScreenWidth, device.ScreenHeight), form.Size);
            }
        }

        [Fact]
        public void DTX30_InitialisePowersWlanOn()
        {
            IDevice device = Load(DeviceFactory.DeviceType.CASIO_DTX30);
            device.SetWLANState(false);

            Assert.True(device.Initialise());
            Assert.True(device.GetWLANState());
        }

        [Fact]
        public void DeviceHelper_MapsTheModelToItsDeviceType()
        {
            Assert.Equal(DeviceFactory.DeviceType.CASIO_DTX30, DeviceHelper.GetDeviceType());
        }

        [Fact]
        public void ConnectGprs_NeedsThePoweredModuleAndAnExistingEntry()
        {
            Assert.True(GprsHelper.TurnOnWanModule());
            Assert.False(GprsHelper.ConnectGprs("NoSuchEntry", "web", "web"));
            Assert.False(GprsHelper.DisconnectGprs());

            Assert.True(GprsHelper.CreateRasEntry("DriverTests", "internet", "*99#"));
            Assert.True(GprsHelper.ConnectGprs("DriverTests", "web", "web"));
            Assert.True(GprsHelper.DisconnectGprs());
            Assert.False(GprsHelper.DisconnectGprs());

            Assert.True(GprsHelper.TurnOffWanModule());
            Assert.False(GprsHelper.ConnectGprs("DriverTests", "web", "web"));
        }

        [Fact]
        public void GetIMSI_IsEmptyWithoutAModem()
        {
            Assert.Equal("", GprsHelper.GetIMSI());
        }
    }
}
