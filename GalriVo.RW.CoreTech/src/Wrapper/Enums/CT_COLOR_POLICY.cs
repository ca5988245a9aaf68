namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies colors of the component.
    /// </summary>
    internal enum CT_COLOR_POLICY
    {
        /// <summary>
        /// As is
        /// </summary>
        AS_IS,
        /// <summary>
        /// Overrride by the parent's color
        /// </summary>
        OVERRIDE,
        /// <summary>
        /// Inherits from the parent's color if component has no color defined
        /// </summary>
        INHERITS_IF_NO_COLOR
    }
}
