using System;

namespace IxtaZo.Net
{
    /// <summary>
    /// Code carries the error code of an Error event (the server's reply code, or 900 to 904);
    /// Log carries the dialogue of a ShowLog event.
    /// </summary>
    public class MailEventArgs : EventArgs
    {
        public MailEventArgs() { }

        public MailEventArgs(string code)
        {
            Code = code;
        }

        public string Code { get; set; }

        public string Log { get; set; }
    }
}
