using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using System;
using System.Collections.Generic;
using System.Text;

namespace GalriVo.Base.Net.Mails
{
    /// <summary>
    /// Editable e-mail message; disposable because it holds attachments and their streams.
    /// </summary>
    public interface IEmail : IEditable, IDisposable
    {
        /// <summary>
        /// Email index
        /// </summary>
        int Indix { get; }

        /// <summary>
        /// 'From' address
        /// </summary>
        string EmailFrom { get; set; }

        /// <summary>
        /// 'To' addresses
        /// </summary>
        List<string> EmailsTo { get; set; }

        /// <summary>
        /// Subject
        /// </summary>
        string Subject { get; set; }

        /// <summary>
        /// Body
        /// </summary>
        string Body { get; set; }
        /// <summary>
        /// When true, Body is treated as HTML rather than plain text.
        /// </summary>
        bool BodyHtml { get; set; }
        /// <summary>
        /// Encoding applied to Body when the message is built.
        /// </summary>
        Encoding BodyEncoding { get; set; }

        /// <summary>
        /// ICS calendar event stream
        /// </summary>
        ICalendarEventData CalendarEvent { get; set; }

        /// <summary>
        /// Files attached to the message; each attachment is itself disposable.
        /// </summary>
        IEnumerable<IEmailAttachment> Attachments { get; set; }

        /// <summary>
        /// When true, attachments are packed into one compressed file named by CompressFilename at
        /// CompressionLevel.
        /// </summary>
        bool CompressAttachedFiles { get; set; }
        string CompressFilename { get; set; }
        int CompressionLevel { get; set; }
    }
}
