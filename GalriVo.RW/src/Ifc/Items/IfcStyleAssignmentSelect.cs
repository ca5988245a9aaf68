namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the style assignments of a styled item.
    /// </summary>
    public interface IfcStyleAssignmentSelect
    {
    }
}
