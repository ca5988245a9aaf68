/*
 * Maps MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION entries onto the generic
 * MechanicalDesignGeometricPresentationRepresentation item. The abstract base supplies only the
 * keyword and leaves the attributes to the representation mapper it derives from. That mapper
 * reaches the item through the name, items and context accessors. The two-parameter mapper
 * implements those accessors, keeping name and items on the item's Rep member and the context on
 * the item itself. The other two mappers only fix type arguments: one sets the context to
 * RepresentationContext, and the internal one sets items and context to RepresentationItem and
 * RepresentationContext.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for MechanicalDesignGeometricPresentationRepresentation or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">MechanicalDesignGeometricPresentationRepresentation type.</typeparam>
  /// <typeparam name="TRepresentationItem">Representation item type.</typeparam>
  /// <typeparam name="TRepresentationContext">Representation context type.</typeparam>
  public abstract class MechanicalDesignGeometricPresentationRepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext> :
    RepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext>
    where TItem : class, new()
    where TRepresentationItem : class
    where TRepresentationContext : class
  {
    /// <summary>
    /// GetSyntaxes returns this array as is, and GetSyntax always returns its first entry, whatever
    /// the item.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "MECHANICAL_DESIGN_GEOMETRIC_PRESENTATION_REPRESENTATION"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }
  }

  /// <summary>
  /// Mapper for MechanicalDesignGeometricPresentationRepresentation.
  /// </summary>
  internal class MechanicalDesignGeometricPresentationRepresentationMapper :
    MechanicalDesignGeometricPresentationRepresentationMapper<RepresentationItem, RepresentationContext>
  {
  }

  /// <summary>
  /// Mapper for MechanicalDesignGeometricPresentationRepresentation with set representation item type.
  /// </summary>
  /// <typeparam name="TRepresentationItem">Representation item type.</typeparam>
  public class MechanicalDesignGeometricPresentationRepresentationMapper<TRepresentationItem> :
    MechanicalDesignGeometricPresentationRepresentationMapper<TRepresentationItem, RepresentationContext>
    where TRepresentationItem : class
  {
  }

  /// <summary>
  /// Mapper for MechanicalDesignGeometricPresentationRepresentation with set representation item type and set representation context type.
  /// </summary>
  /// <typeparam name="TRepresentationItem">Representation item type.</typeparam>
  /// <typeparam name="TRepresentationContext">Representation context type.</typeparam>
  public class MechanicalDesignGeometricPresentationRepresentationMapper<TRepresentationItem, TRepresentationContext> :
    MechanicalDesignGeometricPresentationRepresentationBaseMapper<MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext>
    where TRepresentationItem : class
    where TRepresentationContext : class
  {
    /// <summary>
    /// Name and items live on the Rep member, and the getters below read the same places, so a
    /// written item reflects what was read.
    /// </summary>
    protected override void SetName(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName)
    {
      inItem.Rep.Name = inName;
    }

    protected override void SetItems(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems)
    {
      // SetItem below indexes into Rep.Items, so that list must already hold an element at each
      // index SetItem is given.
      inItem.Rep.Items = inItems;
    }

    protected override void SetItem(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
    {
      // Replaces an existing element rather than adding one; with a list of 3 elements, index 3 or
      // above makes the List indexer throw ArgumentOutOfRangeException.
      inItem.Rep.Items[inIndix] = inRepresentationItem;
    }

    /// <summary>
    /// The context is stored on the item directly, unlike name and items, and GetContextOfItems
    /// reads it back from there.
    /// </summary>
    protected override void SetContextOfItems(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
    {
      inItem.ContextOfItems = inContextOfItems;
    }

    protected override string GetName(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem)
    {
      return inItem.Rep.Name;
    }

    protected override List<TRepresentationItem> GetItems(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem)
    {
      return inItem.Rep.Items;
    }

    protected override TRepresentationContext GetContextOfItems(MechanicalDesignGeometricPresentationRepresentation<TRepresentationItem, TRepresentationContext> inItem)
    {
      return inItem.ContextOfItems;
    }
  }
}
