/*
 * Declares two event handler delegates for log and error reports, both carrying MailEventArgs.
 */
using System.Net.Mail; 
using System.Security.Cryptography;
using IxtaZo.Extention;

namespace IxtaZo.Net
{
    public delegate void ShowLogDelegate(object sender, MailEventArgs e);
    public delegate void ErrorDelegate(object sender, MailEventArgs e);
}
