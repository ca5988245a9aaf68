/*
 * Handles SHAPE_REPRESENTATION_RELATIONSHIP, which reuses every field rule of the representation
 * relationship base mapper (name, description, two representation references and two embedded
 * units) and changes only the entity name. The base class here also implements ISubItemMapper,
 * with REPRESENTATION_RELATIONSHIP as its main syntax. When it is read as a sub-item, it creates a
 * new item and passes it to the main item's mapper through SetEmbeddedItem, so the main mapper
 * decides where the item is kept. The remaining classes only choose type arguments.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  public abstract class ShapeRepresentationRelationshipBaseMapper<TItem, TRepresentation, TFirstEmbeddedItem, TSecondEmbeddedItem, TMainItem> : RepresentationRelationshipBaseMapper<TItem, TRepresentation, TFirstEmbeddedItem, TSecondEmbeddedItem>, ISubItemMapper
  where TItem : class, new()
  where TRepresentation : class
  where TFirstEmbeddedItem : class
  where TSecondEmbeddedItem : class
  where TMainItem : class
  {
    private static readonly string[] syntaxes = new string[] { 
      "SHAPE_REPRESENTATION_RELATIONSHIP"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return GetSyntaxes()[0];
    }

    /// <summary>
    /// Returns true for every instance, in line with the ISubItemMapper interface this class
    /// implements on top of the full relationship base.
    /// </summary>
    public override bool IsSub
    {
      get
      {
        return true;
      }
    }

    public override string GetMainSyntax(object inItem)
    {
      return "REPRESENTATION_RELATIONSHIP";
    }

    /// <summary>
    /// The new item takes no fields from inBinder or inSyntaxList; it is only attached to the main
    /// item. With the relationship base mapper as the main mapper, an object of its first or second
    /// embedded type ends up in Relationship1 or Relationship2.
    /// </summary>
    public virtual void ReadSubItem(IItemMapper inMainItemMapper, object inMainItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList)
    {
      TItem item = Instanciate(inSyntax);
      inMainItemMapper.SetEmbeddedItem(inMainItem, item);
    }
  }

  internal class ShapeRepresentationRelationshipMapper : ShapeRepresentationRelationshipMapper<Representation<RepresentationItem, RepresentationContext>>
  {
  }

  /// <summary>
  /// Uses ShapeRepresentation as the representation type, whereas the internal class uses plain
  /// Representation.
  /// </summary>
  public class ShapeRepresentationRelationshipMapperExt<TRepresentationItem> : ShapeRepresentationRelationshipMapper<ShapeRepresentation<TRepresentationItem, RepresentationContext>>
  where TRepresentationItem : class
  {
  }

  /// <summary>
  /// Lets callers choose both the item type and the context type of the ShapeRepresentation.
  /// </summary>
  public class ShapeRepresentationRelationshipMapper<TRepresentationItem,TRepresentationContext> : ShapeRepresentationRelationshipMapper<ShapeRepresentation<TRepresentationItem,TRepresentationContext>>
  where TRepresentationItem : class
  where TRepresentationContext : class
  {
  }

  /// <summary>
  /// Binds every hook to a ShapeRepresentationRelationship property and names
  /// RepresentationRelationship of the same representation as the main item type.
  /// </summary>
  public class ShapeRepresentationRelationshipMapper<TRepresentation> : ShapeRepresentationRelationshipBaseMapper<ShapeRepresentationRelationship<TRepresentation>, TRepresentation, IRepresentationRelationship, IRepresentationRelationship, RepresentationRelationship<TRepresentation>>
  where TRepresentation : class
  {
    protected override void SetName(ShapeRepresentationRelationship<TRepresentation> inItem, string inName)
    {
      inItem.Name = inName;
    }

    protected override void SetDescription(ShapeRepresentationRelationship<TRepresentation> inItem, string inDescription)
    {
      inItem.Description = inDescription;
    }

    protected override void SetRep1(ShapeRepresentationRelationship<TRepresentation> inItem, TRepresentation inRep1)
    {
      inItem.Rep1 = inRep1;
    }

    protected override void SetRep2(ShapeRepresentationRelationship<TRepresentation> inItem, TRepresentation inRep2)
    {
      inItem.Rep2 = inRep2;
    }

    /// <summary>
    /// As in the plain relationship mapper, both embedded types are IRepresentationRelationship, so
    /// matches fill Relationship1 first and Relationship2 next, and any later match overwrites
    /// Relationship2.
    /// </summary>
    protected override void SetFirstEmbeddedNamedUnit(ShapeRepresentationRelationship<TRepresentation> inItem, IRepresentationRelationship inFirstEmbeddedItem)
    {
      if (inItem.Relationship1 != null)
        inItem.Relationship2 = inFirstEmbeddedItem;
      else
        inItem.Relationship1 = inFirstEmbeddedItem;
    }

    protected override void SetSecondEmbeddedNamedUnit(ShapeRepresentationRelationship<TRepresentation> inItem, IRepresentationRelationship inSecondEmbeddedItem)
    {
      inItem.Relationship2 = inSecondEmbeddedItem;
    }

    protected override IRepresentationRelationship GetFirstEmbeddedNamedUnit(ShapeRepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Relationship1;
    }

    protected override IRepresentationRelationship GetSecondEmbeddedNamedUnit(ShapeRepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Relationship2;
    }

    protected override string GetName(ShapeRepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Name;
    }

    protected override string GetDescription(ShapeRepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Description;
    }

    protected override TRepresentation GetRep1(ShapeRepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Rep1;
    }

    protected override TRepresentation GetRep2(ShapeRepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Rep2;
    }
  }
}
