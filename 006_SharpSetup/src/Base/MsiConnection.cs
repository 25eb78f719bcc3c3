using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SharpSetup.Base
{
    /// <summary>
    /// The setup's connection to Windows Installer: its log file and the properties set for the
    /// installation, kept here so that a restarted setup can pick them up.
    /// </summary>
    public sealed class MsiConnection : IDisposable
    {
        private static MsiConnection instance;
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        private MsiConnection()
        {
        }

        public static MsiConnection Instance
        {
            get { return instance ?? (instance = new MsiConnection()); }
        }

        public string LogFile { get; set; }

        public void SetProperty(string name, string value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// Writes the log file and every property, one name=value line each.
        /// </summary>
        public void SaveToFile(string path)
        {
            var lines = new[] { "LogFile=" + LogFile }.Concat(properties.Select(p => p.Key + "=" + p.Value));
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Closes the connection; the next <see cref="Instance"/> is a new one.
        /// </summary>
        public void Dispose()
        {
            if (instance == this)
                instance = null;
        }
    }
}
