using System;

namespace GalriVo.Base.Helpers
{
    /// <summary>
    /// Event data of <see cref="IQRCodeScannerHelper.Readed"/>: the text the QR code holds.
    /// </summary>
    public class QRCodeReadedEventArgs : EventArgs
    {
        /// <summary>
        /// The text read from the QR code.
        /// </summary>
        public string Text { get; }

        public QRCodeReadedEventArgs(string inText)
        {
            this.Text = inText;
        }
    }
}
