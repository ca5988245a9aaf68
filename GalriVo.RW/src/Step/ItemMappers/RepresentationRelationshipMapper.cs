/*
 * Reads and writes REPRESENTATION_RELATIONSHIP entities, which link two representations under a
 * name and a description. The abstract base mapper sets the field order. Read lets NamedItemMapper
 * consume its leading fields, then takes the description and two representation references, and
 * Write emits the same sequence, so a written item reads back into the same slots. An item can
 * also hold two embedded relationship units, filled through SetEmbeddedItem and listed by
 * GetEmbeddedItems. The concrete generic mapper binds every hook to a RepresentationRelationship
 * property, and two thin subclasses only choose the representation type.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  public abstract class RepresentationRelationshipBaseMapper<TItem, TRepresentation, TFirstEmbeddedItem, TSecondEmbeddedItem> : NamedItemMapper<TItem>
  where TItem : class, new()
  where TRepresentation : class
  where TFirstEmbeddedItem : class
  where TSecondEmbeddedItem : class
  {
    private static readonly string[] syntaxes = new string[] { 
      "REPRESENTATION_RELATIONSHIP"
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
    /// Returns true for every item. The shape and transformation sub-item mappers in this group
    /// name REPRESENTATION_RELATIONSHIP, this mapper's entity, as their main syntax.
    /// </summary>
    public override bool IsComplex()
    {
      return true;
    }



    protected abstract void SetDescription(TItem inItem, string inDescription);
    protected abstract void SetRep1(TItem inItem, TRepresentation inRep1);
    protected abstract void SetRep2(TItem inItem, TRepresentation inRep2);
    protected abstract void SetFirstEmbeddedNamedUnit(TItem inItem, TFirstEmbeddedItem inFirstEmbeddedItem);
    protected abstract void SetSecondEmbeddedNamedUnit(TItem inItem, TSecondEmbeddedItem inSecondEmbeddedItem);

    /// <summary>
    /// After the base read, ioPos points at the first field this level owns, and each step advances
    /// it by exactly one, leaving it just past Rep2. Example: if the base leaves ioPos at 1, the
    /// description comes from index 1, Rep1 from 2 and Rep2 from 3, and ioPos returns as 4.
    /// </summary>
    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
      SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
      ioPos = ioPos + 1;
      // The reference is not cast here; the callback casts the bound value to TRepresentation and
      // stores it as Rep1 whenever the binder invokes it.
      inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s)
      {
        SetRep1(inItem, b.Cast<TRepresentation>(v, s));
      });
      ioPos = ioPos + 1;
      inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s)
      {
        SetRep2(inItem, b.Cast<TRepresentation>(v, s));
      });
      ioPos = ioPos + 1;
    }

    /// <summary>
    /// The first embedded type is tested before the second, so an object that matches both goes to
    /// SetFirstEmbeddedNamedUnit. When the object matches neither type, nothing is stored and false
    /// is returned.
    /// </summary>
    protected override bool SetEmbeddedItem(TItem inItem, object inEmbeddedItem)
    {
      if (inEmbeddedItem is TFirstEmbeddedItem)
        SetFirstEmbeddedNamedUnit(inItem, (TFirstEmbeddedItem)inEmbeddedItem);
      else
      {
        if (!(inEmbeddedItem is TSecondEmbeddedItem))
          return false;
        SetSecondEmbeddedNamedUnit(inItem, (TSecondEmbeddedItem)inEmbeddedItem);
      }
      return true;
    }

    protected abstract string GetDescription(TItem inItem);
    protected abstract TRepresentation GetRep1(TItem inItem);
    protected abstract TRepresentation GetRep2(TItem inItem);
    protected abstract TFirstEmbeddedItem GetFirstEmbeddedNamedUnit(TItem inItem);
    protected abstract TSecondEmbeddedItem GetSecondEmbeddedNamedUnit(TItem inItem);


    /// <summary>
    /// Yields the base class's embedded items, then the item itself, then both relationship units
    /// as they are currently stored, whether or not anything was embedded.
    /// </summary>
    protected override IEnumerable<object> GetEmbeddedItems(TItem inItem)
    {
      foreach (object embeddedItem in base.GetEmbeddedItems(inItem))
        yield return embeddedItem;
      yield return inItem;
      yield return GetFirstEmbeddedNamedUnit(inItem);
      yield return GetSecondEmbeddedNamedUnit(inItem);
    }

    /// <summary>
    /// Only Rep1 and Rep2 are added as references; the relationship units are reported as embedded
    /// items instead.
    /// </summary>
    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
      foreach (object referencedItem in base.GetReferencedItems(inItem))
        yield return referencedItem;
      yield return GetRep1(inItem);
      yield return GetRep2(inItem);
    }

    /// <summary>
    /// Emits the description, Rep1 and Rep2 in the order Read consumes them; reordering one without
    /// the other would put values into the wrong slots on read-back.
    /// </summary>
    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (Syntax syntax in base.Write(writer, inItem))
        yield return syntax;
      yield return writer.GetStringSyntax(GetDescription(inItem));
      yield return writer.GetReferenceSyntax<TRepresentation>(GetRep1(inItem));
      yield return writer.GetReferenceSyntax<TRepresentation>(GetRep2(inItem));
    }
  }

  /// <summary>
  /// Sets the representation type to Representation of RepresentationItem in RepresentationContext
  /// and adds nothing else.
  /// </summary>
  internal class RepresentationRelationshipMapper : RepresentationRelationshipMapper<Representation<RepresentationItem, RepresentationContext>>
  {
  }

  /// <summary>
  /// Lets callers choose only the representation item type, while RepresentationContext stays the
  /// context type.
  /// </summary>
  public class RepresentationRelationshipMapperExt<TRepresentationItem> : RepresentationRelationshipMapper<Representation<TRepresentationItem, RepresentationContext>>
  where TRepresentationItem : class
  {
  }

  public class RepresentationRelationshipMapper<TRepresentation> : RepresentationRelationshipBaseMapper<RepresentationRelationship<TRepresentation>, TRepresentation, IRepresentationRelationship, IRepresentationRelationship>
  where TRepresentation : class
  {
    protected override void SetName(RepresentationRelationship<TRepresentation> inItem, string inName)
    {
      inItem.Name = inName;
    }

    protected override void SetDescription(RepresentationRelationship<TRepresentation> inItem, string inDescription)
    {
      inItem.Description = inDescription;
    }

    protected override void SetRep1(RepresentationRelationship<TRepresentation> inItem, TRepresentation inRep1)
    {
      inItem.Rep1 = inRep1;
    }

    protected override void SetRep2(RepresentationRelationship<TRepresentation> inItem, TRepresentation inRep2)
    {
      inItem.Rep2 = inRep2;
    }

    /// <summary>
    /// Both embedded types are IRepresentationRelationship here, so SetEmbeddedItem sends every
    /// match to this method. It fills Relationship1 first and Relationship2 next. Example:
    /// embedding A and then B gives Relationship1 = A and Relationship2 = B; a third item C then
    /// replaces B.
    /// </summary>
    protected override void SetFirstEmbeddedNamedUnit(RepresentationRelationship<TRepresentation> inItem, IRepresentationRelationship inFirstEmbeddedItem)
    {
      if (inItem.Relationship1 != null)
        inItem.Relationship2 = inFirstEmbeddedItem;
      else
        inItem.Relationship1 = inFirstEmbeddedItem;
    }

    protected override void SetSecondEmbeddedNamedUnit(RepresentationRelationship<TRepresentation> inItem, IRepresentationRelationship inSecondEmbeddedItem)
    {
      inItem.Relationship2 = inSecondEmbeddedItem;
    }

    protected override IRepresentationRelationship GetFirstEmbeddedNamedUnit(RepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Relationship1;
    }

    protected override IRepresentationRelationship GetSecondEmbeddedNamedUnit(RepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Relationship2;
    }

    protected override string GetName(RepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Name;
    }

    protected override string GetDescription(RepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Description;
    }

    protected override TRepresentation GetRep1(RepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Rep1;
    }

    protected override TRepresentation GetRep2(RepresentationRelationship<TRepresentation> inItem)
    {
      return inItem.Rep2;
    }
  }
}
