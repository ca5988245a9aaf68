namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Sides of a surface a style applies to. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcSurfaceSide
    {
        POSITIVE,
        NEGATIVE,
        BOTH
    }
}
