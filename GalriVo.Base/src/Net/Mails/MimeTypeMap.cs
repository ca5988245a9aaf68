/*
 * Looks up a MIME type from a file extension in a fixed, case-insensitive table covering
 * documents, archives, images, audio, video and 3D model formats. The table is built once when the
 * class is first used. GetMimeType is the single lookup and returns null, rather than a default
 * type, for anything it does not know.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Net.Mails
{
    /// <summary>
    /// Maps file extensions to MIME types ("type/subtype"), for mail attachments.
    /// </summary>
    public static class MimeTypeMap
    {
        /// <summary>
        /// Extension (lower case, without the dot) to MIME type.
        /// </summary>
        private static readonly Dictionary<string, string> Mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // Text and documents
            { "txt", "text/plain" },
            { "log", "text/plain" },
            { "htm", "text/html" },
            { "html", "text/html" },
            { "css", "text/css" },
            { "csv", "text/csv" },
            { "js", "text/javascript" },
            { "ics", "text/calendar" },
            { "vcf", "text/vcard" },
            { "xml", "application/xml" },
            { "json", "application/json" },
            { "pdf", "application/pdf" },
            { "rtf", "application/rtf" },
            { "doc", "application/msword" },
            { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "xls", "application/vnd.ms-excel" },
            { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "ppt", "application/vnd.ms-powerpoint" },
            { "pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { "odt", "application/vnd.oasis.opendocument.text" },
            { "ods", "application/vnd.oasis.opendocument.spreadsheet" },
            { "odp", "application/vnd.oasis.opendocument.presentation" },
            { "eml", "message/rfc822" },
            // Archives
            { "zip", "application/zip" },
            { "gz", "application/gzip" },
            { "tar", "application/x-tar" },
            { "7z", "application/x-7z-compressed" },
            { "rar", "application/vnd.rar" },
            // Images
            { "png", "image/png" },
            { "jpg", "image/jpeg" },
            { "jpeg", "image/jpeg" },
            { "gif", "image/gif" },
            { "bmp", "image/bmp" },
            { "tif", "image/tiff" },
            { "tiff", "image/tiff" },
            { "svg", "image/svg+xml" },
            { "webp", "image/webp" },
            { "ico", "image/vnd.microsoft.icon" },
            // Audio
            { "mp3", "audio/mpeg" },
            { "wav", "audio/wav" },
            { "ogg", "audio/ogg" },
            { "m4a", "audio/mp4" },
            // Video
            { "mp4", "video/mp4" },
            { "mov", "video/quicktime" },
            { "avi", "video/x-msvideo" },
            { "wmv", "video/x-ms-wmv" },
            { "webm", "video/webm" },
            { "mkv", "video/x-matroska" },
            // 3D models
            { "stl", "model/stl" },
            { "obj", "model/obj" },
            { "3mf", "model/3mf" },
            { "gltf", "model/gltf+json" },
            { "glb", "model/gltf-binary" },
            { "stp", "model/step" },
            { "step", "model/step" },
            { "igs", "model/iges" },
            { "iges", "model/iges" },
        };

        /// <summary>
        /// Returns the MIME type of an extension, given with or without its leading dot and in any
        /// case, or null when the extension is empty or unknown.
        /// </summary>
        public static string GetMimeType(string inExtension)
        {
            // A null or empty extension returns null before the lookup, because the dictionary
            // throws on a null key.
            if (string.IsNullOrEmpty(inExtension))
                return null;

            // Only one leading dot is removed: ".pdf" becomes "pdf", but "..pdf" becomes ".pdf"
            // and finds nothing. A lone "." becomes an empty key that finds nothing. A full file
            // name such as "report.pdf" is not split, so it returns null; pass just the extension.
            string extension = inExtension.StartsWith(".", StringComparison.Ordinal) ? inExtension.Substring(1) : inExtension;
            // The OrdinalIgnoreCase comparer makes "PDF", "Pdf" and "pdf" hit the same entry. A
            // two-part extension such as "tar.gz" has no entry, so it gives null. Keys must stay
            // unique ignoring case: the collection initializer calls Add, which throws on a
            // duplicate during static initialization.
            return Mappings.TryGetValue(extension, out string mimeType) ? mimeType : null;
        }
    }
}
