using System;
using System.Diagnostics.CodeAnalysis;
using GalriVo.Core.Helpers;
using GalriVo.Base.UI;

namespace GalriVo.Base.Helpers
{
    /// <inheritdoc />
    public interface IDefaultBrowserHelper : IHelper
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
        /// <param name="inDialogProvider">The dialog provider used when a webview window is open.</param>
        /// <returns>The process ID.</returns>
        int OpenUrl(string inTitle, Uri inUrl, IDialogStateProvider inDialogProvider = null);

        /// <summary>
        /// Closes all openned URLs.
        /// </summary>
        void CloseAll();
    }
}
