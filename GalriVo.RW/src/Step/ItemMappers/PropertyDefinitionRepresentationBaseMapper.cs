using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for PropertyDefinitionRepresentation or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">PropertyDefinitionRepresentation type.</typeparam>
  /// <typeparam name="TRepresentedDefinition">Represented definition type.</typeparam>
  /// <typeparam name="TRepresentation">Representation type.</typeparam>
  public abstract class PropertyDefinitionRepresentationBaseMapper<TItem, TRepresentedDefinition, TRepresentation> : ItemMapper<TItem>
    where TItem : class, new()
    where TRepresentedDefinition : class
    where TRepresentation : class
  {
    /// <summary>
    /// One keyword, used both for matching records and for writing.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "PROPERTY_DEFINITION_REPRESENTATION"
    };

    /// <summary>
    /// Set definition.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inDefinition">Definition to set.</param>
    protected abstract void SetDefinition(TItem inItem, TRepresentedDefinition inDefinition);

    /// <summary>
    /// Set used representation.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inUsedRepresentation">Used representation.</param>
    protected abstract void SetUsedRepresentation(TItem inItem, TRepresentation inUsedRepresentation);

    /// <summary>
    /// Get definition.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Definition.</returns>
    protected abstract TRepresentedDefinition GetDefinition(TItem inItem);

    /// <summary>
    /// Get used representation.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Used representation.</returns>
    protected abstract TRepresentation GetUsedRepresentation(TItem inItem);

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }

    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

      // References are bound through the binder callback, not set at once, so the target entity
      // may be resolved after this record is read. The cast is done against the generic type at
      // bind time.
      inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetDefinition(inItem, b.Cast<TRepresentedDefinition>(v, s)));
      // Advanced straight away, whether or not binding has finished, so the next attribute is read
      // from the following position.
      ioPos++;

      // Second attribute: the used representation, bound the same way as the definition.
      inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetUsedRepresentation(inItem, b.Cast<TRepresentation>(v, s)));
      ioPos++;
    }

    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
      foreach (var item in base.GetReferencedItems(inItem)) yield return item;

      // Both references are listed so the writer can emit the entities they point at.
      yield return GetDefinition(inItem);
      yield return GetUsedRepresentation(inItem);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (var rs in base.Write(writer, inItem)) yield return rs;

      // Order matches Read: definition first, then used representation.
      yield return writer.GetReferenceSyntax<TRepresentedDefinition>(GetDefinition(inItem));
      yield return writer.GetReferenceSyntax<TRepresentation>(GetUsedRepresentation(inItem));
    }
  }
}
