/*
 * Carries a message's caption, text, type and icon as event data, with a settable Result that a
 * handler can fill in.
 */
using System;

namespace SharpSetup.Base
{
    public class MessageEventArgs : EventArgs
    {
        public object Sender { get; set; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public MessageType Type { get; set; }
        public MessageIcon Icon { get; set; }
        public MessageResult Result { get; set; }
    }
}
