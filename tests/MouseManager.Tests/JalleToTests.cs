using BrisaTia;
using Xunit;

namespace MouseManager.Tests
{
    public class JalleToTests : RegistryTest
    {
        public JalleToTests()
        {
            ButtonAssignment.PopulateRegistryWithDefaults(true);
            RegistryUtils.SetVersionToRegistryLocal(4);
            // Without this flush, Mono could still hold the values in this process's cache, and
            // the agent would start from stale files.
            SyncRegistry();
        }

        [Fact]
        public void APluggedMouseOfAnotherModelIsStoredAndItsButtonsCloned()
        {
            using (DevicesFile devices = new DevicesFile())
            {
                devices.AddKeyboard();
                devices.AddMouse("1a7c", "0195", "Rentador VerticalMouse 5", 0);
                using (RunningProgram agent = new RunningProgram("JalleTo.exe", devices.Path))
                {
                    Assert.Contains(@"Found USB\VID_1A7C&PID_0195\mouse0 Rentador VerticalMouse 5 ZALREVIA5", agent.WaitForLine("Found"));
                    agent.WaitForLine("ZalreviaMouseExec started: NO_START_SYSTRAY");

                    // WaitFor re-reads the registry files until the agent's write is visible,
                    // because Mono can write a change out up to 3 s after it is made.
                    RunningProgram.WaitFor(() => "50" == (string)User().GetValue("MButton5"));
                    Assert.Equal(5, RegistryUtils.GetVersionFromRegistryLocal());
                    // The root now holds model 5's values, including the "0" in MButton6.
                    Assert.Equal("0", User().GetValue("MButton6"));
                }
            }
        }

        [Fact]
        public void AnUnsupportedMouseChangesNothingAndALaterSupportedOneIsPickedUp()
        {
            using (DevicesFile devices = new DevicesFile())
            {
                // A mouse with vendor 046d is not a supported model, so the agent reports "Not
                // found".
                devices.AddMouse("046d", "0195", "Other mouse", 0);
                using (RunningProgram agent = new RunningProgram("JalleTo.exe", devices.Path))
                {
                    agent.WaitForLine("Not found");
                    agent.WaitForLine("ZalreviaMouseExec started: NO_START_SYSTRAY");
                    // Flushes before reading, so the asserts see what the agent left in the files
                    // rather than this process's cache.
                    SyncRegistry();
                    Assert.Equal(4, RegistryUtils.GetVersionFromRegistryLocal());
                    Assert.Null(User().GetValue("MButton1"));

                    // Appended while the agent runs; the watcher sees the new mouse1 entry at its
                    // next poll and reports it as plugged in.
                    devices.AddMouse("1a7c", "0197", "Rentador VerticalMouse Detent", 1);
                    agent.WaitForLine("PluggedIN");
                    agent.WaitForLine("ZalreviaMouseExec started: NO_START_SYSTRAY");
                    // Product 0197 leads to model 6 once the agent has handled the new mouse.
                    RunningProgram.WaitFor(() => RegistryUtils.GetVersionFromRegistryLocal() == 6);
                }
            }
        }
    }
}
