using System.IO;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Net.Mails
{
    /// <summary>
    /// Email attachment.
    /// </summary>
    public class EmailAttachment : IEmailAttachment, System.IDisposable
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        /// <value>The type of the media.</value>
        public string MediaType { get; set; }

        /// <summary>
        /// Gets or sets the type of the media sub.
        /// </summary>
        /// <value>The type of the media sub.</value>
        public string MediaSubType { get; set; }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        public Stream Content { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAttachment"/> class.
        /// </summary>
        public EmailAttachment()
        {
            // The first assignment to MediaType is overwritten right away, so a new attachment
            // starts as "text/html" with no Name.
            this.MediaType = string.Empty;
            this.MediaType = "text";
            this.MediaSubType = "html";
            this.Content = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAttachment"/> class.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        public EmailAttachment(Stream inStream)
        {
            this.MediaType = string.Empty;
            this.MediaType = "text";
            this.MediaSubType = "html";
            // The attachment takes ownership of the stream: disposing the attachment also disposes
            // the stream.
            this.Content = inStream;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAttachment"/> class.
        /// </summary>
        /// <param name="inEmailAttachment">In email attachment.</param>
        public EmailAttachment(EmailAttachment inEmailAttachment)
        {
            this.Name = inEmailAttachment.Name;
            this.MediaType = inEmailAttachment.MediaType;
            this.MediaSubType = inEmailAttachment.MediaSubType;
            // The copy shares the source's Content stream, so disposing either attachment closes
            // the stream for both.
            this.Content = inEmailAttachment.Content;
        }
        #endregion

        /// <summary>
        /// Froms the string.
        /// </summary>
        /// <param name="inString">In string.</param>
        /// <returns>Email attachment fill with inString</returns>
        public static IEmailAttachment FromString(string inString)
        {
            // The string is turned into a stream that the returned attachment owns, and the
            // attachment is typed as "text/html".
            return new EmailAttachment(inString.ToStream());
        }

        #region IDisposable member
        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            this.Dispose();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.Content != null)
                {
                    this.Content.Dispose();
                }
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
