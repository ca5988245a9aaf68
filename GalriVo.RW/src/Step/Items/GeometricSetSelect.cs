namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the elements of a geometric set: points, curves and surfaces.
    /// </summary>
    public interface GeometricSetSelect
    {
    }
}
