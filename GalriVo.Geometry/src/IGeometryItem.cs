using GalriVo.Geometry.Representations;

namespace GalriVo.Geometry
{
    /// <summary>
    /// A referenceable geometric item (curve, surface, point) that a <see cref="GeometryItemList"/> can hold.
    /// </summary>
    public interface IGeometryItem : IRepresentationItem
    {
    }
}
