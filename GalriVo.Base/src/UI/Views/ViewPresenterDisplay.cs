/*
 * Names the kind of display a view is presented on.
 */
namespace GalriVo.Base.UI.Views
{
    public enum ViewPresenterDisplay : byte
    {
        /// <summary>
        /// Zero, so this is the default when no value is set.
        /// </summary>
        Unknown = 0,
        DesktopDisplay = 1,
        HeadMountedDisplay = 2,
    }
}
