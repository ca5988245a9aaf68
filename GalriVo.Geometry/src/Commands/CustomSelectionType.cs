namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Identifies the type of the current custom selection in <see cref="CustomSelectionEventArgs"/>.
    /// </summary>
    public enum CustomSelectionType
    {
        /// <summary>
        /// Custom selection by user name.
        /// </summary>
        ByUserName,

        /// <summary>
        /// Custom selection by layer.
        /// </summary>
        ByLayer,

        /// <summary>
        /// Custom selection by color.
        /// </summary>
        ByColor,

        /// <summary>
        /// Custom selection by material.
        /// </summary>
        ByMaterial,

        /// <summary>
        /// Selects every occurrence of the same item.
        /// </summary>
        AllOccurrences,

        /// <summary>
        /// Selects occurrences whose orientation matches the selected one.
        /// </summary>
        OccurrencesSameOrientation,
        /// <summary>
        /// Selects occurrences lying in the same plane as the selected one.
        /// </summary>
        OccurrencesSamePlane
    }
}
