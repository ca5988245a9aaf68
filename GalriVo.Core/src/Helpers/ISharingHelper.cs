namespace GalriVo.Core.Helpers
{
    /// <summary>
    /// Help to share content via user interface.
    /// </summary>
    /// <seealso cref="GalriVo.Core.Helpers.IHelper" />
    public interface ISharingHelper : IHelper
    {
        /// <summary>
        /// Shows the share UI.
        /// </summary>
        /// <param name="inTitle">The in title.</param>
        /// <param name="inText">The in text.</param>
        /// <param name="inWebLink">The in web link.</param>
        void ShowShareUI(string inTitle, string inText, string inWebLink);
    }
}
