/*
 * Reuses the shared relationship-with-transformation mapper for geometry representations. After
 * each such item is read, it is passed to the same representation-connecting helper that the plain
 * relationship mapper uses.
 */
using GalriVo.Base;
using GalriVo.Geometry;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Step.Items;
using Utilities = GalriVo.RW.Geometry.Step.Extensions.Utilities;
using ItemMappers = GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RepresentationRelationshipWithTransformationMapper : ItemMappers.RepresentationRelationshipWithTransformationMapper<Representation<IRepresentationItem, RepresentationContext>, IRelationshipTransformation>
    {
        /// <summary>
        /// The transformation is not read here. Only the item and the file reach the helper, after
        /// the base step has run.
        /// </summary>
        protected override void AfterReadingFileTyped(int inId, RepresentationRelationshipWithTransformation<Representation<IRepresentationItem, RepresentationContext>, IRelationshipTransformation> inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            Utilities.ConnectRepresentationsWithoutTransformation(inItem, inFile);
		}
    }
}
