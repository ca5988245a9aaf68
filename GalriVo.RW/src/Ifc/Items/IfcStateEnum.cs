namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Access states of an object in an owner history. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcStateEnum
    {
        READWRITE,
        READONLY,
        LOCKED,
        READWRITELOCKED,
        READONLYLOCKED
    }
}
