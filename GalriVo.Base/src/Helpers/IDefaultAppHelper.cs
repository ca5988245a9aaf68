using System;
using System.Diagnostics.CodeAnalysis;
using GalriVo.Core.Helpers;
using GalriVo.Core.Types;
using GalriVo.Base.UI;

namespace GalriVo.Base.Helpers
{
    /// <inheritdoc />
    public interface IDefaultAppHelper : IHelper
    {
        /// <summary>
        /// Determines whether the specified URL is already open.
        /// </summary>
        /// <param name="inUrl">The URL.</param>
        /// <returns><c>true</c> if the specified URL is already open; otherwise, <c>false</c>.</returns>
        bool IsAlreadyOpen(Uri inUrl);

        /// <summary>
        /// Opens an URL.
        /// </summary>
        /// <param name="inTitle">The title (used when a webview window is open).</param>
        /// <param name="inUrl">The URL.</param>
        /// <param name="inFileExtType">The file extension type.</param>
        /// <param name="inDialogStateProvider">The dialog state provider used when a webview window is open.</param>
        /// <returns>The process ID.</returns>
        int OpenFile(string inTitle, Uri inUrl, FileExtType inFileExtType, IDialogStateProvider inDialogStateProvider);

        /// <summary>
        /// Closes all openned URLs.
        /// </summary>
        void CloseAll();
    }
}
