namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the 2D and 3D axis placements.
    /// </summary>
    public interface IfcAxis2Placement
    {
    }
}
