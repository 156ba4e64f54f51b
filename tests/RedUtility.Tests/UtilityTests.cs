using System;
using RedUtility.Common;
using Xunit;

namespace RedUtility.Tests
{
    public class UtilityTests
    {
        #region Tests
        /// <summary>
        /// Win32Windows is told apart by the minor number, Win32NT by major and minor, and any
        /// other platform is unknown.
        /// </summary>
        [Fact]
        public void OperatingSystemNameFollowsPlatformAndVersion()
        {
            Assert.Equal("Windows 98", Utility.OperatingSystemName(new OperatingSystem(PlatformID.Win32Windows, new Version(4, 10))));
            Assert.Equal("Windows XP", Utility.OperatingSystemName(new OperatingSystem(PlatformID.Win32NT, new Version(5, 1))));
            Assert.Equal("Windows 7", Utility.OperatingSystemName(new OperatingSystem(PlatformID.Win32NT, new Version(6, 1))));
            Assert.Equal("Unknown", Utility.OperatingSystemName(new OperatingSystem(PlatformID.Unix, new Version(6, 1))));
        }
        #endregion Tests
    }
}
