/*
 * Holds one mail message as settable properties. The constructor starts CC and Attachments as
 * empty lists, so callers can add to them at once, and sets Priority to 3, the middle of the 1 to
 * 5 range.
 */
using System.Collections.Generic;

namespace IxtaZo.Net
{
    /// <summary>
    /// 邮件：CC 是抄送地址，Attachments 是附件的文件路径，Priority 为 1（高）到 5（低）
    /// </summary>
    public class MailMessage
    {
        public MailMessage()
        {
            CC = new List<string>();
            Attachments = new List<string>();
            Priority = 3;
        }

        public string To { get; set; }

        public string ToName { get; set; }

        public string From { get; set; }

        public string FromName { get; set; }

        public List<string> CC { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsHtml { get; set; }

        public int Priority { get; set; }

        public List<string> Attachments { get; set; }
    }
}
