namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Kinds of address. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcAddressTypeEnum
    {
        OFFICE,
        SITE,
        HOME,
        DISTRIBUTIONPOINT,
        USERDEFINED
    }
}
