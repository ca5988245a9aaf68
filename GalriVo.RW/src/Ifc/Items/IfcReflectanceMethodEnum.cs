namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Reflectance methods of a surface rendering. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcReflectanceMethodEnum
    {
        BLINN,
        FLAT,
        GLASS,
        MATT,
        METAL,
        MIRROR,
        PHONG,
        PLASTIC,
        STRAUSS,
        NOTDEFINED
    }
}
