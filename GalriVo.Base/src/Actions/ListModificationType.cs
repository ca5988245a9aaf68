namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Specifies the type of modification to be performed on the list.
    /// </summary>
    public enum ListModificationType
    {
        /// <summary>
        /// Values are implicit from zero, so inserting or reordering members shifts them.
        /// </summary>
        Insert,
        RemoveAt,
        InsertRange,
        RemoveRange,
        Shift,
        Reverse,
        Append,
        ReplaceAll
    }
}
