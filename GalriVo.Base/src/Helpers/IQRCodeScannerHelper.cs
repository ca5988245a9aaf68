using GalriVo.Core.Helpers;

namespace GalriVo.Base.Helpers
{
    /// <summary>
    /// Defines handler for the QRCodeReaded event.
    /// </summary>
    /// <param name="inSender">The sender object.</param>
    /// <param name="inEvent">The event data.</param>
    public delegate void QRCodeReadedEventHandler(IQRCodeScannerHelper inSender, QRCodeReadedEventArgs inEvent);

    /// <summary>
    /// Represents and helper for QR code scanning.
    /// </summary>
    public interface IQRCodeScannerHelper : IHelper
    {
        /// <summary>
        /// Start scanning.
        /// </summary>
        void StartScan();

        /// <summary>
        /// Stop scanning.
        /// </summary>
        void StopScan();

        /// <summary>
        ///  Raised when a QR code is read.
        /// </summary>
        event QRCodeReadedEventHandler Readed;
    }
}
