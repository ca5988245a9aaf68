using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// Provides the handle for a shape.
    /// </summary>
    public interface IShapeHandleTo : ISceneObjectHandleTo
    {
        /// <summary>
        /// Gets the shape.
        /// </summary>
        IShape Shape { get; }
    }
}
