namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the elements a surface side style holds.
    /// </summary>
    public interface SurfaceStyleElementSelect
    {
    }
}
