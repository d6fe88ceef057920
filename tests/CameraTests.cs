/*
 * Drives MainDataModel and its Device switches against the camera library, which the constructor
 * points at two named cameras and a log file through environment variables. The tests expect one
 * log line for each command the library is sent, and Sent reads those lines back. xUnit builds a
 * new instance for each test, so each test gets its own empty log, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LORNETEC.Core.DataModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the data model against the camera library's stand-in, which keeps one state per
    /// process: these tests run one after another.
    /// </summary>
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file empty, so Sent returns no lines when nothing was sent.
        /// </summary>
        private readonly string _log = Path.GetTempFileName();

        public CameraTests()
        {
            Environment.SetEnvironmentVariable("CAMERA_STUB_DEVICES", "Left;Right");
            Environment.SetEnvironmentVariable("CAMERA_STUB_LOG", _log);
        }

        public void Dispose()
        {
            File.Delete(_log);
        }

        private string[] Sent() => File.ReadAllLines(_log);

        [Fact]
        public void ListsTheConnectedCamerasWithTheDefaultLabels()
        {
            using (var model = new MainDataModel())
            {
                Assert.Equal(new[] { "Left", "Right" }, model.Devices.Select(device => device.Name));
                Assert.Equal(new[] { "Strobe", "LED", "GPIO 2", "GPIO 3", "GPIO 4", "GPIO 5" },
                    new[] { model.Led1Label, model.Led2Label, model.Led3Label, model.Led4Label, model.Led5Label, model.Led6Label });
            }
        }

        [Fact]
        public void EachSwitchDrivesTheOutputThatTheOrderGivesOncePerChange()
        {
            using (var model = new MainDataModel())
            {
                var device = model.Devices[1];
                device.Led1State = true;
                device.Led2State = true;
                device.Led3State = true;
                device.Led4State = true;
                device.Led5State = true;
                device.Led6State = true;
                // Setting a switch to the value it already holds sends nothing; Led6 then going
                // false sends the gpio 5 off line.
                device.Led1State = true;
                device.Led6State = false;

                Assert.Equal(new[]
                {
                    "Right strobe 1", "Right led 1", "Right gpio 2 1", "Right gpio 3 1", "Right gpio 4 1",
                    "Right gpio 5 1", "Right gpio 5 0",
                }, Sent());
            }
        }

        [Fact]
        public void AnOrderValueOutsideTheOutputKindsSendsNothingButTheFlagChanges()
        {
            using (var model = new MainDataModel())
            {
                // With order {5,6,-1,0,1,2}, switch 1 drives kind 5, which is gpio 5, while kinds
                // 6 and -1 for switches 2 and 3 send nothing; index 1 gives the Right camera.
                var device = new Device(1, new[] { 5, 6, -1, 0, 1, 2 });
                device.Led1State = true;
                device.Led2State = true;
                device.Led3State = true;

                Assert.True(device.Led2State);
                Assert.True(device.Led3State);
                Assert.Equal(new[] { "Right gpio 5 1" }, Sent());
            }
        }

        [Fact]
        public void AfterDisposeASwitchThrowsWithTheLibrarysText()
        {
            var model = new MainDataModel();
            var device = model.Devices[0];
            model.Dispose();

            var error = Assert.Throws<ExternalException>(() => device.Led2State = true);
            Assert.Equal("The library is not initialised", error.Message);
            Assert.Empty(Sent());
        }

        /// <summary>
        /// NoInlining keeps the model's only reference inside this method's frame, so nothing in
        /// the test still holds it when the collector runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Device FirstDeviceOfADroppedModel() => new MainDataModel().Devices[0];

        [Fact]
        public void ADroppedModelShutsTheLibraryDownWhenFinalized()
        {
            var device = FirstDeviceOfADroppedModel();
            GC.Collect();
            // WaitForPendingFinalizers lets the model's finalizer finish before the switch is
            // tried.
            GC.WaitForPendingFinalizers();

            var error = Assert.Throws<ExternalException>(() => device.Led2State = true);
            Assert.Equal("The library is not initialised", error.Message);
        }
    }
}
