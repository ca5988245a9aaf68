namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a comparison tool.
    /// </summary>
    public interface ISimilar
    {
        /// <summary>
        /// Determines whether the specified object is similar to this one.
        /// </summary>
        /// <param name="inOther">The other object to compare to this one.</param>
        bool IsSimilar(object inOther);
    }
}
