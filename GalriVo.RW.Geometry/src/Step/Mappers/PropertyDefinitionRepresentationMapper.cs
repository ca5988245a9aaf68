/*
 * Binds the generic property definition representation mapper to RepresentedDefinition and
 * Representation, with no behaviour of its own.
 */
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class PropertyDefinitionRepresentationMapper : RW.Step.ItemMappers.PropertyDefinitionRepresentationMapper<
            RepresentedDefinition, Representation>
    {
    }
}
