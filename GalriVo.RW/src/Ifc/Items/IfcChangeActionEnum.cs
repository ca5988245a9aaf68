namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Changes recorded by an owner history. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcChangeActionEnum
    {
        NOCHANGE,
        MODIFIED,
        ADDED,
        DELETED,
        MODIFIEDADDED,
        MODIFIEDDELETED,
        NOTDEFINED
    }
}
