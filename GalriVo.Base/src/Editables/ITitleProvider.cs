namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a tool user for identification purposes.
    /// </summary>
    /// <seealso cref="IDescriptionProvider" />
    public interface ITitleProvider
    {
        /// <summary>
        /// Gets the Title of an item without suffix Display.
        /// (suffix Display is used when specifing a Display string format to get a descriptive identifier i.e. Wall-0012-0120-0035-0025)
        /// </summary>
        string GetTitle();
    }
}
