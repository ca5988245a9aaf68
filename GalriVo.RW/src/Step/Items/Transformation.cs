using GalriVo.Base.Geometry;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Each transformation is exposed as a single Frame from GalriVo.Base.Geometry.
    /// </summary>
    public interface Transformation
    {
        Frame GetTransformFrame();
    }
}
