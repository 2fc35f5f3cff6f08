/*
 * Tests the SMTP client and the IxFile download helpers against servers started inside each test:
 * a scripted SMTP server that takes one connection over TcpListener, and an HttpListener. The SMTP
 * tests check the message text the server received after DATA, the dialogue reported through
 * ShowLog and the codes raised through Error. The download tests check the saved bytes and the
 * returned file names, and GetExtName is checked on a few content types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using IxtaZo.Net;
using Xunit;
using IxFile = IxtaZo.File;

namespace Tests
{
    public class NetTests : FolderTest
    {
        /// <summary>
        /// Binding to port 0 lets the system choose a free port; stopping the listener again leaves
        /// nothing listening there, so a connection to that port is refused.
        /// </summary>
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// A one-session SMTP server on 127.0.0.1 that takes AUTH LOGIN with the given password,
        /// answers every line ended by CRLF and refuses a bare LF and an empty recipient; Data is the
        /// message received.
        /// </summary>
        private sealed class SmtpServer
        {
            /// <summary>
            /// Port 0 lets the system choose the port, which Port reads after Start.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly Task<string> Data;

            public SmtpServer(string password)
            {
                listener.Start();
                // Session runs on a pool thread. Data resolves to the message text, or to null
                // when no DATA arrived before QUIT or when a line ended in a bare LF.
                Data = Task.Run(() => Session(password));
            }

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            private string Session(string password)
            {
                // The listener stops right after the first client, so the server handles exactly
                // one session.
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    listener.Stop();
                    // The 10-second read timeout makes a stalled client fail instead of hanging
                    // the test.
                    client.ReceiveTimeout = 10000;
                    Action<string> reply = text => { byte[] b = Encoding.ASCII.GetBytes(text + "\r\n"); stream.Write(b, 0, b.Length); };
                    // Reads byte by byte up to LF and returns the line without its CR; a line that
                    // lacks the CR yields null, which ends the session. A bare "\r\n" yields "".
                    Func<string> line = () =>
                    {
                        StringBuilder text = new StringBuilder();
                        for (int c = stream.ReadByte(); c != '\n'; c = stream.ReadByte())
                            text.Append((char)c);
                        return text.Length > 0 && text[text.Length - 1] == '\r' ? text.ToString(0, text.Length - 1) : null;
                    };
                    reply("220 ready");
                    string data = null, command;
                    int authStep = 0;
                    while ((command = line()) != null)
                    {
                        // After AUTH LOGIN, the first line is the user name and gets the second
                        // prompt; the next line is the base64 password, decoded and compared; step
                        // 3 ends the exchange. EHLO gets a two-line reply, where "250-" continues
                        // and "250 " ends. RCPT TO:<> is refused with 501, and any other command
                        // gets 250.
                        if (authStep == 1) { reply("334 UGFzc3dvcmQ6"); authStep = 2; }
                        else if (authStep == 2) { reply(Encoding.UTF8.GetString(Convert.FromBase64String(command)) == password ? "235 accepted" : "535 refused"); authStep = 3; }
                        else if (command.StartsWith("EHLO")) reply("250-localhost\r\n250 AUTH LOGIN");
                        else if (command == "AUTH LOGIN") { reply("334 VXNlcm5hbWU6"); authStep = 1; }
                        else if (command == "DATA")
                        {
                            reply("354 go on");
                            StringBuilder text = new StringBuilder();
                            // DATA lines are joined with "\n" until the lone "." terminator, which
                            // is not kept.
                            for (string l = line(); l != "."; l = line())
                                text.Append(l).Append("\n");
                            data = text.ToString();
                            reply("250 queued");
                        }
                        else if (command == "QUIT") { reply("221 bye"); return data; }
                        else if (command == "RCPT TO:<>") reply("501 no address");
                        else reply("250 ok");
                    }
                    // Reached only after line() returned null, that is, after a bare LF.
                    reply("500 bare LF");
                    return null;
                }
            }
        }

        private static MailMessage Message()
        {
            // The non-ASCII names, subject and body make header and body encoding visible in the
            // received text.
            MailMessage msg = new MailMessage { To = "to@example.com", ToName = "收件人", From = "me@example.com", FromName = "Me", Subject = "主题", Body = "<b>正文</b>" };
            msg.CC.Add("cc@example.com");
            return msg;
        }

        private static string Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        [Fact]
        public void SendDeliversTheMessageAndLogsTheDialogue()
        {
            SmtpServer server = new SmtpServer("secret");
            SMTP smtp = new SMTP("127.0.0.1", server.Port, "me@example.com", "secret");
            string log = null;
            smtp.ShowLog += (sender, e) => log = e.Log;
            File.WriteAllText("note.txt", "attached");
            MailMessage msg = Message();
            msg.Attachments.Add(Path.GetFullPath("note.txt"));

            // The CC header is written as address<address> followed by a comma, and the subject as
            // a base64 UTF-8 encoded word. With an attachment the message becomes multipart/mixed
            // with a text/plain part, and the file name and content are base64 too.
            Assert.True(smtp.Send(msg));
            string data = server.Data.Result;
            Assert.Contains("CC:cc@example.com<cc@example.com>,", data);
            Assert.Contains("Subject:=?UTF-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("主题")) + "?=", data);
            Assert.Contains("Content-Type: text/plain;", data);
            Assert.Contains("Content-Type: multipart/mixed;", data);
            Assert.Contains("filename=\"=?UTF-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes("note.txt")) + "?=\"", data);
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("attached")), data);
            // The log shows the RCPT for the CC address, and the password appears there only as
            // ******, never in base64.
            Assert.Contains("RCPT TO:<cc@example.com>", log);
            Assert.Contains("******", log);
            Assert.DoesNotContain(Convert.ToBase64String(Encoding.UTF8.GetBytes("secret")), log);
        }

        [Fact]
        public void AnHtmlMessageIsSentAsAlternativeParts()
        {
            SmtpServer server = new SmtpServer("secret");
            MailMessage msg = Message();
            // An HTML body gives multipart/alternative with no mixed wrapper; the fifth line after
            // the text/html Content-Type holds the base64 body.
            msg.IsHtml = true;
            // Copy only: the mail goes to the CC recipients.
            msg.To = null;
            Assert.True(new SMTP("127.0.0.1", server.Port, "me@example.com", "secret").Send(msg));
            string data = server.Data.Result;
            Assert.Contains("Content-Type: multipart/alternative;", data);
            Assert.DoesNotContain("multipart/mixed", data);
            Assert.DoesNotContain("_simple_0000", data);
            string body = data.Split(new[] { "Content-Type: text/html;" }, StringSplitOptions.None)[1].Split('\n')[4];
            Assert.Equal("<b>正文</b>", Decode(body));
        }

        [Fact]
        public void ErrorsCarryTheirCodes()
        {
            List<string> codes = new List<string>();
            SMTP nowhere = new SMTP("127.0.0.1", FreePort(), "me@example.com", "secret");
            nowhere.Error += (sender, e) => codes.Add(e.Code);
            // Nothing listens on the port, so the send fails with 901. The second message has no
            // sender or recipient and gets 903 rather than 901, so that check happens before
            // connecting.
            Assert.False(nowhere.Send(Message()));
            Assert.False(nowhere.Send(new MailMessage { Subject = "s", Body = "b" }));

            SmtpServer server = new SmtpServer("other");
            SMTP refused = new SMTP("127.0.0.1", server.Port, "me@example.com", "secret");
            refused.Error += (sender, e) => codes.Add(e.Code);
            // The server was given a different password, so its 535 reply comes back as the error
            // code.
            Assert.False(refused.Send(Message()));
            Assert.Equal(new[] { "901", "903", "535" }, codes);
        }

        [Fact]
        public void DownloadSavesTheServedBytes()
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            int port = FreePort();
            using (HttpListener http = new HttpListener())
            {
                http.Prefixes.Add("http://127.0.0.1:" + port + "/");
                http.Start();
                Task serve = Task.Run(() =>
                {
                    // Exactly two requests are served, the first with a Content-Length and the
                    // second chunked, and the download must save the full bytes from both.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = http.GetContext();
                        context.Response.ContentType = "image/png";
                        // The second answer is chunked, with no length.
                        if (i == 0) context.Response.ContentLength64 = png.Length;
                        else context.Response.SendChunked = true;
                        context.Response.OutputStream.Write(png, 0, png.Length);
                        context.Response.Close();
                    }
                });
                // With a name given, the file is saved as that name plus the extension taken from
                // the content type, and the relative name is returned.
                Assert.Equal("pic.png", IxFile.Download("http://127.0.0.1:" + port + "/pic", Folder, "pic"));
                Assert.Equal(png, File.ReadAllBytes(Path.Combine(Folder, "pic.png")));

                string saved = IxFile.Download("http://127.0.0.1:" + port + "/pic", Folder);
                // Without a name, the file goes under Folder at a generated path of six digits,
                // two digits and six digits; the returned path is relative to Folder.
                Assert.Matches(@"^\d{6}/\d{2}/\d{6}\.png$", saved);
                Assert.Equal(png, File.ReadAllBytes(Path.Combine(Folder, saved)));
                // Waiting ends the server task and passes on any exception it threw.
                serve.Wait();
            }
            // A URL where nothing listens gives null instead of throwing.
            Assert.Null(IxFile.Download("http://127.0.0.1:" + FreePort() + "/none", Folder));
        }

        [Fact]
        public void GetExtNameKnowsTheCommonContentTypes()
        {
            // Parameters after ";" are ignored, image/pjpeg maps to jpg, and an unknown type gives
            // null.
            Assert.Equal("txt", IxFile.GetExtName("text/plain; charset=utf-8"));
            Assert.Equal("jpg", IxFile.GetExtName("image/pjpeg"));
            Assert.Equal("zip", IxFile.GetExtName("application/zip"));
            Assert.Null(IxFile.GetExtName("application/x-unknown"));
        }
    }
}
