/*
 * Exercises the settings view models against the registry that RegistryTest provides. Each test
 * seeds stored values through RegistryUtils or ButtonAssignment, then builds a view model and
 * calls LoadData. It then changes properties or selections and calls SaveChanges or a submit
 * method, and finally reads the registry back to check what was written. Constants.AppVersion is
 * static state shared by all view models, so it has to agree with the version stored in the
 * registry. The constructor and the model 5 test set both in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrisaTia;
using Microsoft.Win32;
using QuavaNex.Classes;
using QuavaNex.Helper;
using QuavaNex.ViewModels;
using Xunit;
using Constants = QuavaNex.Classes.Constants;

namespace MouseManager.Tests
{
    /// <summary>
    /// The settings program's tabs and dialogs, through their view models as TabsViewModel loads
    /// and saves them, for model 4 unless a test says otherwise. Calls into user32 (the manager's
    /// window messages, SystemParametersInfo) fail here and are logged by the view models.
    /// </summary>
    public class SettingsTabTests : RegistryTest
    {
        /// <summary>
        /// Every test starts from the default button assignments for model 4. AppVersion is read
        /// back from the registry so that the static value matches what was just stored.
        /// </summary>
        public SettingsTabTests()
        {
            ButtonAssignment.PopulateRegistryWithDefaults(true);
            RegistryUtils.SetVersionToRegistryLocal(4);
            Constants.AppVersion = RegistryUtils.GetVersionFromRegistryLocal();
        }

        /// <summary>
        /// Builds the buttons tab with no owner and its own keystroke and launch dialogs.
        /// MakeVersionChanges runs before the caller's LoadData, which is the order the tests below
        /// use.
        /// </summary>
        private static MouseButtonsViewModel ButtonsTab()
        {
            var buttons = new MouseButtonsViewModel(null, new KeyStrokeRecordingViewModel(), new LaunchApplicationViewModel());
            buttons.MakeVersionChanges();
            return buttons;
        }

        [Fact]
        public void TheButtonsTabLoadsStoredFunctionsAndSavesAChangeToEveryModelAndTheRootTree()
        {
            // Stored value 47 for the second button must load as selected index 47, which the
            // regular list shows as Undo. The keystroke record is not edited here, and the last
            // assertion checks that it survives the save unchanged.
            RegistryUtils.SetMouseButtonOption(4, "MButton2", "47");
            RegistryUtils.SetMouseButtonOption(4, "KeyStrokeRecord2", "17+65+");
            MouseButtonsViewModel buttons = ButtonsTab();
            buttons.LoadData(false);

            Assert.Equal(47, buttons.SecondFuctionSelected);
            Assert.Equal("Undo", buttons.RegularButtons[buttons.SecondFuctionSelected]);
            Assert.Equal("Horizontal Scroll", buttons.ExtendedButtons[buttons.SixthFunctionSelectedButton]);

            // Copy is chosen by its position in ButtonFunctionsRegular, and the save stores it as
            // 9 for button 5. Index 42 of the extended list for button 6 is stored as 49. After
            // that change, IsSecondaryFunctions is expected to be true.
            buttons.SelectedIndexChanged(nameof(buttons.FifthFuctionSelected), Constants.ButtonFunctionsRegular.FindIndex(b => b.Text == "Copy"));
            buttons.SelectedIndexChanged(nameof(buttons.SixthFunctionSelectedButton), 42);
            Assert.True(buttons.IsSecondaryFunctions);
            buttons.SaveChanges();

            // SaveChanges writes model 4 and also copies button 5's function to model 3, to the
            // root user key and to model 5. In model 5 it is stored under MButton4.
            Assert.Equal("9", RegistryUtils.GetMouseButtonOption(4, "MButton5"));
            Assert.Equal("49", RegistryUtils.GetMouseButtonOption(4, "MButton6"));
            Assert.Equal("9", RegistryUtils.GetMouseButtonOption(5, "MButton4"));
            Assert.Equal("9", RegistryUtils.GetMouseButtonOption(3, "MButton5"));
            Assert.Equal("9", User().GetValue("MButton5"));
            Assert.Equal("17+65+", User().GetValue("KeyStrokeRecord2"));
        }

        [Fact]
        public void RestoringDefaultsSelectsTheModelsDefaultFunctionsEvenWithoutStoredSettings()
        {
            // Storing Undo on the first button shows that RestoreDefaultSettings replaces stored
            // values rather than keeping them.
            RegistryUtils.SetMouseButtonOption(4, "MButton1", "47");
            MouseButtonsViewModel buttons = ButtonsTab();
            buttons.LoadData(false);

            buttons.RestoreDefaultSettings();

            Assert.Equal("Left Click", buttons.RegularButtons[buttons.FirstFuctionSelected]);

            // With the whole key tree deleted, the defaults can only come from the model itself,
            // not from anything stored.
            Registry.CurrentUser.DeleteSubKeyTree(MouseKey);
            MouseButtonsViewModel fresh = ButtonsTab();
            fresh.LoadData(false);
            fresh.RestoreDefaultSettings();
            Assert.Equal("Left Click", fresh.RegularButtons[fresh.FirstFuctionSelected]);
        }

        [Fact]
        public void TheKeystrokeDialogTurnsStoredCodesIntoTextAndBack()
        {
            var dialog = new KeyStrokeRecordingViewModel();
            bool submitted = false;
            dialog.MouseButtonsKeyRecordingSubmit += (sender, e) => submitted = true;

            // The stored codes parse to Ctrl+Shift+Num 2, and the trailing 300 loads as a left
            // click. After switching to a right click, Submit keeps the same text but writes 301
            // as the last code.
            dialog.SetTextValue(Helper.ParseKeyStrokeRegistryValue("162+16+98+300+"), "162+16+98+300+");
            Assert.Equal("Ctrl+Shift+Num 2", dialog.KeyCombination);
            Assert.True(dialog.IsLeftClick);

            dialog.IsLeftClick = false;
            dialog.IsRightClick = true;
            dialog.Submit();

            Assert.True(submitted);
            Assert.Equal("Ctrl+Shift+Num 2", dialog.Collection);
            Assert.Equal("162+16+98+301+", dialog.RegistryKeyString);
        }

        [Fact]
        public void TheClickTabSavesAndLoadsItsSettings()
        {
            // With no stored keys at all, LoadData must still finish and clear IsLoading.
            Registry.CurrentUser.DeleteSubKeyTree(MouseKey);
            var fresh = new ClickViewModel();
            fresh.LoadData(false);
            Assert.False(fresh.IsLoading);

            // UpDownAutoClick is never set before saving, and it reloads as 1.
            var click = new ClickViewModel { ClickLock = true, UpDownClickLock = 2.5m, AutoClick = true, SingleClick = false, DoubleClick = true };
            click.SaveChanges();

            var loaded = new ClickViewModel();
            loaded.LoadData(false);

            Assert.True(loaded.ClickLock && loaded.AutoClick && loaded.DoubleClick);
            Assert.False(loaded.SingleClick);
            Assert.Equal(2.5m, loaded.UpDownClickLock);
            Assert.Equal(1m, loaded.UpDownAutoClick);
        }

        [Fact]
        public void TheEyeComfortTabReadsNotSetAsDefaultsAndKeepsItsChoices()
        {
            // Values that are not set load as defaults, which makes all five of these flags true.
            var eyeComfort = new EyeSaverViewModel();
            eyeComfort.LoadData(false);
            Assert.True(eyeComfort.IsEyeSaver && eyeComfort.IsBrightnessIndicator && eyeComfort.Shift && eyeComfort.ColorDefault && eyeComfort.UndimPopups);

            // Each choice has partners: turning ShiftWin, Color5500 and DimPopups on must make
            // Shift, ShiftAlt, ColorDefault and UndimPopups reload as false.
            eyeComfort.IsEyeSaver = false;
            eyeComfort.Shift = false;
            eyeComfort.ShiftWin = true;
            eyeComfort.ColorDefault = false;
            eyeComfort.Color5500 = true;
            eyeComfort.DimPopups = true;
            eyeComfort.SaveChanges();

            var loaded = new EyeSaverViewModel();
            loaded.LoadData(false);
            Assert.False(loaded.IsEyeSaver || loaded.Shift || loaded.ShiftAlt || loaded.ColorDefault || loaded.UndimPopups);
            Assert.True(loaded.IsBrightnessIndicator && loaded.ShiftWin && loaded.Color5500 && loaded.DimPopups);
        }

        [Fact]
        public void AFreshInstallOnModel5AddsTheDefaultProgramsEnabledOnceWithExcelsHorizontalScrollAndTogglesItOff()
        {
            // Both the stored version and the static AppVersion are set to 5. LoadData(true) then
            // adds one enabled program entry for each default binding and turns horizontal scroll
            // on.
            RegistryUtils.SetVersionToRegistryLocal(5);
            Constants.AppVersion = 5;
            var hScroll = new HScrollViewModel();
            hScroll.MakeVersionChanges();
            hScroll.LoadData(true);

            string[] programs = RegistryUtils.GetSpecificApplications(5);
            Assert.Equal(BrisaTia.Constants.ZalreviaMouseAppsDefaultBindings.Count, programs.Length);
            Assert.All(programs, program => Assert.Equal("1", RegistryUtils.GetMouseButtonOption(5, "Enabled", @"\App\" + program)));
            Assert.True(hScroll.HorizontalScroll);
            Assert.True(RegistryUtils.HorizontalScrollRegistry);
            // A program's changed function must survive a second LoadData(true), so the default
            // programs are added only once.
            RegistryUtils.SetMouseButtonOption(5, "MButton1", "47", "Microsoft Word");

            hScroll.LoadData(true);
            Assert.Equal("47", RegistryUtils.GetMouseButtonOption(5, "MButton1", @"\App\Microsoft Word"));

            // After CheckBox_Click, SaveButtonSettings and SaveChanges, the global flag is off.
            // The horizontal scroll check for the program fails, and that program's button 5 is
            // stored as 0.
            hScroll.HorizontalScroll = false;
            hScroll.CheckBox_Click();
            hScroll.SaveButtonSettings();
            hScroll.SaveChanges();

            Assert.False(hScroll.VerifyHorisontalScrollSetting("EXCEL.EXE"));
            Assert.False(RegistryUtils.HorizontalScrollRegistry);
            Assert.Equal("0", RegistryUtils.GetMouseButtonOption(5, "MButton5", @"\App\Microsoft Excel"));
        }

        [Fact]
        public void TheWheelTabLoadsAndSavesTheStoredAcceleration()
        {
            // A stored limit of 7 loads as acceleration enabled at level 7. Disabling acceleration
            // and saving stores a limit of 0.
            RegistryUtils.ScrollAccelerationLimit = 7;
            var wheel = new WheelViewModel(null);
            wheel.LoadData(false);
            Assert.True(wheel.EnableAcceleration);
            Assert.Equal(7, wheel.AcceleratedScroll);

            wheel.EnableAcceleration = false;
            wheel.SaveChanges();
            Assert.Equal(0u, RegistryUtils.ScrollAccelerationLimit);
        }
    
        [Fact]
        public void AnImportRaisesItsEventAndRestoresTheExportedSettings()
        {
            // The export records EyeComfortSettings 5 and model 6's first button as it stands
            // then, which the last assertion shows is 1. The import must undo both changes made
            // after the export.
            string file = Path.GetTempFileName();
            RegistryUtils.EyeComfortSettings = 5;
            var update = new UpdateViewModel(null);
            update.ExportSettings(file);
            RegistryUtils.EyeComfortSettings = 2;
            RegistryUtils.SetMouseButtonOption(6, "MButton1", "47");
            bool imported = false;
            update.UpdateTabImportSubmit += (sender, e) => imported = true;

            update.ImportSettings(file);

            Assert.True(imported);
            Assert.Equal(5, RegistryUtils.EyeComfortSettings);
            Assert.Equal("1", RegistryUtils.GetMouseButtonOption(6, "MButton1"));
            File.Delete(file);
        }

        [Theory]
        [InlineData("[6, 1, 0, 0]", true)]
        [InlineData("[6, 0, 9, 3]", false)]
        public void TheUpdateTabReportsOnlyANewerVersion(string version, bool announced)
        {
            string file = Path.GetTempFileName();
            // The update info is a local JSON file reached through a file URI stored under
            // UpdateInfoAddress. Of the two versions, only [6, 1, 0, 0] is reported as newer, and
            // LoadData records the outcome as UpdateAvailable 1 or 0.
            File.WriteAllText(file, "{ \"version\": " + version + ", \"url\": \"https://www.rentador.com\", \"changelog\": [ \"Fixes\" ] }");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.Subkey))
                key.SetValue(Constants.UpdateInfoAddress, new Uri(file).AbsoluteUri);
            var update = new UpdateViewModel(null);

            update.LoadData(false);

            Assert.Equal(announced, update.IsUpdateAvailable);
            Assert.Equal(announced ? "1" : "0", User().GetValue(Constants.UpdateAvailable));
            File.Delete(file);
        }

        [Fact]
        public void ThePerProgramDialogSavesAChangedProgramAndDeletesAnother()
        {
            // Seeds two programs, each with a full path, an enabled status and all ten model 4
            // buttons set to function 1.
            Constants.SecondaryFnButton = 6;
            foreach (string program in new[] { "notepad", "calc" })
            {
                ButtonAssignment.AddSpecificApplicationFullpath(program, program + ".exe");
                ButtonAssignment.AddSpecificApplicationEnabledStatus(program, true);
                ButtonAssignment.KeepButtonFunctions(4, Enumerable.Range(0, 10).Select(i => new ButtonFunction { Function = 1 }).ToList(), program);
            }
            var dialog = new CustomizeFunctionViewModel(null, new KeyStrokeRecordingViewModel(), new LaunchApplicationViewModel());
            // Activation loads the list after subscribing to the shared dialogs through WPF's
            // generic WeakEventManager, which Mono lacks; the list is loaded as activation does.
            // A second activation lists each program once.
            for (int activation = 0; activation < 2; activation++)
                typeof(CustomizeFunctionViewModel).GetMethod("FetchRegistration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dialog, new object[] { @"\App" });
            Assert.Equal(2, dialog.Programs.Count);

            // The first program listed is deleted, and the other takes its place in the panels.
            string kept = dialog.Programs[1].ApplicationName, deleted = dialog.Programs[0].ApplicationName;
            // The change is made while program 1 is selected, before program 0 is deleted.
            // Afterwards the panels show the kept program, and its second function is still 47.
            dialog.SelectedProgramIndex = 1;
            dialog.SelectedIndexChanged(nameof(dialog.SecondFuctionSelected), 47);
            dialog.SelectedProgramIndex = 0;
            dialog.Delete();
            Assert.Equal(47, dialog.SecondFuctionSelected);
            // Sumbit writes the kept program's change to models 4 and 5 and to the root App key,
            // and removes the deleted program's key, so opening it yields null.
            dialog.Sumbit();

            Assert.Equal(new[] { kept }, RegistryUtils.GetSpecificApplications(5));
            Assert.Equal("47", RegistryUtils.GetMouseButtonOption(4, "MButton2", @"\App\" + kept));
            Assert.Equal("47", RegistryUtils.GetMouseButtonOption(5, "MButton2", @"\App\" + kept));
            Assert.Equal("47", User(@"\App\" + kept).GetValue("MButton2"));
            Assert.Null(User(@"\App\" + deleted));
        }
    }
}
