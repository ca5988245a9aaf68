using System;

namespace GalriVo.Base.Helpers
{
    /// <summary>
    /// Event data of <see cref="IQRCodeScannerHelper.Readed"/>.
    /// </summary>
    public class QRCodeReadedEventArgs : EventArgs
    {
    }
}
