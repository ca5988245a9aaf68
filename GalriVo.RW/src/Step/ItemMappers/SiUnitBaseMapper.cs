/*
 * Reads and writes an SI_UNIT record as a sub-item under NAMED_UNIT, adding two enumeration
 * attributes after the base's: an optional prefix and a required unit name. Both are plain values
 * read straight from the syntax list, so nothing goes through the binder and no referenced items
 * are added. Concrete subclasses supply the two enum types and the accessors.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using System.Collections.Generic;
   using Express.Syntaxes;
   using Express;
   using Items;

   public abstract class SiUnitBaseMapper<TItem, TMainItem, TSiPrefixEnum, TSiUnitNameEnum> :
      SubItemMapper<TItem, TMainItem>
      where TItem : class, new() where TMainItem : class
      where TSiPrefixEnum : struct where TSiUnitNameEnum : struct
   {
      #region consts, readonly, statics

      private static readonly string[] syntaxes = {"SI_UNIT"};

      #endregion

      #region Methods

      #region methods: protected virtual

      /// <summary>
      /// The nullable type lets an absent prefix be kept on read and written back as an optional
      /// value.
      /// </summary>
      protected abstract void SetPrefix(TItem inItem, TSiPrefixEnum? inPrefix);

      protected abstract void SetName(TItem inItem, TSiUnitNameEnum inName);

      protected abstract TSiPrefixEnum? GetPrefix(TItem inItem);

      protected abstract TSiUnitNameEnum GetName(TItem inItem);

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

      #endregion
      #region  [Rigion: Public Methods]   

      // ----------------------------------------------- Public Methods -------------------------------------

      public override string GetMainSyntax(object inItem)
      {
         // Enclosing record name, fixed regardless of the item passed.
         return "NAMED_UNIT";
      }

      #endregion

      #region methods: protected override

      protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList,
         TItem inItem, ref int ioPos, bool inOnlySyntaxData)
      {
         // Unlike the conversion-based unit mapper, both attributes are read here whether or not
         // inOnlySyntaxData is set.
         base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

         SetPrefix(inItem, inSyntaxList.Values[ioPos].GetOptionalEnumerationValue<TSiPrefixEnum>());
         ioPos++;

         SetName(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TSiUnitNameEnum>());
         ioPos++;
      }

      protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
      {
         foreach (var syntax in base.Write(writer, inItem))
            yield return syntax;

         // Prefix before name, the order Read consumes them.
         yield return writer.GetOptionalEnumerationValueSyntax<TSiPrefixEnum>(GetPrefix(inItem));
         yield return writer.GetEnumerationValueSyntax<TSiUnitNameEnum>(GetName(inItem));
      }

      #endregion
      #endregion
   }
}
