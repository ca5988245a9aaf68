/*
 * Binds the shared overriding-styled-item mapper to object as its type argument.
 */
using ItemMappers = GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class OverRidingStyledItemMapper : ItemMappers.OverRidingStyledItemMapper<object>
    {
    }
}
