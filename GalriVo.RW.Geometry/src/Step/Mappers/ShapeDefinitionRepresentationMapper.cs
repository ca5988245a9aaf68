/*
 * Maps STEP shape_definition_representation entities onto ShapeDefinitionRepresentation objects,
 * each linking a PropertyDefinition to the ShapeRepresentation it uses. After reading, the code
 * checks any definition that no other entity refers to. If that definition's representation is a
 * base shape representation with a source assembly, the assembly is marked as a ghost.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class ShapeDefinitionRepresentationMapper : ShapeDefinitionRepresentationBaseMapper<ShapeDefinitionRepresentation<PropertyDefinition,ShapeRepresentation>, PropertyDefinition, ShapeRepresentation>
	{
		protected override void SetDefinition(ShapeDefinitionRepresentation<PropertyDefinition,ShapeRepresentation> inItem, PropertyDefinition inDefinition) => inItem.Definition = inDefinition;

		protected override void SetUsedRepresentation(ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> inItem, ShapeRepresentation inUsedRepresentation) => inItem.UsedRepresentation = inUsedRepresentation;

		protected override void AfterReadingFileTyped(int inId, ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> inItem, IBinder inBinder, Express.ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

			// HasParentItems is asked about this entity's id, so only unreferenced definitions are
			// considered; a definition that any other item refers to leaves its assembly
			// unchanged.
			if (inBinder.HasParentItems(inId) == false)
			{
				var usedRepresentation = inItem.UsedRepresentation;
				// The null check comes first, and TryGetSourceAssembly is reached only when the
				// representation is a base shape representation.
				if (usedRepresentation != null && usedRepresentation.IsBaseShapeRepresentation() && usedRepresentation.TryGetSourceAssembly(out IAssembly targetMechanismAssemblyCollection))
				{
					targetMechanismAssemblyCollection.SetIsGhostRaw(true);
				}
			}
		}

		protected override PropertyDefinition GetDefinition(ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> inItem) => inItem.Definition;

		protected override ShapeRepresentation GetUsedRepresentation(ShapeDefinitionRepresentation<PropertyDefinition, ShapeRepresentation> inItem) => inItem.UsedRepresentation;
	}
}
