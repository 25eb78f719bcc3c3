/*
 * Holds event data for progress reports, with a type and amount, then flags, state and
 * description, then caption, language, application names and a result.
 */
using System;
using System.Collections.ObjectModel;

namespace SharpSetup.Base
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressType Type { get; set; }
        public int Amount { get; set; }

        public uint Flags { get; set; }
        public bool State { get; set; }
        public string Description { get; set; }

        public string Caption { get; set; }
        public int Language { get; set; }
        /// <summary>
        /// Only code in this assembly can assign the collection, but handlers elsewhere can still
        /// change its contents.
        /// </summary>
        public Collection<string> Applications { get; internal set; }
        public int Result { get; set; }
    }
}
