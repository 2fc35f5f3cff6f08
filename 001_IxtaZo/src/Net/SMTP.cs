/*
 * Sends one mail message by speaking SMTP directly over a TCP connection, optionally wrapped in
 * TLS. Send checks that there is a recipient, then SendEmail runs the session in order.
 * ConnectToServer opens the stream and reads the greeting, then come EHLO, AUTH LOGIN with Base64
 * credentials, MAIL FROM, one RCPT TO per recipient, DATA with a hand-built MIME message, and
 * QUIT. Every step goes through Dialog, which writes with SendCommand and accepts the reply only
 * if the three-digit code from RecvResponse is in rightCode. A failure stops the session, raises
 * Error with a code and returns false; on success ShowLog receives the logged commands.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace IxtaZo.Net {
    /// <summary>
    /// This is a Simple Mail Transfer Protocol (RFC 2821) Class.
    /// </summary>
    public class SMTP {
        #region Private fields
        /// <summary>
        /// Set by ConnectToServer to either the raw network stream or the TLS stream over it, and
        /// shared by SendCommand and RecvResponse.
        /// </summary>
        private Stream stream;
        private TcpClient tcp;

        /// <summary>
        /// Raised with the server's reply code or with a local code. The local codes are 900 (write
        /// failed), 901 (connect failed), 902 (TLS not authenticated), 903 (no recipient) and 904
        /// (attachment unreadable).
        /// </summary>
        public event ErrorDelegate Error;
        public event ShowLogDelegate ShowLog;

        /// <summary>
        /// Holds every command sent in the current session and is reset when SendEmail starts; the
        /// password line is stored as asterisks.
        /// </summary>
        private string log = string.Empty;
        /// <summary>
        /// Reply codes treated as success for whichever command was sent: greeting 220, accepted
        /// 250 and 251, DATA go-ahead 354, closing 221, AUTH LOGIN prompt 334 and authentication
        /// success 235.
        /// </summary>
        private string[] rightCode = new string[] { "220", "250", "251", "354", "221", "334", "235" };
        /// <summary>
        /// MIME boundaries: splitA separates the parts of a multipart/mixed message with
        /// attachments, and splitB the parts of a multipart/alternative HTML body.
        /// </summary>
        private string splitA = "=====89001008_simple_0000=====";
        private string splitB = "=====89001008_simple_0001=====";
        private string charset;
        private string host;
        private bool isSSL;
        private string password;
        private int port;
        private string username;
        #endregion

        #region Construct method
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="host">Smtp server.</param>
        /// <param name="port">Port of SMTP.</param>
        /// <param name="username">Smtp account.</param>
        /// <param name="password">Smtp password.</param>
        public SMTP(string host, int port, string username, string password) {
            Host = host;
            Port = port;
            UserName = username;
            Password = password;
            // UTF-8 is the default charset for Base64 text and encoded-word headers; it can be
            // changed through Charset before sending.
            Charset = "utf-8";
        }
        #endregion

        #region Startup
        private string Base64Decode(string str) {
            byte[] temp = Convert.FromBase64String(str);
            return System.Text.Encoding.GetEncoding(Charset).GetString(temp);
        }

        private string Base64Encode(string str) {
            return Convert.ToBase64String(System.Text.Encoding.GetEncoding(Charset).GetBytes(str));
        }

        /// <summary>
        /// An unauthenticated TLS stream returns false with 902. An exception from
        /// AuthenticateAsClient, for instance when OnCertificateValidation rejects the certificate,
        /// is not caught here and reaches the caller of Send.
        /// </summary>
        private bool ConnectToServer() {
            try {
                tcp = new TcpClient(Host, Port);
            } catch {
                if (Error != null) {
                    Error(this, new MailEventArgs("901"));
                }

                return false;
            }

            if (IsSSL) {
                SslStream stream = new SslStream(tcp.GetStream(), false, new RemoteCertificateValidationCallback(OnCertificateValidation));
                stream.AuthenticateAsClient(Host);
                if (!stream.IsAuthenticated) {
                    if (Error != null) {
                        Error(this, new MailEventArgs("902"));
                    }

                    return false;
                }
                else {
                    this.stream = stream;
                }
            }
            else {
                this.stream = tcp.GetStream();
            }

            // The server speaks first, so its greeting, normally 220, is read and checked before
            // any command is sent.
            string code = RecvResponse();
            if (Array.IndexOf<string>(rightCode, code) > -1) {
                return true;
            }
            else {
                if (Error != null) {
                    Error(this, new MailEventArgs(code));
                }

                return false;
            }
        }

        /// <summary>
        /// Commands run in order and the first rejected one stops the loop, so no later command is
        /// sent after a failure.
        /// </summary>
        private bool Dialog(string[] cmds) {
            foreach (string cmd in cmds) {
                if (!Dialog(cmd)) {
                    return false;
                }
            }
            return true;
        }

        private bool Dialog(string cmd) {
            // An empty command counts as accepted, with nothing written or read.
            if (string.IsNullOrEmpty(cmd)) {
                return true;
            }

            // After a failed write this returns false without reading a reply; SendCommand has
            // already raised 900.
            if (SendCommand(cmd)) {
                string code = RecvResponse();
                if (Array.IndexOf<string>(rightCode, code) > -1) {
                    return true;
                }
                else {
                    if (Error != null) {
                        Error(this, new MailEventArgs(code));
                    }
                }
            }
            return false;
        }

        private string GetAttachmentStream(string file) {
            string fileStream;

            try {
                using (FileStream fs = new FileStream(file, FileMode.Open)) {
                    // The whole file is loaded into memory and Base64 encoded as one unbroken
                    // line.
                    byte[] bytes = new byte[(int)fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();
                    fileStream = Convert.ToBase64String(bytes);
                }
            }
            catch {
                // An unreadable attachment raises 904 but does not stop the send: its part goes
                // out with an empty body.
                if (Error != null) {
                    Error(this, new MailEventArgs("904"));
                }
                fileStream = string.Empty;
            }

            return fileStream;
        }

        private static string StripLineBreaks(string value) {
            // Removing CR and LF stops a name or address from ending the current SMTP line or
            // header early and starting a new one.
            return value == null ? value : value.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        private bool OnCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            // Accepts the server certificate only when the framework reported no name, chain or
            // availability errors.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private string RecvResponse() {
            // Each reply gets one read of up to 1024 bytes and keeps only its first three
            // characters, e.g. '250 OK' yields '250'. A zero-byte read gives an empty code, which
            // is not in rightCode, and a failed read reports '000'.
            byte[] bytes = new byte[1024];
            string code = "000";
            try {
                int length = stream.Read(bytes, 0, bytes.Length);
                code = Encoding.Default.GetString(bytes, 0, (length > 3 ? 3 : length));
            }
            catch {
                if (Error != null) {
                    Error(this, new MailEventArgs(code));
                }
            }
            return code;
        }
        #endregion

        #region Send
        /// <summary>
        /// Send mail.
        /// </summary>
        /// <param name="msg">Mail Message.</param>
        /// <returns></returns>
        public bool Send(MailMessage msg) {
            // A message needs a To address or at least one CC; otherwise 903 is raised before any
            // connection is made.
            if (msg.CC.Count == 0 && string.IsNullOrEmpty(msg.To)) {
                if (Error != null) {
                    Error(this, new MailEventArgs("903"));
                }
                return false;
            }

            return SendEmail(msg);
        }

        private bool SendCommand(string cmd) {
            if (string.IsNullOrEmpty(cmd)) {
                return true;
            }

            // The password line is recognised by comparing it with its Base64 form plus newline
            // and is logged as asterisks. Every other command, including the full message text, is
            // logged as written.
            log += cmd == Base64Encode(Password) + Environment.NewLine ? "******" + Environment.NewLine : cmd;
            // SMTP ends every line with CRLF, whatever Environment.NewLine is on this system.
            byte[] bytes = Encoding.Default.GetBytes(cmd.Replace("\r\n", "\n").Replace("\n", "\r\n"));
            try {
                stream.Write(bytes, 0, bytes.Length);
                return true;
            }
            catch {
                if (Error != null) {
                    Error(this, new MailEventArgs("900"));
                }

                return false;
            }
        }

        /// <summary>
        /// The order matters to the server: AUTH comes after EHLO, MAIL after authentication, RCPT
        /// after MAIL, and the message text only after the 354 reply to DATA.
        /// </summary>
        private bool SendEmail(MailMessage msg) {
            log = string.Empty;
            if (!ConnectToServer()) {
                return false;
            }

            // The server answers AUTH LOGIN with 334 prompts, so the user name and password go as
            // separate Base64 lines, and the password line expects 235.
            string[] cmds = new string[] {
                string.Format("EHLO {0}{1}", Host, Environment.NewLine),
                string.Format("AUTH LOGIN{0}", Environment.NewLine),
                Base64Encode(UserName) + Environment.NewLine,
                Base64Encode(Password) + Environment.NewLine
            };
            if (!Dialog(cmds)) {
                return false;
            }

            // The envelope sender is the login user name; msg.From appears only in the From
            // header.
            string cmd = string.Format("MAIL FROM:<{0}>{1}", StripLineBreaks(UserName), Environment.NewLine);
            if (!Dialog(cmd)) {
                return false;
            }


            // There is one slot for To plus one per CC, so two CCs give three RCPT TO commands,
            // each checked on its own.
            cmds = new string[msg.CC.Count + 1];
            // With no To, only the CC recipients are named; Dialog skips the empty command.
            cmds[0] = string.IsNullOrEmpty(msg.To) ? null : string.Format("RCPT TO:<{0}>{1}", StripLineBreaks(msg.To), Environment.NewLine);
            for (int i = 0; i < msg.CC.Count; i++) {
                cmds[i + 1] = string.Format("RCPT TO:<{0}>{1}", StripLineBreaks(msg.CC[i]), Environment.NewLine);
            }
            if (!Dialog(cmds)) {
                return false;
            }

            cmd = "DATA" + Environment.NewLine;
            if (!Dialog(cmd)) {
                return false;
            }


            // Headers and body are built in one buffer and sent as a single command after DATA, so
            // the only reply read for the whole message is the one to the final dot line.
            StringBuilder mailMsg = new StringBuilder();
            mailMsg.AppendLine(string.Format("From:{0}<{1}>", StripLineBreaks(msg.FromName), StripLineBreaks(msg.From)));
            // The recipient's display name is a Base64 encoded word such as =?UTF-8?B?...?=, which
            // lets non-ASCII names pass through the header.
            mailMsg.AppendLine(string.Format("To:=?{0}?B?{1}?=<{2}>", Charset.ToUpper(), Base64Encode(msg.ToName), StripLineBreaks(msg.To)));

            mailMsg.Append("CC:");
            // Each CC address serves as both display name and address, and every entry ends with a
            // comma, the last one included.
            foreach (string _cc in msg.CC) {
                string cc = StripLineBreaks(_cc);
                mailMsg.Append(string.Format("{0}<{1}>,", cc, cc));
            }
            mailMsg.AppendLine();

            // The same priority text fills every priority header, and X-Priority is written twice.
            string priority = StripLineBreaks(Convert.ToString(msg.Priority));
            mailMsg.AppendLine(string.Format("Subject:=?{0}?B?{1}?=", Charset.ToUpper(), Base64Encode(msg.Subject)));
            mailMsg.AppendLine(string.Format("X-Priority:{0}", priority));
            mailMsg.AppendLine(string.Format("X-MSMail-Priority:{0}", priority));
            mailMsg.AppendLine(string.Format("Importance:{0}", priority));
            mailMsg.AppendLine(string.Format("X-Priority:{0}", priority));
            mailMsg.AppendLine(string.Format("X-Mailer:{0}", "Simple.Net.Mail"));
            mailMsg.AppendLine("MIME-Version: 1.0");

            // With attachments, the top level is multipart/mixed on splitA, and an HTML body is
            // nested in multipart/alternative on splitB. Without attachments, an HTML body makes
            // the top level multipart/alternative, and plain text becomes a single text part with
            // no boundaries.
            if (msg.Attachments.Count > 0) {
                mailMsg.AppendLine("Content-Type: multipart/mixed;");
                mailMsg.AppendLine(string.Format(" boundary=\"{0}\"", splitA));
                mailMsg.AppendLine();

                if (!msg.IsHtml) {
                    mailMsg.AppendLine(string.Format("--{0}", splitA));
                }
                else {
                    mailMsg.AppendLine("This is a multi-part message in MIME format.");
                    mailMsg.AppendLine();
                    mailMsg.AppendLine(string.Format("--{0}", splitA));
                    mailMsg.AppendLine("Content-Type: multipart/alternative;");
                    mailMsg.AppendLine(string.Format(" boundary=\"{0}\"", splitB));
                    mailMsg.AppendLine();
                }
            }
            else if (msg.IsHtml) {
                mailMsg.AppendLine("Content-Type: multipart/alternative;");
                mailMsg.AppendLine(string.Format(" boundary=\"{0}\"", splitB));
                mailMsg.AppendLine();
                mailMsg.AppendLine("This is a multi-part message in MIME format.");
                mailMsg.AppendLine();
            }

            if (msg.IsHtml) {
                mailMsg.AppendLine(string.Format("--{0}", splitB));
            }

            // The body is always sent Base64 encoded in the chosen charset, as one long line.
            mailMsg.AppendLine(string.Format("Content-Type: text/{0};", (msg.IsHtml ? "html" : "plain")));
            mailMsg.AppendLine(string.Format(" charset=\"{0}\"", Charset));
            mailMsg.AppendLine("Content-Transfer-Encoding: base64");
            mailMsg.AppendLine();
            mailMsg.AppendLine(Base64Encode(msg.Body));
            mailMsg.AppendLine();

            if (msg.IsHtml) {
                mailMsg.AppendLine(string.Format("--{0}--", splitB));
            }

            // Each attachment's name is the text after the last slash or backslash, written as a
            // Base64 encoded word in both name and filename.
            foreach (string _att in msg.Attachments) {
                mailMsg.AppendLine(string.Format("--{0}", splitA));
                mailMsg.AppendLine(string.Format("Content-Type: application/octet-stream;  name=\"=?{0}?B?{1}?=\"", Charset.ToUpper(), Base64Encode(_att.Substring(_att.LastIndexOfAny(new[] { '\\', '/' }) + 1))));
                mailMsg.AppendLine(string.Format("Content-Disposition: attachment;filename=\"=?{0}?B?{1}?=\"", Charset.ToUpper(), Base64Encode(_att.Substring(_att.LastIndexOfAny(new[] { '\\', '/' }) + 1))));
                mailMsg.AppendLine("Content-Transfer-Encoding: base64");
                mailMsg.AppendLine();
                mailMsg.AppendLine(string.Format("{0}", GetAttachmentStream(_att)));
                mailMsg.AppendLine();
            }
            // The closing splitA line is written only when the mixed container was opened above.
            if (msg.Attachments.Count > 0) {
                mailMsg.AppendLine(string.Format("--{0}--", splitA));
            }
            mailMsg.AppendLine();

            mailMsg.AppendLine();
            mailMsg.AppendLine();
            // A line holding only a dot ends the DATA section, and the server's reply to it
            // decides whether the message was accepted.
            mailMsg.AppendLine(".");

            if (!Dialog(mailMsg.ToString())) {
                return false;
            }


            // The connection is closed only after QUIT is accepted, and ShowLog then receives this
            // session's commands.
            cmd = "QUIT" + Environment.NewLine;
            if (!Dialog(cmd)) {
                return false;
            }

            stream.Close();
            stream.Dispose();
            tcp.Close();

            if (ShowLog != null) {
                MailEventArgs e = new MailEventArgs();
                e.Log = log;
                ShowLog(this, e);
            }

            return true;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Character encoding.
        /// </summary>
        public string Charset {
            get { return charset; }
            set { charset = value; }
        }

        /// <summary>
        /// SMTP server.
        /// </summary>
        public string Host {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Is allow ssl.
        /// </summary>
        public bool IsSSL {
            get { return isSSL; }
            set { isSSL = value; }
        }

        /// <summary>
        /// SMTP account's password.
        /// </summary>
        public string Password {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// SMTP port.
        /// </summary>
        public int Port {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// SMTP account's user name.
        /// </summary>
        public string UserName {
            get { return username; }
            set { username = value; }
        }
        #endregion
    }
}
