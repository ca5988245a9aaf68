namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents an item that can "occur" where used is an IReferenceable.
    /// </summary>
    public interface IOccurrencable
    {
        /// <summary>
        /// Occurrences the movement and the infos specified
        /// </summary>
        /// <param name="inInfos">The infos.</param>
        /// <returns>The element occurring the movement.</returns>
        object Occurrence(OccurrencingInfos inInfos);
    }
}
