namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// Represents the supported UV maps.
    /// </summary>
    public enum UV0Map
    {
        UV0 = 0,
        /// <summary>
        /// UV2 has value 1, so the value is not the channel number.
        /// </summary>
        UV2 = 1,
    }
}
