/*
 * Tests the static helpers in isolation: the key-value config store, reading numbers out of
 * strings such as eth1, R12 or 0x1A, version-string and byte-size formatting, alias-name rules,
 * and version comparison. Only the config test changes state, and it writes the old value back in
 * finally.
 */
using System;
using System.Collections.Generic;
using BELDEVIA.Util;
using BELDEVIA.VersionManage;
using Xunit;

namespace BELDEVIA.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void ConfigValueRoundTripsAndMissingKeyIsNull()
        {
            // A key that is not present gives null rather than an empty string.
            Assert.Null(Utility.GetConfigValue("NoSuchKey"));
            string old = Utility.GetConfigValue("FirmwareUpgradeEnabled");
            try
            {
                Utility.SaveConfigValue("FirmwareUpgradeEnabled", "False");
                Assert.Equal("False", Utility.GetConfigValue("FirmwareUpgradeEnabled"));
                // Saving one key leaves the others as they were.
                Assert.Equal("True", Utility.GetConfigValue("DriverUpgradeEnabled"));
            }
            finally
            {
                Utility.SaveConfigValue("FirmwareUpgradeEnabled", old);
            }
        }

        [Fact]
        public void NumbersAreReadFromRevisionAndAdapterStrings()
        {
            // GetInt takes the digits in the string, so eth1 gives 1 and R196610 gives 196610;
            // null gives 0.
            Assert.Equal(1, Utility.GetInt("eth1"));
            Assert.Equal(196610, Utility.GetInt("R196610"));
            Assert.Equal(0, Utility.GetInt(null));
            Assert.Equal(12, Utility.ToInt32("R12", false));
            // The second argument selects hex, so 0x1A gives 26; R12 read as decimal gives 12, and
            // an empty string throws FormatException.
            Assert.Equal(0x1A, Utility.ToInt32("0x1A", true));
            Assert.Throws<FormatException>(() => Utility.ToInt32("", false));
            Assert.Equal("12", Utility.ToFirmwareVersionString("V12"));
            // 102 becomes 1.2, and 1536 bytes is 1536 / 1024 = 1.5 KB.
            Assert.Equal("1.2", Utility.ToLowcostUSBFirmwareVersionString("102"));
            // Boxed longs in the list are converted to ints.
            Assert.Equal(new List<int> { 2, 3 }, Utility.ObjectListToIntList(new List<object> { 2L, 3L }));
            Assert.Equal("1.5 KB", Utility.ConvertBytes(1536));
        }

        [Fact]
        public void AliasNamesStartWithALetter()
        {
            // Accepted when the first character is a letter; a leading digit, a space or empty
            // text is refused.
            Assert.True(Utility.IsValidAliasName("PXIe1011_0"));
            Assert.False(Utility.IsValidAliasName("1abc"));
            Assert.False(Utility.IsValidAliasName("a b"));
            Assert.False(Utility.IsValidAliasName(""));
        }

        [Fact]
        public void NonNumericVersionPartIsNewerThanNumericOne()
        {
            // A non-numeric part ranks newer than a numeric one, so 1.x beats 1.2. A leading V is
            // ignored and parts compare as numbers, so 10 beats 9.
            Assert.Equal(1, VersionUtility.CompareVersion("1.x", "1.2"));
            Assert.Equal(-1, VersionUtility.CompareVersion("1.2", "1.x"));
            Assert.Equal(1, VersionUtility.CompareVersion("V2.10", "2.9"));
        }
    }
}
