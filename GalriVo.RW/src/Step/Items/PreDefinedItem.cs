namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Name defaults to empty; it selects the values in subclasses such as
    /// DraughtingPreDefinedColour.
    /// </summary>
    public class PreDefinedItem
    {
        /// <summary>
        /// An expression of the name of the pre defined item that must be unique when taking into account all other pre defined item instantiations used.
        /// </summary>
        public string Name { get; set; } = string.Empty;
    }
}
