/*
 * Uses the library styled item mapper with the styled item typed as plain object.
 */
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Ifc.ItemMappers;
using Geometry = GalriVo.Geometry;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcStyledItemMapper : IfcStyledItemMapper<object>
    {
    }
}
