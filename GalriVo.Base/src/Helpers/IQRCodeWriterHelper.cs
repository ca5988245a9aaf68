using System.IO;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Helpers
{
    /// <summary>
    /// Represents a QR code writer helper.
    /// </summary>
    public interface IQRCodeWriterHelper : IHelper
    {
        /// <summary>
        /// Converts the specified text to a QR code encoded in PNG.
        /// </summary>
        /// <param name="inStream">The writing stream .</param>
        /// <param name="inText">The text.</param>
        /// <returns>true on success.</returns>
        bool WritePng(Stream inStream, string inText);
    }
}
