/*
 * Connects the generic named-unit mapper to NamedUnit by routing its three accessor pairs to the
 * item's properties: dimensions to Dimensions, the first embedded unit to Context and the second
 * embedded unit to Dimension.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using GalriVo.RW.Express.Syntaxes;
   using GalriVo.RW.Express;
   using GalriVo.RW.Step.Items;

   internal class NamedUnitMapper : NamedUnitBaseMapper<NamedUnit, DimensionalExponents, IContextUnit, IDimensionUnit>
   {
      protected override void SetDimensions(NamedUnit inItem, DimensionalExponents inDimensions)
      {
         inItem.Dimensions = inDimensions;
      }

      /// <summary>
      /// The first embedded unit is stored as the item's context unit.
      /// </summary>
      protected override void SetFirstEmbeddedNamedUnit(NamedUnit inItem, IContextUnit inFirstEmbeddedItem)
      {
         inItem.Context = inFirstEmbeddedItem;
      }

      /// <summary>
      /// The second embedded unit is stored as the item's dimension unit.
      /// </summary>
      protected override void SetSecondEmbeddedNamedUnit(NamedUnit inItem, IDimensionUnit inSecondEmbeddedItem)
      {
         inItem.Dimension = inSecondEmbeddedItem;
      }

      protected override DimensionalExponents GetDimensions(NamedUnit inItem)
      {
         return inItem.Dimensions;
      }

      protected override IContextUnit GetFirstEmbeddedNamedUnit(NamedUnit inItem)
      {
         return inItem.Context;
      }

      protected override IDimensionUnit GetSecondEmbeddedNamedUnit(NamedUnit inItem)
      {
         return inItem.Dimension;
      }
   }
}
