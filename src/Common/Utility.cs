/*
 * Helpers that describe the running operating system as text for the export header: a display name
 * mapped from the platform and version numbers, and the raw version string.
 */
using System;
using System.Windows.Forms;

namespace RedUtility.Common
{
    internal static class Utility
    {
        /// <summary>
        /// Get the current OS name
        /// </summary>
        /// <param name="os">pass in the OperatingSystem object, if the method was called to get the values for other scenarios</param>
        /// <returns>returns the display string for the current OS type in a human-readable format.
        /// For example, Windows Vista, Windows XP, or Windows 98.</returns>
        public static string OperatingSystemName(OperatingSystem os = null)
        {
            // The default null stands for the current process's Environment.OSVersion. A caller
            // passes an object only to name some other version.
            if (os == null)
            {
                os = Environment.OSVersion;
            }

            string OSNameString = "Unknown";

            // Matches the platform first, then the major and minor numbers. Win32NT with version
            // 6.1 gives Windows 7, and Win32Windows with minor 10 gives Windows 98. Any
            // combination not listed, such as NT 6.2 or 10.0, or any other platform, keeps
            // Unknown.
            switch (os.Platform)
            {
                case PlatformID.Win32Windows:
                    {
                        switch (os.Version.Minor)
                        {
                            case 0:
                                OSNameString = "Windows 95";
                                break;

                            case 10:
                                OSNameString = "Windows 98";
                                break;

                            case 90:
                                OSNameString = "Windows ME";
                                break;
                        }
                        break;
                    }
                case PlatformID.Win32NT:
                    {
                        switch (os.Version.Major)
                        {
                            case 3:
                                OSNameString = "Windows NT 3.51";
                                break;

                            case 4:
                                OSNameString = "Windows NT 4";
                                break;

                            case 5:
                                if (os.Version.Minor == 0)
                                {
                                    OSNameString = "Windows 2000";
                                }
                                else if (os.Version.Minor == 1)
                                {
                                    OSNameString = "Windows XP";
                                }
                                else if (os.Version.Minor == 2)
                                {
                                    OSNameString = "Windows Server 2003";
                                }

                                break;

                            case 6:
                                if (os.Version.Minor == 0)
                                {
                                    OSNameString = "Windows Vista";
                                }
                                else if (os.Version.Minor == 1)
                                {
                                    OSNameString = "Windows 7";
                                }

                                break;
                        }
                        break;
                    }
            }
            return OSNameString;
        }

        public static string OperatingSystemVersion()
        {
            // Returns the dotted numbers of Environment.OSVersion.Version, not a name, so it
            // always reflects the current process even when OperatingSystemName was given another
            // object.
            OperatingSystem os = Environment.OSVersion;
            return os.Version.ToString();
        }        
    }
}
