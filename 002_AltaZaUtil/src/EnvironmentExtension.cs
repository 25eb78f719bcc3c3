/*
 * Reports whether the runtime platform number matches one of three values. It also maps the
 * platform number plus the OS major and minor version to a Windows release through a fixed lookup
 * table.
 */
using System;
using System.Collections.Generic;

namespace AltaZa.Util
{
    public class EnvironmentExtension
    {
        /// <summary>
        /// Each key is the platform, major and minor numbers written one after another as decimal
        /// digits and read back as one integer.
        /// </summary>
        private static readonly Dictionary<int,WinOSVersion> _operatingSystem = new Dictionary<int, WinOSVersion>
            {
                {0, WinOSVersion.Win3Pt1},
                {140, WinOSVersion.Win95},
                {1410, WinOSVersion.Win98},
                {1490, WinOSVersion.WinME},
                {2351, WinOSVersion.WinNT3Pt51},
                {240, WinOSVersion.Win4Pt0},
                {250, WinOSVersion.Win2000},
                {251, WinOSVersion.WinXP},
                {252, WinOSVersion.Win2003},
                {260, WinOSVersion.WinVistaOrWin2008Server},
                {261, WinOSVersion.Win7OrWin2008ServerR2},
                {262, WinOSVersion.Win8OrWin2012Server},
            };

        /// <summary>
        /// Determines if Environment is Linux
        /// </summary>
        /// <value><c>true</c> if this instance is linux; otherwise, <c>false</c>.</value>
        public static bool IsLinux
        {
            get
            {
                var p = (int)Environment.OSVersion.Platform;
                return (p == 4) || (p == 6) || (p == 128);
            }
        }

        /// <summary>
        /// Gets the windows version.
        /// </summary>
        /// <value>The version.</value>
        public static WinOSVersion WindowsVersion
        {
            get
            {
                var os = Environment.OSVersion;
                var platform = (int)os.Platform;
                var major = os.Version.Major;
                var minor = os.Version.Minor;

                // Platform 2 with version 6.1 gives the string "261" and key 261; platform 0 with
                // version 0.0 gives "000", which parses to 0.
                var key = int.Parse(string.Format("{0}{1}{2}", platform, major, minor));
                // Any combination not in the table gives Unknown instead of throwing.
                if (!_operatingSystem.ContainsKey(key))
                    return WinOSVersion.Unknown;

                return _operatingSystem[key];
            }
        }
    }
}
