namespace GalriVo.Core.Helpers
{
    /// <summary>
    /// Help to manage the Windows Clipboard.
    /// </summary>
    public interface IWindowsClipboardHelper : IHelper
    {
        /// <summary>
        /// Copies the specified string to windows clipboard.
        /// </summary>
        /// <param name="inText">The in text.</param>
        void CopyToClipboard(string inText);

        /// <summary>
        /// Pastes the string form windows clipboard.
        /// </summary>
        /// <returns>A string if content of clipboard is string; otherwise <c>null</c>.</returns>
        string PasteFromClipboard();
    }
}
