/*
 * Tests RegistryUtils: values that are missing read as fixed defaults, and each value that is set
 * reads back. Each test starts with no product keys in either hive.
 */
using BrisaTia;
using Microsoft.Win32;
using Xunit;

namespace MouseManager.Tests
{
    public class RegistryUtilsTests : RegistryTest
    {
        [Fact]
        public void MissingKeysReadAsDefaults()
        {
            // With no key at all, the local model reads 0; compare with the 4 read once the key
            // exists.
            Assert.Equal(0, RegistryUtils.GetVersionFromRegistryLocal());
            Assert.Equal(0, RegistryUtils.GetVersionFromRegistry());
            Assert.False(RegistryUtils.GetIsFirstPluginFromRegistry());
            Assert.Equal("", RegistryUtils.GetProductCodeFromRegistry());
            Assert.Equal("", RegistryUtils.GetInstallFolder());
            // Eye-comfort settings read 0xFF when nothing is stored.
            Assert.Equal(0xFF, RegistryUtils.EyeComfortSettings);

            // A per-user key without a stored model reads as model 4.
            Registry.CurrentUser.CreateSubKey(MouseKey);
            Assert.Equal(4, RegistryUtils.GetVersionFromRegistryLocal());
        }

        [Fact]
        public void ModelVersionAndFirstPluginValuesAreReadBack()
        {
            // Each setter returns true when its write succeeds.
            Assert.True(RegistryUtils.SetVersionToRegistryLocal(5));
            Assert.True(RegistryUtils.SetVersionToRegistry(6, "code"));
            Assert.True(RegistryUtils.SetIsFirstPluginToRegistry(true));

            Assert.Equal(5, RegistryUtils.GetVersionFromRegistryLocal());
            Assert.Equal(6, RegistryUtils.GetVersionFromRegistry());
            Assert.Equal("code", RegistryUtils.GetProductCodeFromRegistry());
            Assert.True(RegistryUtils.GetIsFirstPluginFromRegistry());

            // Writing false reads back as false, the same as a missing value.
            RegistryUtils.SetIsFirstPluginToRegistry(false);
            Assert.False(RegistryUtils.GetIsFirstPluginFromRegistry());
        }
    }
}
