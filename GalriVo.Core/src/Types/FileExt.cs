using System.Diagnostics;

namespace GalriVo.Core.Types
{
    /// <summary>
    /// Manage file extension.
    /// </summary>
    [DebuggerDisplay("{Ext}, {ExtType}, {LocalizedName}")]
    public sealed class FileExt
    {
        /// <summary>
        /// Name of the file group read through the CoreTech CAD kernel.
        /// </summary>
        public const string CoreTech = "CoreTech";

        /// <summary>
        /// Gets the extension (with dot) without modification.
        /// For exemple:
        /// For "*.txt" result is "*.txt" not ".txt".
        /// I you want only ".txt" use string.Substring() method.
        /// </summary>
        public readonly string Ext;

        /// <summary>
        /// Gets the type of this file extension.
        /// Exemple: in file open dialog.
        /// </summary>
        public readonly FileExtType ExtType;

        /// <summary>
        /// Gets the file extension description.
        /// Exemple: in file open dialog.
        /// </summary>
        /// <remarks>
        /// This string should be localized.
        /// </remarks>
        public readonly string LocalizedName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileExt"/> class.
        /// </summary>
        /// <param name="inExt">The extension.</param>
        public FileExt(string inExt)
        {
            // Ext is stored exactly as given, so a pattern such as "*.txt" keeps its wildcard, and
            // a null argument stays null.
            Ext = inExt;
            // With only an extension, the type falls back to Unknown so callers never need to
            // handle an unset type.
            ExtType = FileExtType.Unknown;
            // The description defaults to an empty string rather than null, so display code can
            // use it without a null check.
            LocalizedName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileExt"/> class.
        /// </summary>
        /// <param name="inExt">The extension.</param>
        /// <param name="inExtType">Type of the file extension.</param>
        public FileExt(string inExt, FileExtType inExtType)
        {
            // Only the extension and its type are known here, so the description stays empty.
            Ext = inExt;
            ExtType = inExtType;
            LocalizedName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileExt"/> class.
        /// </summary>
        /// <param name="inExt">The extension.</param>
        /// <param name="inExtType">Type of the file extension.</param>
        /// <param name="inLocalizedName">The file extension description.</param>
        public FileExt(string inExt, FileExtType inExtType, string inLocalizedName)
        {
            // All three values are stored as given; no check is made that the name is localized or
            // non-null.
            Ext = inExt;
            ExtType = inExtType;
            LocalizedName = inLocalizedName;
        }
    }
}
