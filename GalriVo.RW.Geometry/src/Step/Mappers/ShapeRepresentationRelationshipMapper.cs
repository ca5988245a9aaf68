/*
 * Extends the generic shape representation relationship mapper for the geometry-side
 * ShapeRepresentation type and adds one step after reading. Once the base step has finished, the
 * related representations are connected within the file.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Geometry.Step.Extensions;
    using GalriVo.RW.Step.Items;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a shape representation relationship mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class ShapeRepresentationRelationshipMapper : ShapeRepresentationRelationshipMapper<Items.ShapeRepresentation>
    {
        /// <inheritdoc />
        protected override void AfterReadingFileTyped(int inId, ShapeRepresentationRelationship<Items.ShapeRepresentation> inItem, IBinder inBinder, ExpressFile inFile)
        {
            // The base step runs first, then ConnectRepresentationsWithoutTransformation with the
            // file, so the connection works on the relationship as the base step left it.
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            inItem.ConnectRepresentationsWithoutTransformation(inFile);
        }
    }
}
