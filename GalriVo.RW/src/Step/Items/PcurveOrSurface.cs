namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the geometry a surface curve is associated with.
    /// </summary>
    public interface PcurveOrSurface
    {
    }
}
