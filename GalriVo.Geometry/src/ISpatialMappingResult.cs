using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry
{
    /// <summary>
    /// A shape that results from the spatial mapping of the real environment.
    /// </summary>
    public interface ISpatialMappingResult : IShape
    {
    }
}
