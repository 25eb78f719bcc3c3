using System;
using System.Collections.ObjectModel;

namespace SharpSetup.Base
{
    public enum InstallationMode
    {
        None,
        Install,
        Upgrade,
        Downgrade,
        Reinstall,
        Uninstall
    }

    public class InstallationModeCollection : Collection<InstallationMode>
    {
    }

    /// <summary>
    /// The installation modes a product's MSI package allows.
    /// </summary>
    [Flags]
    public enum MsiInstallationModes
    {
        None = 0,
        Install = 1,
        Upgrade = 2,
        Downgrade = 4,
        Reinstall = 8,
        Uninstall = 16
    }

    public static class MsiHelper
    {
        public static bool IsFlagSet(MsiInstallationModes value, MsiInstallationModes flag)
        {
            return (value & flag) == flag;
        }
    }

    /// <summary>
    /// How <see cref="SetupHelper.Restart"/> restarts: Ask or NoAsk, and Immediate or Schedule.
    /// </summary>
    [Flags]
    public enum RestartOptions
    {
        Ask = 1,
        NoAsk = 2,
        Immediate = 4,
        Schedule = 8
    }

    /// <summary>
    /// A state the setup should never reach, identified by its code.
    /// </summary>
    public class InternalException : Exception
    {
        public InternalException(int code) : base("Internal error " + code)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
