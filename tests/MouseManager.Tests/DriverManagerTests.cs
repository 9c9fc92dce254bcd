using System;
using System.Threading.Tasks;
using BrisaTia;
using Xunit;

namespace MouseManager.Tests
{
    public class DriverManagerTests
    {
        [Fact]
        public void RunProcessWaitsForAChildThatPrintsMoreThanThePipeHolds()
        {
            Task<int> run = Task.Run(() => DriverManager.RunProcess("/bin/sh", "-c \"head -c 1000000 /dev/zero; exit 3\"", true));

            Assert.True(run.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(3, run.Result);
        }

        [Fact]
        public void DeviceNodeToolsCountACleanExitAsSuccessAndAFailedOneAsFailure()
        {
            // devcon exits with 0 on success and 2 on failure; true and ls (which cannot find the
            // files named in its arguments) do the same.
            Assert.True(DriverManager.CreateDeviceNode(@"USB\VID_1A7C&PID_0195", "/bin/true", "evomouse.inf"));
            Assert.True(DriverManager.DeleteDeviceNode("/bin/true", @"USB\VID_1A7C&PID_0195"));
            Assert.False(DriverManager.CreateDeviceNode(@"USB\VID_1A7C&PID_0195", "/bin/ls", "evomouse.inf"));
            Assert.False(DriverManager.DeleteDeviceNode("/bin/ls", @"USB\VID_1A7C&PID_0195"));
        }
    }
}
