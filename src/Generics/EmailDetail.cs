/*
 * Plain data carriers for an outgoing email: recipient fields, sender, copy address, subject, body
 * and a list of attachments, each pairing raw bytes with a file name.
 */
using System.Collections.Generic;

namespace BelraTro.Generics
{
    public class EmailDetail
    {
        public string SendTo { get; set; }
        public List<EmailAttachment> LstAttachment { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public string From { get; set; }

        public string CCEmail { get; set; }

        public List<string> SendToList { get; set; }

    }

    public class EmailAttachment
    {
        public byte[] Attachment { get; set; }
        public string AttachmentName { get; set; }
    }
}
