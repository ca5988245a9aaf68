/*
 * Builds an email attachment from a file path. It reads the content through the application
 * context's file helper, takes the name from the path, and derives the media type and subtype from
 * the extension through the MIME map.
 */
using System.IO;
using GalriVo.Base.Context;
using GalriVo.Base.Net.Mails;

namespace GalriVo.Base.Extensions
{
    public static class EmailAttachmentExtensions
    {
        public static EmailAttachment CreateEmailAttachmentFromFile(this string inFilepath)
        {
            // Starts with application/octet-stream as the fallback for an unknown extension. A
            // mapped value such as "text/plain" is split at the slash into "text" and "plain".
            var mediaType = "application";
            var mediaSubType = "octet-stream";
            var mimeType = MimeTypeMap.GetMimeType(Path.GetExtension(inFilepath));

            if (!string.IsNullOrEmpty(mimeType))
            {
                var mimeTypeParts = mimeType.Split(new[] { '/' });
                mediaType = mimeTypeParts[0];
                mediaSubType = mimeTypeParts[1];
            }

            return new EmailAttachment
            {
                MediaType = mediaType,
                MediaSubType = mediaSubType,
                Content = ApplicationContext.Current.FileHelper.FileRead(inFilepath),
                Name = Path.GetFileName(inFilepath)
            };
        }
    }
}
