/*
 * Reads and writes a PROPERTY_DEFINITION record: after the attributes of the NamedItemMapper base
 * come a description string and a reference to the characterized definition. Read advances a
 * shared position by one value per attribute, Write emits the same two values in the same order,
 * and the definition is also reported as a referenced item. Subclasses provide the field accessors
 * and may change the syntax name, as the product definition shape mapper does.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usages

   using System.Collections.Generic;
   using Express.Syntaxes;
   using Express;

   #endregion
   public abstract class PropertyDefinitionBaseMapper<TItem, TCharacterizedDefinition> : NamedItemMapper<TItem>
      where TItem : class, new() where TCharacterizedDefinition : class
   {
      #region consts, readonly, statics

      private static readonly string[] syntaxes = {"PROPERTY_DEFINITION"};

      #endregion

      #region Methods

      #region methods: protected virtual

      protected abstract void SetDescription(TItem inItem, string inDescription);
      protected abstract void SetDefinition(TItem inItem, TCharacterizedDefinition inDefinition);

      protected abstract string GetDescription(TItem inItem);
      protected abstract TCharacterizedDefinition GetDefinition(TItem inItem);

      #endregion

      #region Methods: protected override

      public override string[] GetSyntaxes()
      {
         return syntaxes;
      }

      protected override string GetSyntax(TItem inItem)
      {
         return syntaxes[0];
      }

      protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList,
         TItem inItem, ref int ioPos, bool inOnlySyntaxData)
      {
         // Base attributes come first and leave ioPos at the description slot.
         base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

         // Description
         SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
         ioPos++;

         // PropertyDefinition
         inBinder.BindValue(inSyntaxList.Values[ioPos],
            (b, v, s) => SetDefinition(inItem, b.Cast<TCharacterizedDefinition>(v, s)));
         // The definition is a reference, so it is set through the binder callback rather than
         // here; ioPos still moves past its slot now.
         ioPos++;
      }

      protected override IEnumerable<object> GetReferencedItems(TItem inItem)
      {
         foreach (var item in base.GetReferencedItems(inItem))
            yield return item;

         // The definition follows the base's referenced items.
         yield return GetDefinition(inItem);
      }

      protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
      {
         foreach (var syntax in base.Write(writer, inItem))
            yield return syntax;

         // Description
         yield return writer.GetStringSyntax(GetDescription(inItem));
         // Definition reference last, matching the order Read consumes.
         yield return writer.GetReferenceSyntax<TCharacterizedDefinition>(GetDefinition(inItem));
      }

      #endregion
      #endregion
   }
}
