namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents an item that can provides some warnings about itself (deprecated, obsololete feature, etc).
    /// </summary>
    public interface IWarningsProvider
    {
        /// <summary>
        /// Indicates that this items have some warnings.
        /// </summary>
        bool HaveWarnings { get; }

        /// <summary>
        /// Gets the warnings description.
        /// </summary>
        string GetWarningsDescription();
    }
}
