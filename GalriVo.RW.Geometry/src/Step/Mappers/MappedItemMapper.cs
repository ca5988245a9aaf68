/*
 * Maps a mapped item's name, representation map and mapping target onto a MappedItem and back. The
 * name uses the raw setter, while the map and the target are plain properties, and each getter
 * reads the member its setter writes.
 */
using GalriVo.Base.Editables;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class MappedItemMapper : MappedItemBaseMapper<MappedItem, RepresentationMap<Referenceable, Representation>, Referenceable>
    {
        protected override void SetName(MappedItem inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetRepresentationMap(MappedItem inItem, RepresentationMap<Referenceable, Representation> inRepresentationMap)
        {
            inItem.RepresentationMap = inRepresentationMap;
        }

        /// <summary>
        /// The target is typed as Referenceable, so any referenceable item is stored without a
        /// further type check here.
        /// </summary>
        protected override void SetMappingTarget(MappedItem inItem, Referenceable inMappingTarget)
        {
            inItem.MappingTarget = inMappingTarget;
        }

        protected override string GetName(MappedItem inItem)
        {
            return inItem.UserName;
        }

        protected override RepresentationMap<Referenceable, Representation> GetRepresentationMap(MappedItem inItem)
        {
            return inItem.RepresentationMap;
        }

        protected override Referenceable GetMappingTarget(MappedItem inItem)
        {
            return inItem.MappingTarget;
        }
    }
}
