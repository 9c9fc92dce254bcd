/*
 * Tests how ButtonAssignment stores button functions in HKCU under MouseKey. Each model has a
 * numbered subkey, and the root key holds the values that are in use. The tests cover default
 * values per model, the conversion of one model's functions to the other models, keys per program
 * under App, copying a model's subtree to the root, and the list of programs. RegistryTest deletes
 * the product's keys before each test, so every test first sets up the values it needs.
 */
using System.Collections.Generic;
using System.Linq;
using BrisaTia;
using Microsoft.Win32;
using Xunit;

namespace MouseManager.Tests
{
    public class ButtonAssignmentTests : RegistryTest
    {
        /// <summary>
        /// Returns one ButtonFunction per argument, in the same order, with only Function set; list
        /// index i matches Constants.ButtonFunctionRegkeys[i].
        /// </summary>
        private static List<ButtonFunction> Functions(params int[] functions)
        {
            return functions.Select(f => new ButtonFunction { Function = f }).ToList();
        }

        [Fact]
        public void PopulateRegistryWithDefaultsWritesEachModelAndKeepsAnExistingOneWithoutForce()
        {
            // Gives model 5 a key before the non-forced pass, so the test can show that a model
            // which already has a key is left alone.
            Registry.CurrentUser.CreateSubKey(MouseKey + @"\5").SetValue("MButton1", "47");

            ButtonAssignment.PopulateRegistryWithDefaults(false);

            // Models 3, 4 and 6 had no key, so each receives every default binding in order, plus
            // an empty KeyStrokeRecord1.
            foreach (int model in new[] { 3, 4, 6 })
            {
                int[] defaults = Constants.ZalreviaMouseButtonsDefaultBindings[model];
                for (int i = 0; i < defaults.Length; i++)
                    Assert.Equal(defaults[i].ToString(), RegistryUtils.GetMouseButtonOption(model, Constants.ButtonFunctionRegkeys[i]));
                Assert.Equal("", User(@"\" + model).GetValue("KeyStrokeRecord1"));
            }
            // Model 5 is skipped as a whole rather than merged: its "47" remains, and MButton2 was
            // never written, which GetMouseButtonOption reads as "".
            Assert.Equal("47", RegistryUtils.GetMouseButtonOption(5, "MButton1"));
            Assert.Equal("", RegistryUtils.GetMouseButtonOption(5, "MButton2"));

            // With force set, model 5 is rewritten as well, so MButton1 loses the seeded "47".
            ButtonAssignment.PopulateRegistryWithDefaults(true);
            Assert.Equal("1", RegistryUtils.GetMouseButtonOption(5, "MButton1"));
        }

        [Fact]
        public void KeepButtonFunctionsWritesTheCurrentModelAsIsAndConvertsForTheOthers()
        {
            // Writes defaults first, so the slots that the conversion leaves out still hold each
            // model's defaults.
            ButtonAssignment.PopulateRegistryWithDefaults(true);
            List<ButtonFunction> functions = Functions(1, 9, 2, 37, 6, 50, 3, 8, 47, 31);
            // Puts the keystroke on index 4 so the test can follow it into another model's slot.
            functions[4].KeyStrokeRecordReg = "17+65+";

            ButtonAssignment.KeepButtonFunctions(4, functions);

            // The model being set (4) gets the list unchanged, both under its own subkey and at
            // the root key.
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(functions[i].Function.ToString(), RegistryUtils.GetMouseButtonOption(4, Constants.ButtonFunctionRegkeys[i]));
                Assert.Equal(functions[i].Function.ToString(), User().GetValue(Constants.ButtonFunctionRegkeys[i]));
            }
            // Rule 4 to 5: button 4 lands at index 3 with its keystroke, button 5 at index 4, and
            // index 5 keeps model 5's default.
            Assert.Equal("6", RegistryUtils.GetMouseButtonOption(5, "MButton4"));
            Assert.Equal("17+65+", RegistryUtils.GetMouseButtonOption(5, "KeyStrokeRecord4"));
            Assert.Equal("50", RegistryUtils.GetMouseButtonOption(5, "MButton5"));
            Assert.Equal("0", RegistryUtils.GetMouseButtonOption(5, "MButton6"));
            // Rule 4 to 3: buttons 6 to 10 are dropped and keep model 3's defaults.
            Assert.Equal("37", RegistryUtils.GetMouseButtonOption(3, "MButton4"));
            Assert.Equal("0", RegistryUtils.GetMouseButtonOption(3, "MButton6"));
        }

        [Fact]
        public void KeepButtonFunctionsForAProgramWritesUnderItsAppKey()
        {
            ButtonAssignment.PopulateRegistryWithDefaults(true);
            ButtonAssignment.AddSpecificApplicationFullpath("notepad", @"C:\Windows\notepad.exe");

            // For model 6 with a program, the tenth value (32) goes to MButton4SecondaryFunc under
            // App\Notepad, and the converted list is written under model 5's App\Notepad too,
            // where 50 from index 5 becomes MButton5.
            ButtonAssignment.KeepButtonFunctions(6, Functions(1, 9, 2, 37, 6, 50, 3, 8, 47, 32), "notepad");

            Assert.Equal("32", RegistryUtils.GetMouseButtonOption(6, "MButton4SecondaryFunc", @"\App\Notepad"));
            Assert.Equal("32", User(@"\App\Notepad").GetValue("MButton4SecondaryFunc"));
            Assert.Equal("50", RegistryUtils.GetMouseButtonOption(5, "MButton5", @"\App\Notepad"));
            // The root's own values are not touched; functions for a program go only under App
            // subkeys.
            Assert.Null(User().GetValue("MButton4SecondaryFunc"));
        }

        [Fact]
        public void CloneCopiesTheModelsValuesAndAppTreeToTheRootAndIgnoresAnUnknownModel()
        {
            ButtonAssignment.PopulateRegistryWithDefaults(true);
            ButtonAssignment.AddSpecificApplicationFullpath("excel", "excel.exe");
            Registry.CurrentUser.OpenSubKey(MouseKey, true).SetValue("Other", "kept");

            // Model 7 has no key, so nothing is copied and the root still has no MButton1.
            ButtonAssignment.CloneSystrayRegistryKeysToMouseExecTree(7);
            Assert.Null(User().GetValue("MButton1"));

            ButtonAssignment.CloneSystrayRegistryKeysToMouseExecTree(5);

            // The root receives model 5's values and its App tree, while a root value that model 5
            // lacks ("Other") is kept, so copying merges into the root instead of replacing it.
            Assert.Equal("50", User().GetValue("MButton5"));
            Assert.Equal("excel.exe", User(@"\App\Excel").GetValue("AppFullPath"));
            Assert.Equal("kept", User().GetValue("Other"));
            Assert.Equal("0", User().GetValue("MButton6"));
        }

        [Fact]
        public void TheProgramListIsAddedEnabledAndDeletedAcrossModelsAndTheRoot()
        {
            ButtonAssignment.PopulateRegistryWithDefaults(true);

            ButtonAssignment.AddSpecificApplicationFullpath("word", "winword.exe");
            ButtonAssignment.AddSpecificApplicationEnabledStatus("word", false);
            ButtonAssignment.AddSpecificApplicationFullpath("chrome", "chrome.exe");

            // Every model 3 to 6 gets both programs; a program with no explicit status reads as
            // enabled.
            foreach (int model in new[] { 3, 4, 5, 6 })
            {
                Assert.Equal(new[] { "chrome", "word" }, RegistryUtils.GetSpecificApplications(model).OrderBy(n => n));
                Assert.False(RegistryUtils.GetSpecificApplicationEnableStatus(model, "word"));
                Assert.True(RegistryUtils.GetSpecificApplicationEnableStatus(model, "chrome"));
            }
            // The executable's name is matched without its extension and regardless of case:
            // "WINWORD" finds "winword.exe".
            Assert.True(RegistryUtils.CheckAppName("WINWORD"));

            ButtonAssignment.DeleteSpecificApplication("word");
            Assert.Equal(new[] { "chrome" }, RegistryUtils.GetSpecificApplications(4));
            // Deleting a program also removes it from the names that CheckAppName matches.
            Assert.False(RegistryUtils.CheckAppName("winword"));

            ButtonAssignment.DeleteAllSpecificApplications();
            // The App keys are removed entirely, under the models and at the root, not just
            // emptied.
            Assert.Null(User(@"\4\App"));
            Assert.Null(User(@"\App"));
        }
    }
}
