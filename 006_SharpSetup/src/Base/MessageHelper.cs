using System.Windows.Forms;

namespace SharpSetup.Base
{
    public enum MessageType
    {
        Ok,
        OkCancel
    }

    public enum MessageIcon
    {
        None,
        Question
    }

    public enum MessageResult
    {
        None,
        Ok,
        Cancel
    }

    /// <summary>
    /// Shows the Windows Forms message box.
    /// </summary>
    public static class MessageBoxHelper
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }

    /// <summary>
    /// Asks the setup's own user interface a question through the <see cref="Message"/> event.
    /// </summary>
    public static class MessageHelper
    {
        /// <summary>
        /// Raised for each message; a handler shows it and stores the user's answer in Result.
        /// </summary>
        public static event System.EventHandler<MessageEventArgs> Message;

        /// <summary>
        /// Returns the answer a handler stored, or defaultResult when nobody answers.
        /// </summary>
        public static MessageResult ShowMessage(object sender, string text, string caption, MessageType type,
            MessageIcon icon, MessageResult defaultResult)
        {
            var args = new MessageEventArgs { Sender = sender, Text = text, Caption = caption, Type = type, Icon = icon, Result = defaultResult };
            var handler = Message;
            if (handler != null)
                handler(sender, args);
            return args.Result;
        }
    }
}
