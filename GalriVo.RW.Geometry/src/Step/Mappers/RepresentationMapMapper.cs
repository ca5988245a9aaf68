/*
 * Maps a RepresentationMap between a Referenceable mapping origin and a Representation. Each of
 * the two attributes is a direct property assignment or read on the map, with no conversion or
 * checks, so whatever the base mapper passes in is stored as given.
 */
using GalriVo.Base.Editables;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.Items;
using Utilities = GalriVo.RW.Geometry.Step.Extensions.Utilities;
using ItemMappers = GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RepresentationMapMapper : ItemMappers.RepresentationMapBaseMapper<RepresentationMap<Referenceable, Representation>, Referenceable, Representation>
    {
        /// <summary>
        /// The origin is typed only as Referenceable, so any referenceable item can be stored here.
        /// </summary>
        protected override void SetMappingOrigin(RepresentationMap<Referenceable, Representation> inItem, Referenceable inMappingOrigin)
        {
            inItem.MappingOrigin = inMappingOrigin;
        }

        protected override void SetMappedRepresentation(RepresentationMap<Referenceable, Representation> inItem, Representation inMappedRepresentation)
        {
            inItem.MappedRepresentation = inMappedRepresentation;
        }

        protected override Referenceable GetMappingOrigin(RepresentationMap<Referenceable, Representation> inItem)
        {
            return inItem.MappingOrigin;
        }

        protected override Representation GetMappedRepresentation(RepresentationMap<Referenceable, Representation> inItem)
        {
            return inItem.MappedRepresentation;
        }
    }
}
