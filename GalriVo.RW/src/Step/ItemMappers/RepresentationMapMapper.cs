/*
 * Maps a representation map by storing and returning its mapping origin and mapped representation,
 * leaving reading and writing to RepresentationMapBaseMapper. The generic mapper works for any
 * item and representation types. The internal non-generic RepresentationMapMapper fixes them to
 * RepresentationItem and Representation<RepresentationItem, RepresentationContext>, the same types
 * the internal MappedItemMapper uses.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class RepresentationMapMapper
        : RepresentationMapMapper<RepresentationItem, Representation<RepresentationItem, RepresentationContext>>
    {
    }

    public class RepresentationMapMapper<TRepresentationItem, TRepresentation>
        : RepresentationMapBaseMapper<RepresentationMap<TRepresentationItem, TRepresentation>, TRepresentationItem, TRepresentation>
        where TRepresentationItem : class
        where TRepresentation : class
    {
        /// <summary>
        /// Each accessor copies the property as it is, with no conversion or check.
        /// </summary>
        protected override void SetMappingOrigin(RepresentationMap<TRepresentationItem, TRepresentation> inItem, TRepresentationItem inMappingOrigin)
        {
            inItem.MappingOrigin = inMappingOrigin;
        }

        protected override void SetMappedRepresentation(RepresentationMap<TRepresentationItem, TRepresentation> inItem, TRepresentation inMappedRepresentation)
        {
            inItem.MappedRepresentation = inMappedRepresentation;
        }

        protected override TRepresentationItem GetMappingOrigin(RepresentationMap<TRepresentationItem, TRepresentation> inItem)
        {
            return inItem.MappingOrigin;
        }

        protected override TRepresentation GetMappedRepresentation(RepresentationMap<TRepresentationItem, TRepresentation> inItem)
        {
            return inItem.MappedRepresentation;
        }
    }
}
