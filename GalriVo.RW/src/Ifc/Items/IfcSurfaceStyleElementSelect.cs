namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the elements a surface style holds.
    /// </summary>
    public interface IfcSurfaceStyleElementSelect
    {
    }
}
