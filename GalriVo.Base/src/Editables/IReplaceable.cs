namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents an item that can be replace by another (the originating one without IEditable owner).
    /// </summary>
    public interface IReplaceable
    {
        /// <summary>
        /// Replaces the object itself by an other.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <param name="inInfos">Replacing infos</param>
        bool Replace(object inOther, ReplacingInfos inInfos);

        /// <summary>
        /// Replaces this occurence of an referenced IReferenceable by an other.
        /// </summary>
        /// <param name="inOld">The old item.</param>
        /// <param name="inNew">The new item.</param>
        /// <param name="inInfos">Replacing infos</param>
        bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos);
    }
}
