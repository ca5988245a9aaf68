/*
 * Uses the library surface style rendering mapper with colors held as Color.
 */
using GalriVo.Base.Geometry;
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcSurfaceStyleRenderingMapper : IfcSurfaceStyleRenderingMapper<Color>
    {
    }
}
