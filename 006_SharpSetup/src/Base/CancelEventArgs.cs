using System;

namespace SharpSetup.Base
{
    /// <summary>
    /// Event arguments that wrap other arguments and let a handler cancel what follows the event.
    /// </summary>
    public class CancelEventArgs<T> : EventArgs
    {
        public CancelEventArgs(bool cancel, T args)
        {
            Cancel = cancel;
            Args = args;
        }

        public bool Cancel { get; set; }
        public T Args { get; private set; }
    }
}
